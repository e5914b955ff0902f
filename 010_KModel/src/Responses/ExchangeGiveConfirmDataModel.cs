/*
 * Holds four string flags for exchange, gift, quick pay and member-code pay at a confirmation
 * step.
 */
namespace K.Model.Responses
{
    public class ExchangeGiveConfirmDataModel
    {
        public string has_exchange { get; set; }
        public string has_gift { get; set; }
        public string is_quick_pay { get; set; }
        public string member_code_pay { get; set; }
    }
}
