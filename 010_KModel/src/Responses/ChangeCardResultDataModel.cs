/*
 * Carries the result of a card change: the shared operation, type, version, return code and
 * message fields, plus the changed card's number, amount, amount flag and related settings.
 */
namespace K.Model.Responses
{
    public class ChangeCardResultDataModel
    {
        public string OperType { get; set; }
        public string CscType { get; set; }
        public string PDChek { get; set; }
        public string ErpVersion { get; set; }
        public string RetCode { get; set; }
        public string Message { get; set; }
        public string ChangeCardNo { get; set; }
        /// <summary>
        /// The amount is text, so parse it before doing any arithmetic.
        /// </summary>
        public string ChangeCardAmt { get; set; }
        public string ChangeAmtFlag { get; set; }
        public string ChangeCscCom { get; set; }
        public string ChangePosName { get; set; }
        public string ChangeCscSup { get; set; }

    }
}
