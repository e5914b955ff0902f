using System.Drawing;

namespace Km_CalculateWeightScale.Properties
{
    /// <summary>
    /// 资源图片: the repo holds no image files for these, so both are blank placeholders.
    /// </summary>
    internal class Resources
    {
        private static Image loadingImage;
        private static Image keyboardImage;

        internal static Image Loading => loadingImage ?? (loadingImage = new Bitmap(32, 32));

        internal static Image keyboard => keyboardImage ?? (keyboardImage = new Bitmap(32, 32));
    }
}
