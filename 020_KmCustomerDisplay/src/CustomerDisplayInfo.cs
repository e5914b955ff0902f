using System.Collections.Generic;
using System.IO.Ports;

namespace KmCustomerDisplay
{
    /// <summary>
    /// 客显信息
    /// </summary>
    public class CustomerDisplayInfo
    {
        /// <summary>
        /// Plain settings holder that each driver fills in lazily. DisplayCommand keys are
        /// upper-case command names, because the drivers upper-case commandType before the lookup.
        /// A DefaultDisplayCnt of 8 selects the command-based output path in the drivers; any other
        /// value selects the 12-position path.
        /// </summary>
        public CustomerDisplayInfo()
        {
        }

        /// <summary>
        /// 客显类型标识
        /// </summary>
        public string CustomerDisplayType { set; get; }

        /// <summary>
        /// 客显类型名称
        /// </summary>
        public string CustomerDisplayName { set; get; }

        /// <summary>
        /// 端口号
        /// </summary>
        public string PortName { set; get; }

        /// <summary>
        /// 波特率
        /// </summary>
        public int BaudRate { set; get; }

        /// <summary>
        /// 停止位
        /// </summary>
        public StopBits StopBits { set; get; }

        /// <summary>
        /// 数据位
        /// </summary>
        public int DataBits { set; get; }

        /// <summary>
        /// 是否可以双行显示
        /// </summary>
        public bool IsCanDoubleRowDisplay { set; get; }

        /// <summary>
        /// 是否启用语音播报
        /// </summary>
        public bool IsUseSpeak { set; get; }

        /// <summary>
        /// 是否可以进行语音播报
        /// </summary>
        public bool IsCanUseSpeak { set; get; }

        /// <summary>
        /// 是否启用动态显示
        /// </summary>
        public bool IsDynamicPrice { set; get; }

        /// <summary>
        /// 是否可以动态显示
        /// </summary>
        public bool IsCanDynamicPrice { set; get; }

        /// <summary>
        /// 是否打开钱箱
        /// </summary>
        public bool IsOpenCurrencyBox { set; get; }

        /// <summary>
        /// 是否可以打开钱箱
        /// </summary>
        public bool IsCanOpenCurrencyBox { set; get; }

        /// <summary>
        /// 默认显示数
        /// </summary>
        public int DefaultDisplayCnt { set; get; }

        /// <summary>
        /// 命令集
        /// </summary>
        public Dictionary<string, string> DisplayCommand { set; get; }
    }
}
