namespace KmCustomerDisplay
{
    /// <summary>
    /// 文件名：IKmCustomerDisplay.cs
    /// 功能描述：客显驱动接口，每个客显驱动实现它，由 CustomerDisplayFactory 按类型名创建
    /// </summary>
    public interface IKmCustomerDisplay
    {
        /// <summary>
        /// 客显信息
        /// </summary>
        CustomerDisplayInfo CustomerDisplayInfo { get; }

        /// <summary>
        /// 打开客显
        /// </summary>
        bool Open(string portName);

        /// <summary>
        /// 初始化客显
        /// </summary>
        bool Init();

        /// <summary>
        /// 显示数据（数据，显示指令）
        /// </summary>
        bool DisplayData(string data, string commandType);

        /// <summary>
        /// 打开钱盒
        /// </summary>
        bool OpenCurrencyBox();

        /// <summary>
        /// 关闭客显
        /// </summary>
        bool Close();
    }
}
