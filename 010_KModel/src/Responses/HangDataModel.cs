/*
 * Holds a hang id plus auth name and type strings.
 */
namespace K.Model.Responses
{
    public class HangDataModel
    {
        public string Hang_Id { get; set; }
        public string auth_name { get; set; }
        public string auth_type { get; set; }
    }
}
