/*
 * Code-behind for a child window whose constructor only loads its XAML content.
 */
namespace K.Controls.Controls
{
    /// <summary>
    /// ChildWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ChildWindow
    {
        public ChildWindow()
        {
            InitializeComponent();
        }
    }
}
