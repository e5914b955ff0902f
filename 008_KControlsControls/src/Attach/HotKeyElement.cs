/*
 * Declares an attached boolean, IsOpenHotKey, defaulting to false, that any DependencyObject can
 * carry; the static getter and setter read and write it through that object's property store.
 */
using System.Windows;

namespace K.Controls.Controls.Attach
{
    public class HotKeyElement
    {
        public static readonly DependencyProperty IsOpenHotKeyProperty =
            DependencyProperty.RegisterAttached("IsOpenHotKey", typeof(bool), typeof(HotKeyElement), new PropertyMetadata(false));

        public static bool GetIsOpenHotKey(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsOpenHotKeyProperty);
        }

        public static void SetIsOpenHotKey(DependencyObject obj, bool value)
        {
            obj.SetValue(IsOpenHotKeyProperty, value);
        }

    }
}
