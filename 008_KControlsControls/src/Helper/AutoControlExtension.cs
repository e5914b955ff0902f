using System.Windows;

namespace K.Controls.Controls.Helper
{
    /// <summary>
    /// Extension form of AutoControl.Apply, so callers can write element.Apply().
    /// </summary>
    public static class AutoControlExtension
    {
        /// <summary>
        /// 按屏幕分辨率缩放元素（同 AutoControl.Apply）
        /// </summary>
        public static void Apply(this FrameworkElement element)
        {
            AutoControl.Apply(element);
        }
    }
}
