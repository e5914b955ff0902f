/*
 * A Button whose content is defined in its XAML part, adding a TextStr dependency property that
 * has no default value or change callback, so it starts null.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace K.Controls.Controls
{
    /// <summary>
    /// LabelButton.xaml 的交互逻辑
    /// </summary>
    public partial class LabelButton : Button
    {
        public static readonly DependencyProperty TextStrProperty = DependencyProperty.Register("TextStr", typeof(String), typeof(LabelButton), new PropertyMetadata());
        public String TextStr
        {
            get { return (String)GetValue(TextStrProperty); }
            set { SetValue(TextStrProperty, value); }
        }
        public LabelButton()
        {
            this.InitializeComponent();
        }
    }
}
