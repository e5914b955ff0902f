using System.Web;

namespace Km_CalculateWeightScale.AIScale20
{
    /// <summary>
    /// 开关状态
    /// </summary>
    public enum ScaleOF
    {
        /// <summary>
        /// 开启
        /// </summary>
        ON = 1,

        /// <summary>
        /// 关闭
        /// </summary>
        OFF = 0
    }
}
