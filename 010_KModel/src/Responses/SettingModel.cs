using K.Model.Requests;

namespace K.Model.Responses
{
    /// <summary>
    /// Device settings for the terminal. apply_share_setting_err holds the error left after shared
    /// settings were applied.
    /// </summary>
    public class SettingModel
    {
        /// <summary>
        /// 称重
        /// </summary>
        public SettingWeightInfoModel Weigh { get; set; }

        /// <summary>
        /// 银行卡
        /// </summary>
        public CardSettingModel Card { get; set; }

        /// <summary>
        /// 客显
        /// </summary>
        public DisplayInfo cust_dispay { get; set; }

        /// <summary>
        /// 摄像头
        /// </summary>
        public VideoSupInfo video_device { get; set; }

        /// <summary>
        /// 扫码
        /// </summary>
        public ScanInfo scan_device { get; set; }

        /// <summary>
        /// 订单设置
        /// </summary>
        public OrderInfoModel order { get; set; }

        /// <summary>
        /// 应用共享设置后错误提示
        /// </summary>
        public string apply_share_setting_err { get; set; }
    }

    /// <summary>
    /// Order settings. is_open_round_up turns rounding up of the amount's integer part on or off.
    /// </summary>
    public class OrderInfoModel
    {
        /// <summary>
        /// 是否开启金额整数位进位功能
        /// </summary>
        public string is_open_round_up { get; set; }
    }
}
