using K.Service.Enums;

namespace K.Service.Dtos.Weight
{
    /// <summary>
    /// 计量秤类型: the model code (ScaleNo) a driver answers to and its display name.
    /// </summary>
    public class ScaleTypeModel
    {
        public ScaleTypeModel(string scaleNo, string scaleName, ScaleTypeEnum scaleType = default, bool SupportPrint = false)
        {
            this.ScaleNo = scaleNo;
            this.ScaleName = scaleName;
            this.ScaleType = scaleType;
            this.SupportPrint = SupportPrint;
        }

        /// <summary>
        /// 秤编号
        /// </summary>
        public string ScaleNo { get; set; }

        /// <summary>
        /// 秤名称
        /// </summary>
        public string ScaleName { get; set; }

        /// <summary>
        /// 秤类型
        /// </summary>
        public ScaleTypeEnum ScaleType { get; set; }

        /// <summary>
        /// 是否支持打印
        /// </summary>
        public bool SupportPrint { get; set; }
    }
}
