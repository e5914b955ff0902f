namespace K.Core.Definition
{
    /// <summary>
    /// 秤类型
    /// </summary>
    public enum SacleType
    {
        /// <summary>
        /// 电子秤
        /// </summary>
        Separate = 0,
        /// <summary>
        /// 计价台
        /// </summary>
        One = 1
    }
}
