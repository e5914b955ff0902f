namespace K.Core.Common
{
    /// <summary>
    /// 当前运行状态
    /// </summary>
    public enum BusinessType
    {
        /// <summary>
        /// 无
        /// </summary>
        None,

        /// <summary>
        /// 盘点
        /// </summary>
        Inventory
    }
}
