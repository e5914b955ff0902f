/*
 * WPF user control code-behind whose constructor only builds the content declared in XAML.
 */
using System.Windows.Controls;

namespace K.WindowShell.Views.Dialogs
{
    /// <summary>
    /// InfoDialog.xaml 的交互逻辑
    /// </summary>
    public partial class InfoDialog : UserControl
    {
        public InfoDialog()
        {
            // Without this call the control's XAML-declared elements are never created.
            InitializeComponent();
        }
    }
}
