namespace K.Core.Events
{
    /// <summary>
    /// 用于关闭的枚举类型
    /// </summary>
    public enum CloseEventType
    {
        /// <summary>
        /// 加载页
        /// </summary>
        LoadingView
    }
}
