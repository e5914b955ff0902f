/*
 * Code-behind for a user control that only initializes its markup and exposes GridThickness, a
 * CornerRadius property (not a Thickness) that defaults to 8 on every corner for that markup to
 * use.
 */
using System.Windows;
using System.Windows.Controls;

namespace K.Controls.Controls
{
    public partial class NumberKeyboardQEx : UserControl
    {
        public static DependencyProperty GridThicknessProperty =
           DependencyProperty.Register("GridThickness", typeof(CornerRadius), typeof(NumberKeyboardQEx),
                                       new PropertyMetadata(new CornerRadius(8, 8, 8, 8)));

        public CornerRadius GridThickness
        {
            get { return (CornerRadius)GetValue(GridThicknessProperty); }
            set { SetValue(GridThicknessProperty, value); }
        }

        public NumberKeyboardQEx()
        {
            InitializeComponent();
        }
    }
}
