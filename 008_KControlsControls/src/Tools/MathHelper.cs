namespace K.Controls.Tools
{
    /// <summary>
    /// 依赖属性取值校验
    /// </summary>
    public static class MathHelper
    {
        /// <summary>
        /// 正整数
        /// </summary>
        public static bool IsInRangeOfPosInt(object value) => value is int i && i > 0;

        /// <summary>
        /// 非负整数
        /// </summary>
        public static bool IsInRangeOfPosIntIncludeZero(object value) => value is int i && i >= 0;
    }
}
