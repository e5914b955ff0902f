/*
 * Code-behind for a user control that only loads its XAML layout and adds no logic of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using K.Model;

namespace K.Controls.Controls
{
    public partial class LoadingImage : UserControl
    {
        public LoadingImage()
        {
            InitializeComponent();
        }
    }
}
