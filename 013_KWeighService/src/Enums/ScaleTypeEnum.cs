namespace K.WeighService.Enums
{
    /// <summary>
    /// Stored as short; Pc and Price keep the explicit values 0 and 1.
    /// </summary>
    public enum ScaleTypeEnum : short
    {
        /// <summary>
        /// PC秤
        /// </summary>
        Pc = 0,

        /// <summary>
        /// 计价秤
        /// </summary>
        Price = 1
    }
}
