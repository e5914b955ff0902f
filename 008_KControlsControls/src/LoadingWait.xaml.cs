/*
 * Code-behind for a user control that only loads its XAML layout, with no logic of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace K.Controls.Controls
{
    public partial class LoadingWait : UserControl
    {
        public LoadingWait()
        {
            InitializeComponent();
        }
    }
}
