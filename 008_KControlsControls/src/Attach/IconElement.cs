/*
 * Declares attached properties for an icon that any DependencyObject can carry: a vector Geometry,
 * an ImageSource named ShowIcon, and a Width and Height. Each pairs a static registration field
 * with Get and Set accessors that read and write the element's property store. None registers a
 * change callback, so setting a value here only stores it for whatever binds to it.
 */
using System.Windows;
using System.Windows.Media;

namespace K.Controls.Controls.Attach
{
    public class IconElement
    {

        /// <summary>
        /// Defaults to null, as does ShowIcon, whose metadata gives no default value.
        /// </summary>
        public static readonly DependencyProperty GeometryProperty =
            DependencyProperty.RegisterAttached("Geometry", typeof(Geometry), typeof(IconElement), new PropertyMetadata(null));

        public static void SetGeometry(DependencyObject element, Geometry value)
        {
            element.SetValue(GeometryProperty, value);
        }

        public static Geometry GetGeometry(DependencyObject element)
        {
            return (Geometry)element.GetValue(GeometryProperty);
        }

        public static readonly DependencyProperty ShowIconProperty =
            DependencyProperty.RegisterAttached("ShowIcon", typeof(ImageSource), typeof(IconElement), new PropertyMetadata());

        public static ImageSource GetShowIcon(DependencyObject obj)
        {
            return (ImageSource)obj.GetValue(ShowIconProperty);
        }

        public static void SetShowIcon(DependencyObject obj, ImageSource value)
        {
            obj.SetValue(ShowIconProperty, value);
        }

        /// <summary>
        /// 宽度
        /// </summary>
        public static readonly DependencyProperty WidthProperty =
            DependencyProperty.RegisterAttached("Width", typeof(double), typeof(IconElement), new PropertyMetadata(double.NaN));

        /// <summary>
        /// Width and Height default to NaN, the value FrameworkElement sizes use for automatic
        /// sizing, so an unset icon size stays distinct from a size of 0.
        /// </summary>
        public static void SetWidth(DependencyObject element, double value)
        {
            element.SetValue(WidthProperty, value);
        }

        public static double GetWidth(DependencyObject element)
        {
            return (double)element.GetValue(WidthProperty);
        }

        /// <summary>
        /// 高度
        /// </summary>
        public static readonly DependencyProperty HeightProperty =
            DependencyProperty.RegisterAttached("Height", typeof(double), typeof(IconElement), new PropertyMetadata(double.NaN));

        public static void SetHeight(DependencyObject element, double value)
        {
            element.SetValue(HeightProperty, value);
        }

        public static double GetHeight(DependencyObject element)
        {
            return (double)element.GetValue(HeightProperty);
        }

    }
}
