/*
 * Loads its XAML; Button_Click has an empty body, so a click routed to it does nothing.
 */
using System.Windows;
using System.Windows.Controls;
namespace K.Controls.Controls
{
    /// <summary>
    /// TipMessageUserControl.xaml 
    /// </summary>
    public partial class TipMessageUserControl : UserControl
    {
        public TipMessageUserControl()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}
