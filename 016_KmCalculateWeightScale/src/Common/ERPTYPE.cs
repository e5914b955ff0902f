namespace Km_CalculateWeightScale.Common
{
    /// <summary>
    /// ERP类型
    /// </summary>
    public enum ERPTYPE
    {
        /// <summary>
        /// 中冶
        /// </summary>
        ZY,

        /// <summary>
        /// 爱德伟
        /// </summary>
        ADV,//增加爱德伟

        /// <summary>
        /// 亿道
        /// </summary>
        YD,//增加亿道

        /// <summary>
        /// 长沙
        /// </summary>
        CS,//长沙

        /// <summary>
        /// 其他
        /// </summary>
        OTHERS,//增加 通用sdk

        /// <summary>
        /// 调试(嵌入式显示)
        /// </summary>
        DebugExt
    }
}
