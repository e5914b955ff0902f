/*
 * Wraps the line_id returned when a pay-in is confirmed.
 */
namespace K.Model.Responses
{
    public class PayInConfirmDataModel
    {
        public string line_id { set; get; }
    }
}
