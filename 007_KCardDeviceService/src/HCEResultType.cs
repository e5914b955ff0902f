namespace K.CardDeviceService
{
    /// <summary>
    /// HCE读卡设备操作结果
    /// </summary>
    public enum HCEResultType
    {
        /// <summary>
        /// HCE读卡器连接成功
        /// </summary>
        HCE300_OK = 0,
        /// <summary>
        /// HCE读卡器未与PC连接或异常
        /// </summary>
        HCE300_ERROR = -1
    }
}
