/*
 * Pairs a display value with an is_icon flag string.
 */
namespace K.Model.Responses
{
    public class VipShowModel
    {
        public string value { get; set; }
        public string is_icon { get; set; }
    }
}
