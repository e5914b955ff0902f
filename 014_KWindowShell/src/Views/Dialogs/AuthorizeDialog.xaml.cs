/*
 * Authorization dialog view with two input modes, chosen by IsAuthorityCard on the view model: a
 * server field plus a password box, or a card number that comes from swiped keystrokes or from the
 * card service. Loading stores the view model, picks the focus and keyboard for the mode, and
 * subscribes GetTxtFocus to OnFocused; unloading removes that subscription. In card mode, keys go
 * to CodeHelper, whose ScanSucces callback submits through btn_Click, while card-service reads
 * submit through ReadCard. Both paths pass a password string to AuthCommand and then, if a tip is
 * shown, switch the card box into a visible error style that cardNumber_TextChanged reverts.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using K.Controls.Controls;
using K.Controls.Tools;
using K.Core;
using K.Core.Common;
using K.Core.IniConfig;
using K.WindowShell.ViewModels.Dialogs;

namespace K.WindowShell.Views.Dialogs
{
    /// <summary>
    /// AuthorizeDialog.xaml 的交互逻辑
    /// </summary>
    public partial class AuthorizeDialog : UserControl
    {
        /// <summary>
        /// Assigned in this_Loaded and used by the key, scan and read handlers; btn_Click and the
        /// close handler read DataContext again instead.
        /// </summary>
        AuthorizeDialogViewModel vm;

        public CommonScanCodeHelper CodeHelper;
        private CommonScanCodeHelper.ScanSuccesEventHandler handler;
        // 刷卡是否完成
        private bool ScanFlag;

        public AuthorizeDialog()
        {
            InitializeComponent();
            // Removes the handler added at the end of this_Loaded, so the view model stops calling
            // into a view that is no longer shown.
            this.Unloaded += (o, s) =>
            {
                if (vm != null)
                    vm.OnFocused -= GetTxtFocus;
            };
            handler = new CommonScanCodeHelper.ScanSuccesEventHandler(ScanSucces);
            // There is one helper per dialog; OnPreviewKeyDown feeds it keys and it reports back
            // through ScanSucces.
            CodeHelper = new CommonScanCodeHelper(handler, 0.09);
        }


        /// 刷卡回调知道何时输入完成
        private void ScanSucces(string barcode, string input, Key key)
        {
            // Only the length is logged, not the card text itself.
            vm.logger.Info($"输入码长度为：{barcode?.Length ?? 0}");
            // Copies the scan box text into the card box before deciding, so the card box holds
            // the scanned characters when btn_Click runs.
            cardNumber.Text = tbScane.Text;
            // Counts as a finished swipe only when the text contains the string that
            // Key.Return.ToString() yields and is longer than 6 characters; a 5-character input
            // never submits and only clears the scan box.
            if (barcode.Contains(Key.Return.ToString()) && barcode.Length > 6)
            {
                // Raised only around this btn_Click call so the card-string handling there
                // applies, and reset right after, so manual submits never see it true.
                ScanFlag = true;
                btn_Click(btn, null);
                tbScane.Text = "";
                tbScane.Focus();
            }
            else
            {
                ScanFlag = false;
                tbScane.Text = "";
            }

            ScanFlag = false;
        }

        /// <summary>
        /// Keeps the submit button enabled only while the current mode's field has non-whitespace
        /// text: server in password mode, cardNumber in card mode, so a server text of two spaces
        /// disables it. The IsLoaded guard keeps it from running before this_Loaded has set vm.
        /// </summary>
        private void Grid_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!IsLoaded) return;
            if (!vm.AuthorizeDialogModel.IsAuthorityCard)
            {
                if (string.IsNullOrWhiteSpace(server.Text))
                {
                    btn.IsEnabled = false;
                }
                else
                {
                    btn.IsEnabled = true;
                }
            }
            else
            {
                if (string.IsNullOrWhiteSpace(cardNumber.Text))
                {
                    btn.IsEnabled = false;
                }
                else
                {
                    btn.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// Builds the password for AuthCommand from the mode's input: the port password box, or the
        /// card box. Card text passes through IniCardConfig.HandleCardString only when the call
        /// came from a scan, the card config asks for handling and the swipe switch is "1".
        /// Afterwards the input is selected so new typing replaces it.
        /// </summary>
        private void btn_Click(object sender, RoutedEventArgs e)
        {
            var vm = DataContext as AuthorizeDialogViewModel;
            if (vm != null)
            {
                string password = string.Empty;
                
                if (!vm.AuthorizeDialogModel.IsAuthorityCard) //校验密码
                {
                    password = port.PasswordStr;
                    port.SelectAll();
                }
                else
                {
                    if (ScanFlag
                        && IniCardConfig.NeedHandleCardString()
                        && GlobalClass.Config?.pos_auth_swipe_card_switch == "1") //校验磁卡
                    {
                        password = IniCardConfig.HandleCardString(cardNumber.PasswordStr);
                    }
                    else
                    {
                        password = cardNumber.PasswordStr;
                    }
                    cardNumber.SelectAll();
                }

                vm.AuthCommand.Execute(password);

                // In card mode, a shown tip unmasks the card box and recolours it with the error
                // brush.
                if (vm.AuthorizeDialogModel.ShowTip && vm.AuthorizeDialogModel.IsAuthorityCard)
                {
                    cardNumber.IsPasswordBox = false;
                    cardNumber.Text = cardNumber.PasswordStr;
                    cardNumber.SelectionBrush =
                        new SolidColorBrush((Color) ColorConverter.ConvertFromString("#40FF2E47"));
                    cardNumber.Foreground = (SolidColorBrush) Application.Current.Resources["CommonErrorBrush"];
                    cardNumber.BorderBrush = (SolidColorBrush) Application.Current.Resources["CommonErrorBrush"];
                }
            }
        }

        
        private void this_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            var vm = DataContext as AuthorizeDialogViewModel;
            if (vm != null)
            {
                this.vm = vm;
                this.Focusable = true;
                this.Focus();
                // Swipe mode is on only when the config switch equals "1". Password mode focuses
                // server and shows the on-screen keyboard. Card mode focuses tbScane, may start a
                // read at once, offers the read option only if HasCard is set, and hides the
                // keyboard.
                vm.AuthorizeDialogModel.IsSwipeCard = GlobalClass.Config?.pos_auth_swipe_card_switch == "1";
                if (!vm.AuthorizeDialogModel.IsAuthorityCard) 
                {
                    server.Focus();
                    keyboard.Visibility = Visibility.Visible;
                }
                else 
                {
                    tbScane.Focus();
                    if (vm.AuthorizeDialogModel.IsSwipeCard) 
                    {
                        if (GlobalClass.IsContinueReadCard)
                        {
                            ReadCard();
                        }
                        vm.AuthorizeDialogModel.ShowReadCard = GlobalClass.HasCard;
                    }
                    keyboard.Visibility = Visibility.Collapsed;
                }
                vm.OnFocused += this.GetTxtFocus;
            }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (vm.AuthorizeDialogModel.IsAuthorityCard)
            {
                // Alt combinations arrive as Key.System with the real key in SystemKey, so that
                // value decides F1 and Escape. Every key except Escape, F1 included, is still
                // passed to CodeHelper as e.Key.
                var key = e.Key == Key.System ? e.SystemKey : e.Key;
                if (key == Key.F1 && vm.AuthorizeDialogModel.IsSwipeCard && vm.AuthorizeDialogModel.ShowReadCard)
                {
                    ReadCard();
                }
                if (key == Key.Escape)
                {
                    var vm = DataContext as AuthorizeDialogViewModel;
                    vm?.CloseCommand?.Execute();
                    e.Handled = true;
                }
                else
                {
                    CodeHelper.AnalysisKey(e.Key);
                }
            }
            else
            {
                // Password-mode shortcuts: Escape closes and F1 and F5 jump to server and port.
                // Return moves from server to port, or submits from port or the card box if the
                // button is enabled.
                switch (e.Key)
                {
                    case Key.Escape:
                        var vm = DataContext as AuthorizeDialogViewModel;
                        vm?.CloseCommand?.Execute();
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
                        if (server.IsFocused)
                        {
                            port.Focus();
                        }
                        else if (port.IsFocused || cardNumber.IsFocused)
                        {
                            if (btn.IsEnabled)
                            {
                                btn_Click(btn, null);
                            }
                        }
                        e.Handled = true;
                        break;
                }
            }
            
            base.OnKeyDown(e);
        }
        
	   /// <summary>
	   /// Any text change with nothing selected restores the masked, normally coloured card box
	   /// that the error display replaced.
	   /// </summary>
	   private void cardNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(cardNumber.SelectedText))
            {
                cardNumber.IsPasswordBox = true;
                cardNumber.SelectionBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#85FFFFFF"));
                cardNumber.Foreground = (SolidColorBrush)Application.Current.Resources["LoginTbForBrush"];
                cardNumber.BorderBrush = (SolidColorBrush)Application.Current.Resources["LoginBoderBrush"];
            }
        }

        /// <summary>
        /// Shared focus target for OnFocused and the read-error path; selecting all lets the next
        /// entry replace the server text.
        /// </summary>
        void GetTxtFocus()
        {
            server.Focus(); server.SelectAll();
        }

        //读卡
        private void ReadCard()
        {
            try
            {
                // The card service answers through a callback with a string dictionary, and the
                // handling runs on the UI thread via Dispatcher.Invoke because it touches
                // controls. A null dictionary or a missing "result" key does nothing.
                this.vm.cardService.Read((t) =>
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        if (t != null)
                            if (t.ContainsKey("result"))
                            {
                                this.cardNumber.Text = t["result"];
                                // A non-empty message counts as a read error: it becomes the tip,
                                // the card box takes the error style, focus goes to server and
                                // nothing is submitted.
                                var msg = t.ContainsKey("message") ? t["message"] : "";
                                if (!string.IsNullOrEmpty(msg))
                                {
                                    vm.AuthorizeDialogModel.TipTxt = msg;
                                    vm.AuthorizeDialogModel.ShowTip = true;
                                    ShowErrMsg();
                                    GetTxtFocus();
                                    return;
                                }
                                string password = string.Empty;
                                // Unlike btn_Click, this path does not check ScanFlag: a
                                // card-service read is handled whenever the card config and the
                                // swipe switch allow it.
                                if (IniCardConfig.NeedHandleCardString() &&
                                    GlobalClass.Config?.pos_auth_swipe_card_switch == "1") //校验磁卡
                                {
                                    password = IniCardConfig.HandleCardString(cardNumber.PasswordStr);
                                }
                                else
                                {
                                    password = cardNumber.PasswordStr;
                                }
                                vm.AuthCommand.Execute(password);
                                ShowErrMsg();
                            }
                    });
                });
            }
            catch (Exception e)
            {
            }
        }

        private void btnReadCard_Click(object sender, RoutedEventArgs e)
        {
            ReadCard();
        }

        /// <summary>
        /// Uses the same error styling as the end of btn_Click, plus SelectAll so the next input
        /// replaces the shown card text.
        /// </summary>
        public void ShowErrMsg()
        {
            if (vm.AuthorizeDialogModel.ShowTip && vm.AuthorizeDialogModel.IsAuthorityCard)
            {
                cardNumber.IsPasswordBox = false;
                cardNumber.Text = cardNumber.PasswordStr;
                cardNumber.SelectionBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#40FF2E47"));
                cardNumber.Foreground = (SolidColorBrush)Application.Current.Resources["CommonErrorBrush"];
                cardNumber.BorderBrush = (SolidColorBrush)Application.Current.Resources["CommonErrorBrush"];
                cardNumber.SelectAll();
            }
        }

        private void ButtonUserControl_Click(object sender, RoutedEventArgs e)
        {
            var vm = DataContext as AuthorizeDialogViewModel;
            if (vm!=null)
            {
                //如果有设置卡，走esc中断操作，反之正常关闭
                if (GlobalClass.HasCard)
                {
                    vm?.logger?.Info("如果有设置卡，走esc中断操作，反之正常关闭");
                    this.vm.cardService.BreakOperate();
                    
                }
                else
                {
                    // Without a card, the Window that contains this control is looked up and
                    // closed directly.
                    var window = Window.GetWindow(this);
                    vm?.logger?.Info($"当前窗体是：{window}");
                    window.Close();
                }
            }
        }
    }
}
