namespace Km_CalculateWeightScale.Entity
{
    /// <summary>
    /// SN码类型
    /// </summary>
    public enum SnNoType
    {
        /// <summary>
        /// 正式商业
        /// </summary>
        正式 = 1,

        /// <summary>
        /// 测试商业
        /// </summary>
        测试 = 2,

        /// <summary>
        /// 试用商业
        /// </summary>
        试用 = 3,

        /// <summary>
        /// 未激活
        /// </summary>
        未激活=4
    }
}
