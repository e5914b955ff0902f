using System.IO;
using System.Windows.Forms;

namespace Km_CalculateWeightScale.Common
{
    /// <summary>
    /// 公共常量: the folder of custom item pictures and the item-picture list file, both under
    /// ScaleAIFile beside the program.
    /// </summary>
    public class COMMONCONST
    {
        public static string Path_CUSTOMDIR => Path.Combine(Application.StartupPath, "ScaleAIFile", "自定义商品图片");

        public static string Path_ImageXML => Path.Combine(Application.StartupPath, "ScaleAIFile", "ItemImaPath.xml");
    }
}
