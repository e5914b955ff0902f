namespace Km_CalculateWeightScale.AIScale20.AIFactory
{
    /// <summary>
    /// AI识别算法信息
    /// </summary>
    public class AIProduct
    {
        /// <summary>
        /// AI算法名称
        /// </summary>
        public string ProductName { get; set; }//算法名称

        /// <summary>
        /// AI算法编码
        /// </summary>
        public string ProductCode { get; set; }

    }
}
