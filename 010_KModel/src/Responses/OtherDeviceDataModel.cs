/*
 * Groups settings for three peripherals read from JSON: a customer display, a video device and a
 * scanner. Each is its own class with string fields, so ports, serial parameters and on/off
 * switches must be parsed by the caller.
 */
namespace K.Model.Responses
{
    /// <summary>
    /// 其它设备数据
    /// </summary>
    public class OtherDeviceDataModel
    {
        /// <summary>
        /// 客显信息
        /// </summary>
        public DisplayInfo cust_display { set; get; }

        /// <summary>
        /// 摄像头
        /// </summary>
        public VideoSupInfo video_device { get; set; }

        /// <summary>
        /// 扫码枪
        /// </summary>
        public ScanInfo scan_device { get; set; }
    }

    /// <summary>
    /// 客显信息
    /// </summary>
    public class DisplayInfo
    {
        /// <summary>
        /// Switches such as is_open and is_open_cash_box are strings, not bools, so checks on them
        /// compare text.
        /// </summary>
        public string is_open { set; get; }
        public string is_dynamic_price { set; get; }
        public string is_open_cash_box { set; get; }
        public string type { set; get; }
        public string port { set; get; }
        public string display_info { set; get; }
    }

    /// <summary>
    /// 扫码枪
    /// </summary>
    
    public class ScanInfo
    {
        /// <summary>
        /// Port, baud rate, parity, data bits and stop bits are all strings. They need converting
        /// before a serial port can be opened with them.
        /// </summary>
        public string is_open { get; set; }
        public string port { get; set; }
        public string baudRate { get; set; }
        public string parity { get; set; }
        public string dataBits { get; set; }
        public string stopBits { get; set; }
    }
    /// <summary>
    /// 摄像头
    /// </summary>
    
    public class VideoSupInfo
    {
        /// <summary>
        /// Holds the video device's number, name, IP address, port and code, all as strings.
        /// </summary>
        public string video_device_no { get; set; }
        public string video_device_name { get; set; }
        public string video_device_ip { get; set; }
        public string video_device_port { get; set; }
        public string video_device_code { get; set; }
    }
}
