/*
 * Holds a device's identity and version details as eight string properties with no behaviour, so
 * any value that is compared as a number must be parsed first.
 */
namespace K.Model.Responses
{
    public class AIDeviceInfoModel
    {
        public string clientID { get; set; }
        public string clientName { get; set; }
        public string engine { get; set; }
        public string firmware { get; set; }
        public string sdk { get; set; }
        public string sn { get; set; }
        public string sync { get; set; }
        public string deviceType { get; set; }//检测设备类型

    }
}
