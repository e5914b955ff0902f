namespace Km_CalculateWeightScale
{
    /// <summary>
    /// 秤的实时状态: the host sets km_scalefun and refreshes its ScaleParm on every weighing tick.
    /// </summary>
    public static class Km_ScaleCommon
    {
        /// <summary>
        /// Null until the host assigns it, so readers must check before use.
        /// </summary>
        public static Km_ScaleFun km_scalefun;
    }

    public class Km_ScaleFun
    {
        public ScaleParm ScaleParm { get; set; } = new ScaleParm();

        /// <summary>置零 on the open scale.</summary>
        public void SendZero()
        {
            weightCalculateFactory.SendZero("");
        }
    }

    public class ScaleParm
    {
        /// <summary>
        /// Readings are kept as strings, as the host stores them.
        /// </summary>
        public string Weight { get; set; }
        public string Stable { get; set; }
        public string Zero { get; set; }
        public string NetWeight { get; set; }
        public string OverLoad { get; set; }
        public string UnderLoad { get; set; }
        public string IsKeepTaskBar { get; set; }
        public int Retruns { get; set; }
    }
}

namespace Km_CalculateWeightScale.Controls { }
namespace Km_CalculateWeightScale.Controller { }
namespace Km_CalculateWeightScale.AIScale { }
namespace Km_CalculateWeightScale.MainFrm.SoftUpgrade { }
namespace Km_CalculateWeightScale.ScaleBase { }
namespace Km_CalculateWeightScale.ScaleBase.AceCommon { }
namespace Km_CalculateWeightScale.ScaleBase.AceEntity.AI { }
namespace Km_CalculateWeightScale.AIScale20.AiScaleLayOut { }
