/*
 * Extends the WPF ComboBox with four brush-valued dependency properties for the drop-down's
 * background, border, selected-item background and text color. It also points the default style
 * key at its own type, so a theme style keyed by ComboBoxEx supplies its template. Nothing in this
 * class reads the four brushes, so they only take effect through a template that binds to them.
 */
using System.Windows;
using System.Windows.Media;

namespace K.Controls.Controls
{
    public class ComboBoxEx : System.Windows.Controls.ComboBox
    {
        /// <summary>
        /// Registered without property metadata, so each of the four properties defaults to null
        /// and has no change callback.
        /// </summary>
        public static DependencyProperty DropDownBackgroundProperty = DependencyProperty.Register("DropDownBackground", typeof(Brush), typeof(ComboBoxEx));
        public static DependencyProperty DropDownBorderBrushProperty = DependencyProperty.Register("DropDownBorderBrush", typeof(Brush), typeof(ComboBoxEx));
        public static DependencyProperty DropDownSelectedBackgroundProperty = DependencyProperty.Register("DropDownSelectedBackground", typeof(Brush), typeof(ComboBoxEx));
        public static DependencyProperty DropDownTextForegroundProperty = DependencyProperty.Register("DropDownTextForeground", typeof(Brush), typeof(ComboBoxEx));

        static ComboBoxEx()
        {
            // Without this override the control keeps ComboBox's default style key and picks up
            // the plain ComboBox template instead of one defined for ComboBoxEx.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ComboBoxEx), new FrameworkPropertyMetadata(typeof(ComboBoxEx)));
        }
        /// <summary>
        /// 下拉背景颜色
        /// </summary>
        public Brush DropDownBackground
        {
            get
            {
                // An unset property holds null, and the cast passes it through, so callers get
                // null rather than an exception.
                return (Brush)GetValue(ComboBoxEx.DropDownBackgroundProperty);
            }
            set
            {
                SetValue(ComboBoxEx.DropDownBackgroundProperty, value);
            }
        }
        /// <summary>
        /// 下拉边线颜色
        /// </summary>
        public Brush DropDownBorderBrush
        {
            get
            {
                return (Brush)GetValue(ComboBoxEx.DropDownBorderBrushProperty);
            }
            set
            {
                SetValue(ComboBoxEx.DropDownBorderBrushProperty, value);
            }
        }
        /// <summary>
        /// 下拉选中框颜色
        /// </summary>
        public Brush DropDownSelectedBackground
        {
            get
            {
                return (Brush)GetValue(ComboBoxEx.DropDownSelectedBackgroundProperty);
            }
            set
            {
                SetValue(ComboBoxEx.DropDownSelectedBackgroundProperty, value);
            }
        }
        /// <summary>
        /// 下拉文字颜色
        /// </summary>
        public Brush DropDownTextForeground
        {
            get
            {
                return (Brush)GetValue(ComboBoxEx.DropDownTextForegroundProperty);
            }
            set
            {
                SetValue(ComboBoxEx.DropDownTextForegroundProperty, value);
            }
        }
    }
}
