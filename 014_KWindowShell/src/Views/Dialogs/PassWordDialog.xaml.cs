/*
 * Code-behind for a password-entry dialog. On load it focuses the password field port. Enter sends
 * the entered password to the view model's PassWordValidCommand; Esc or the button closes the
 * hosting window. After each attempt the text is selected and shown in the error brush. Any text
 * change resets the brushes and hides the view model's tip.
 */
using K.Controls.Controls;
using K.Controls.Controls.Helper;
using K.WindowShell.ViewModels.Dialogs;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace K.WindowShell.Views.Dialogs
{
    /// <summary>
    /// 输入密码
    /// </summary>
    public partial class PassWordDialog : UserControl
    {
        public PassWordDialog()
        {
            InitializeComponent();
        }

        private void Grid_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        private void this_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            this.Focusable = true;
            this.Focus();
            // Focus moves to the control first and then to port, so typing starts in the password
            // field at once.
            port.Focus();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Escape:
                    // Esc reuses the close handler with null arguments; the handler does not read
                    // them.
                    ButtonUserControl_Click(null, null);
                    e.Handled = true;
                    break;
                case Key.Return:
                    ValidPassWord();
                    e.Handled = true;
                    break;
            }
            base.OnKeyDown(e);
        }

        /// <summary>
        /// 校验密码
        /// </summary>
        public void ValidPassWord()
        {
            var vm = DataContext as PassWordDialogViewModel;
            if (vm != null)
            {
                string pwd = port.PasswordStr;
                // The brushes below are set after the command whatever it did, so the field shows
                // the error colours until the text changes again.
                vm.PassWordValidCommand.Execute(pwd);
                // Selecting all lets the next keystroke replace the whole entry, which fires
                // port_TextChanged and restores the normal colours.
                port.SelectAll();
                port.Foreground = (Brush)Application.Current.Resources["ErrorsValidBrush"];
                port.BorderBrush = (Brush)Application.Current.Resources["ErrorsValidBrush"];
            }
        }

        /// <summary>
        /// 更改样式
        /// </summary>
        private void ResetStyle()
        {
            var vm = DataContext as PassWordDialogViewModel;
            if (vm != null)
            {
                // Clears the tip in the view model, so an earlier validation message disappears as
                // soon as the user edits.
                vm.PassWordDialogModel.ShowTip = false;
                vm.PassWordDialogModel.TipTxt = string.Empty;
            }
            port.Foreground = (Brush)Application.Current.Resources["KeyActivateBackBrush"];

            // The border shows the active brush while there is non-whitespace text, and the login
            // border brush when the field is blank.
            if (!string.IsNullOrWhiteSpace(port.Text))
            {
                port.BorderBrush = (Brush)Application.Current.Resources["KeyActivateBackBrush"];
            }
            else
            {
                port.BorderBrush = (Brush)Application.Current.Resources["LoginBoderBrush"];
            }
        }

        private void port_TextChanged(object sender, TextChangedEventArgs e)
        {
            ResetStyle();
        }

        private void ButtonUserControl_Click(object sender, RoutedEventArgs e)
        {
            var win = Window.GetWindow(this);
            // When the control is not hosted in a window, GetWindow returns null and nothing is
            // closed.
            win?.Close();
        }
    }
}
