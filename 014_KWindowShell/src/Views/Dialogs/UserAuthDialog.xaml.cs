/*
 * Code-behind for a server authorization dialog. The button stays disabled until the server field
 * has text. Clicking it builds a RegisterModel from config values, the view model's POS id and
 * user name, and the typed password, then calls vm.dataService.Register on a background task. On
 * success the result and submitted settings are written to config, the popup closes and
 * ExitCommand runs. On failure the returned message is shown in the popup. UI updates go back
 * through the dispatcher.
 */
using K.Controls.Controls;
using K.Controls.Controls.Helper;
using K.Model.Requests;
using K.Model.Responses;
using K.WindowShell.ViewModels.Dialogs;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace K.WindowShell.Views.Dialogs
{
    /// <summary>
    /// 服务器授权
    /// </summary>
    public partial class UserAuthDialog : UserControl
    {
        UserAuthDialogViewModel vm = null;


        public UserAuthDialog()
        {
            InitializeComponent();
        }

        private void Grid_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Text changes before the control has loaded are ignored, so the button's state is
            // changed only once the dialog is loaded.
            if (!this.IsLoaded) return;
            // The button is enabled only when server holds non-whitespace text, which is the same
            // gate the Enter key checks.
            if (string.IsNullOrWhiteSpace(server.Text))
            {
                btn.IsEnabled = false;
            }
            else
            {
                btn.IsEnabled = true;
            }
        }

        //授权
        private void btn_Click(object sender, RoutedEventArgs e)
        {
            var vm = DataContext as UserAuthDialogViewModel;
            if (vm != null)
            {
                // The password is read on the UI thread before the task starts; the task then uses
                // only this copied string.
                string pwd = port.PasswordStr;
                Task.Factory.StartNew(() =>
                {
                    RegisterModel registerModel = new RegisterModel
                    {
                        Server_Type = ConfigHelper.ReadValue("ServerType"),
                        Server_Name = ConfigHelper.ReadValue("ServerAddress"),
                        Company_Code = ConfigHelper.ReadValue("Company"),
                        Branch_Code = ConfigHelper.ReadValue("Branch"),
                        Pos_Code = vm.UserAuthDialogModel.PosId,
                        auth_user_code = vm.UserAuthDialogModel.UserName,
                        auth_user_password = pwd,
                    };
                    var result = vm.dataService.Register(registerModel);
                    if (result.Code == CodeType.Success)
                    {
                        // PosId, ErpNo and ErpName come from the response. The server, type,
                        // company and branch values are written back exactly as they were read
                        // from config.
                        ConfigHelper.WriteValue("PosId", result.Data.Pos_Code);
                        ConfigHelper.WriteValue("ServerAddress", registerModel.Server_Name);
                        ConfigHelper.WriteValue("ServerType", registerModel.Server_Type);
                        ConfigHelper.WriteValue("Company", registerModel.Company_Code);
                        ConfigHelper.WriteValue("Branch", registerModel.Branch_Code);
                        ConfigHelper.WriteValue("ErpNo", result.Data.erp_no);
                        ConfigHelper.WriteValue("ErpName", result.Data.erp_name);
                        vm?.logger.Info($"UserAuthDialog.xaml.cs-------------erpno:{result.Data.erp_no}---------erpname:{result.Data.erp_name}");
                        // Invoke waits on the background thread until the popup closes and
                        // ExitCommand has run on the UI thread.
                        this.Dispatcher.Invoke(() =>
                        {
                            popup.IsOpen = false;
                            vm.ExitCommand.Execute();
                        });
                    }
                    else
                    {
                        // On any non-success code, the service message goes into TipTxt and the
                        // popup opens to show it; the config is left untouched.
                        this.Dispatcher.Invoke(() =>
                        {
                            vm.UserAuthDialogModel.TipTxt = result.Message;
                            popup.IsOpen = true;
                        });
                    }
                });
            }
        }

        private void this_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            this.Focusable = true;
            this.Focus();
            // The server field gets focus at load; F1 and F5 move focus between the server and
            // password fields later.
            server.Focus();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Escape:
                    Image_PreviewMouseLeftButtonUp(null, null);
                    e.Handled = true;
                    break;
                case Key.F1:
                    server.Focus();
                    e.Handled = true;
                    break;
                case Key.F5:
                    port.Focus();
                    e.Handled = true;
                    break;
                case Key.Return:
                    // Enter submits only while the button is enabled. Otherwise the key is not
                    // marked handled and goes on to the base handler.
                    if (btn.IsEnabled)
                    {
                        btn_Click(btn, null);
                        e.Handled = true;
                    }
                    break;
            }
            base.OnKeyDown(e);
        }

        private void Image_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var win = Window.GetWindow(this);
            // Esc also lands here. When the control has no hosting window, nothing is closed.
            win?.Close();
        }
    }
}
