using System.Collections.Generic;

namespace K.Model.Responses
{
    /// <summary>
    /// Secondary display settings from the server's configuration.
    /// </summary>
    public class DoubleScreenSetModel
    {
        /// <summary>
        /// 副系统包含的功能范围1-全部功能，2-预制码（行内）
        /// </summary>
        public string scope { get; set; }
        /// <summary>
        /// 是否显示商品，1-显示
        /// </summary>
        public string is_show_goods { get; set; }
        /// <summary>
        /// 是否显示会员，1-显示
        /// </summary>
        public string is_show_vip { get; set; }
        /// <summary>
        /// 会员码操作 1-手动 2-刷码
        /// </summary>
        public string is_vip_operator { get; set; }
        /// <summary>
        /// 是否循环播放
        /// </summary>
        public string is_loop_play { get; set; }
        /// <summary>
        /// 循环播放间隔时长，单位为秒（s）
        /// </summary>
        public string loop_duration { get; set; }
        /// <summary>
        /// 播放全屏小程序码图片
        /// </summary>
        public string mini_pro_image { get; set; }
        /// <summary>
        /// 播放全屏小程序码图片 1-是
        /// </summary>
        public string is_show_mini_pro { get; set; }
        /// <summary>
        /// 轮播素材地址
        /// </summary>
        public List<string> images { get;set;}


    }
}
