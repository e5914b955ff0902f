/*
 * Code-behind for a two-button confirm dialog driven by ConfirmDialogViewModel. When the control
 * loads, it keeps the view model and copies button captions and key labels into closebtn and
 * okbtn. It also sets the title's visibility and spacing, then takes focus. Enter and Esc are
 * matched against each button's KeyTxt. Button info 0 runs CloseCommand and button info 1 runs
 * OkCommand.
 */
using K.Controls.Controls;
using K.Controls.Controls.Helper;
using K.WindowShell.ViewModels.Dialogs;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace K.WindowShell.Views.Dialogs
{
    /// <summary>
    /// ConfirmDialog.xaml 的交互逻辑
    /// </summary>
    public partial class ConfirmDialog : UserControl
    {
        /// <summary>
        /// Null until UserControl_Loaded finds a ConfirmDialogViewModel DataContext; while it is
        /// null, the key handler passes every key straight to the base class.
        /// </summary>
        ConfirmDialogViewModel vm = null;
        public ConfirmDialog()
        {
            InitializeComponent();
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // At least two button infos are needed because indexes 0 and 1 are both read below.
            // For example, with Count 1 no key is mapped.
            if (vm != null && vm.ConfirmDialogModel.BtnInfos.Count > 1)
            {
                string strKey = "";
                switch (e.Key)
                {
                    case Key.Return:
                        strKey = "Enter";
                        break;
                    case Key.Escape:
                        strKey = "Esc";
                        break;
                }
                // Any other key leaves strKey empty, so it fires no button.
                if (strKey != "" && strKey == vm.ConfirmDialogModel.BtnInfos[0].KeyTxt)
                {
                    // For example, if BtnInfos[0].KeyTxt is "Esc", pressing Escape runs
                    // CloseCommand and marks the key handled.
                    vm.CloseCommand.Execute();
                    e.Handled = true;
                }
                if (strKey != "" && strKey == vm.ConfirmDialogModel.BtnInfos[1].KeyTxt)
                {
                    vm.OkCommand.Execute();
                    e.Handled = true;
                }
            }
            // Runs even after a match, so the base class still sees the event, with Handled
            // already set.
            base.OnPreviewKeyDown(e);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            if (this.DataContext is ConfirmDialogViewModel)
            {
                var vm = this.DataContext as ConfirmDialogViewModel;
                this.vm = vm;
                // Captions and key labels are copied only when there are exactly two infos; any
                // other count leaves the buttons as the markup defines them.
                if (vm.ConfirmDialogModel.BtnInfos.Count == 2)
                {
                    closebtn.Text = vm.ConfirmDialogModel.BtnInfos[0].Text;
                    closebtn.KeyTxt = vm.ConfirmDialogModel.BtnInfos[0].KeyTxt;
                    okbtn.Text = vm.ConfirmDialogModel.BtnInfos[1].Text;
                    okbtn.KeyTxt = vm.ConfirmDialogModel.BtnInfos[1].KeyTxt;
                }
                if (string.IsNullOrEmpty(vm.ConfirmDialogModel.Title))
                {
                    tbTitle.Visibility = Visibility.Collapsed;
                    tbTitle.Margin = new Thickness(0);
                }
                else
                {
                    tbTitle.Visibility = Visibility.Visible;
                    tbTitle.Margin = new Thickness(0, 0, 0, 20);
                }
                // This check overrides the margin set just above. The 20-unit gap under the title
                // stays only when both title and message are non-empty. For example, title "A"
                // with an empty message ends with a margin of 0.
                if (string.IsNullOrEmpty(vm.ConfirmDialogModel.Title) || string.IsNullOrEmpty(vm.ConfirmDialogModel.Message))
                {
                    tbTitle.Margin = new Thickness(0);
                }
                else
                {
                    tbTitle.Margin = new Thickness(0, 0, 0, 20);
                }
                // Makes the control focusable and focuses it, so key presses reach
                // OnPreviewKeyDown without the user clicking first.
                this.Focusable = true;
                this.Focus();
            }

        }
    }
}
