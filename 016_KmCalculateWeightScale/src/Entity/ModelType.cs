namespace Km_CalculateWeightScale.Entity
{
    /// <summary>
    /// 模型类型 add 2024/6/4
    /// </summary>
    public enum ModelType
    {
        /// <summary>
        /// 通用
        /// </summary>
        通用,

        /// <summary>
        /// 零食
        /// </summary>
        零食
    }
}
