namespace K.Service.Dtos.Weight
{
    /// <summary>
    /// 称重结果
    /// </summary>
    public class WeightResult
    {
        /// <summary>
        /// 是否稳定
        /// </summary>
        public bool IsStable { get; set; }

        /// <summary>
        /// 净重(kg)
        /// </summary>
        public decimal Weight { get; set; }

        /// <summary>
        /// 皮重(kg)
        /// </summary>
        public decimal TareWeight { get; set; }
    }
}
