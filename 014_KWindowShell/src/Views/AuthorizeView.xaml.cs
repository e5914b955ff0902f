/*
 * Code-behind for a user control whose constructor loads its XAML-defined content through
 * InitializeComponent.
 */
using K.Core.Common;
using K.Core.Definition;
using K.Service;
using K.WindowShell.ViewModels.Dialogs;
using System.Windows;
using System.Windows.Controls;

namespace K.WindowShell.Views
{
    /// <summary>
    /// AuthorizeView.xaml 的交互逻辑
    /// </summary>
    public partial class AuthorizeView : UserControl
    {
        public AuthorizeView()
        {
            InitializeComponent();
        }

        private void ButtonEx_Click(object sender, RoutedEventArgs e)
        {
            
        }
    }
}
