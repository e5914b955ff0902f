using System.Windows;
using System.Windows.Media;

namespace K.Controls.Controls.Helper
{
    /// <summary>
    /// 可视树查找
    /// </summary>
    public static class GetChildHelper
    {
        /// <summary>
        /// 第一个类型为 T 的可视子元素（深度优先），没有则为 null
        /// </summary>
        public static T GetVisualChild<T>(DependencyObject parent) where T : DependencyObject
        {
            if (parent == null) return null;
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                // Pre-order search: a child is tested before its own subtree, and the whole
                // subtree before the next sibling.
                var found = child as T ?? GetVisualChild<T>(child);
                if (found != null) return found;
            }
            return null;
        }
    }
}
