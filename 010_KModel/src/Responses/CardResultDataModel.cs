/*
 * Carries the outcome of a card operation: type codes, input and output strings, a return code, a
 * message and key-check fields, all as strings.
 */
namespace K.Model.Responses
{
   public class CardResultDataModel
    {
        public string CscType { get; set; }
        public string ErpVersion { get; set; }
        public string InputString { get; set; }
        public string Message { get; set; }
        public string OperType { get; set; }
        public string OutputString { get; set; }
        public string PDChek { get; set; }
        public string PDKey { get; set; }
        public string RetCode { get; set; }
        public string CheckKeyFlag { get; set; }
    }
}
