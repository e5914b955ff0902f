/*
 * Labelled input field whose colours follow three states: editing, error and tip. Plain properties
 * such as MaskName, MaskKey, MaskText, RegexStr and ErrMsg reach the inner elements only through
 * Refresh, which runs when IsEdit is set or IsShowTip is set to false, so set them before IsEdit.
 * Typed text clears the error state and is reported through TextChangeAction, while text assigned
 * through Txt is not. Clicks on the border and on the hint label are forwarded to MouseDownAction
 * and MsgAction.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace K.Controls.Controls
{
    /// <summary>
    /// MaskTextBox.xaml 的交互逻辑
    /// </summary>
    public partial class MaskTextBox : UserControl
    {
        private bool isEdit = false;
        /// <summary>
        /// Set by Txt while it assigns text, so tbtxt_TextChanged can tell assigned text from
        /// typing.
        /// </summary>
        private bool isInput = false;
        private bool isShowTip = false;
        private bool isError = false;
        /// <summary>
        /// 遮罩框背景色
        /// </summary>
        public Brush MaskBackBrush
        {
            get { return (Brush)GetValue(MaskBackBrushProperty); }
            set { SetValue(MaskBackBrushProperty, value); }
        }
        public static DependencyProperty MaskBackBrushProperty = DependencyProperty.Register("MaskBackBrush", typeof(Brush), typeof(MaskTextBox));
        /// <summary>
        /// 文本框内容改变事件
        /// </summary>
        public Action<string> TextChangeAction { get; set; }
        /// <summary>
        /// 文本框文字点击事件
        /// </summary>
        public Action MsgAction { get; set; }
        /// <summary>
        /// 文本框边框点击事件
        /// </summary>
        public Action MouseDownAction { get; set; }
        /// <summary>
        /// 遮罩框边框色
        /// </summary>
        public Brush MaskBorderBrush { get; set; } = (Brush)Application.Current.Resources["MaskTextBorderBrush"];
        /// <summary>
        /// 遮罩框名称字体色
        /// </summary>
        public Brush MaskForeBrush { get; set; } = (Brush)Application.Current.Resources["MaskTextTxtNameForBrush"];
        /// <summary>
        /// 遮罩框名称大小
        /// </summary>
        public double MaskFontSize { get; set; } = 28;
        /// <summary>
        /// 遮罩框名称
        /// </summary>
        public string MaskName { get; set; }
        /// <summary>
        /// 遮罩框键
        /// </summary>
        public string MaskKey { get; set; }
        /// <summary>
        /// 遮罩框遮罩提示文字
        /// </summary>
        public string MaskText { get; set; }
        /// <summary>
        /// 是否展示名称
        /// </summary>
        public bool IsShowName { get; set; } = true;
        /// <summary>
        /// 正则
        /// </summary>
        public string RegexStr { get; set; }
        /// <summary>
        /// 展示错误提示信息文字
        /// </summary>
        public string ErrMsg { get; set; }
        /// <summary>
        /// 是否编辑状态
        /// </summary>
        public bool IsEdit
        {
            get { return isEdit; }
            set
            {
                isEdit = value;
                // Leaving edit mode clears the error flag and the message before Refresh, so the
                // message label is emptied too.
                if (!IsEdit)
                {
                    IsError = false;
                    this.ErrMsg = "";
                }
                Refresh();
            }
        }
        /// <summary>
        /// 是否显示提示
        /// </summary>
        public bool IsShowTip
        {
            get
            {
                return isShowTip;
            }
            set
            {
                isShowTip = value;
                ShowTip();
            }
        }
        /// <summary>
        /// A shown tip overrides only the border with a fixed colour; hiding it calls Refresh,
        /// which restores every state brush and, in edit mode, takes focus again.
        /// </summary>
        private void ShowTip()
        {
            if (isShowTip)
            {
                bd.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF2E47"));
            }
            else
            {
                Refresh();
            }
        }
        /// <summary>
        /// 是否错误状态
        /// </summary>
        public bool IsError
        {
            get { return isError; }
            // Only stores the flag; the error colours appear at the next Refresh, so set IsError
            // before IsEdit.
            set { isError = value; }
        }
        /// <summary>
        /// 文本
        /// </summary>
        public string Txt
        {
            get { return tbtxt.Text; }
            // isInput is true while the text changes, so tbtxt_TextChanged skips TextChangeAction
            // and the error reset for assigned text; the hint label still updates.
            set { isInput = true; tbtxt.Text = value; tbtxt.SelectAll(); isInput = false; }
        }
        public MaskTextBox()
        {
            InitializeComponent();
        }
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
        }

        /// <summary>
        /// Column widths are fixed here at 100 + 35 + 5 = 140 pixels for the name, key and
        /// separator, or all 0 when IsShowName is false, so IsShowName must be set before the
        /// control loads.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.Focusable = true;
            if (IsShowName)
            {
                clname.Width = new GridLength(100, GridUnitType.Pixel);
                clkey.Width = new GridLength(35, GridUnitType.Pixel);
                clsp.Width = new GridLength(5, GridUnitType.Pixel);
            }
            else
            {
                clname.Width = new GridLength(0, GridUnitType.Pixel);
                clkey.Width = new GridLength(0, GridUnitType.Pixel);
                clsp.Width = new GridLength(0, GridUnitType.Pixel);
            }
            // Font sizes are copied once; later changes to FontSize or MaskFontSize do not reach
            // the inner elements.
            tbtxt.FontSize = this.FontSize;
            lbmask.FontSize = MaskFontSize;
            // Overwrites any MaskBackBrush set before loading with the application resource.
            MaskBackBrush= (Brush)Application.Current.Resources["MaskTextBorderBackBrush"];
        }
        /// <summary>
        /// Copies the plain properties into the inner elements and repaints them from application
        /// resources by state: normal, edit, or edit with error, where the error brushes replace
        /// the edit brushes for the border and labels.
        /// </summary>
        public void Refresh()
        {
            lbname.Text = this.MaskName;
            lbkey.Text = this.MaskKey;
            lbmask.Text = this.MaskText;
            tbtxt.RegexStr = RegexStr;
            lberrmsg.Text = ErrMsg;
            if (IsEdit)
            {
                bd.BorderBrush = (Brush)Application.Current.Resources["MaskTextSelectBorderBackBrush"];
                lbname.Foreground = (Brush)Application.Current.Resources["MaskTextSelectTxtNameForBrush"];
                lbkey.Foreground = (Brush)Application.Current.Resources["MaskTextSelectTxtKeyForBrush"];
                lbsp.Background = (Brush)Application.Current.Resources["MaskTextSelectTxtBorderBackBrush"];
                tbtxt.Background = (Brush)Application.Current.Resources["BlockSecondBackBrush"];
                tbtxt.Foreground = (Brush)Application.Current.Resources["MaskTextSelectTxtNameForBrush"];

                // Every refresh in edit mode moves keyboard focus into the text box and selects
                // all of its text.
                tbtxt.Focus();
                tbtxt.SelectAll();

                if (IsError)
                {
                    bd.BorderBrush = (Brush)Application.Current.Resources["MaskTextErrorBorderBackBrush"];
                    lbname.Foreground = (Brush)Application.Current.Resources["MaskTextErrorTxtNameForBrush"];
                    lbkey.Foreground = (Brush)Application.Current.Resources["MaskTextErrorTxtKeyForBrush"];
                    lbsp.Background = (Brush)Application.Current.Resources["MaskTextErrorTxtBorderBackBrush"];
                    tbtxt.Focus();
                    tbtxt.SelectAll();
                }
            }
            else
            {
                bd.BorderBrush = MaskBorderBrush;
                lbname.Foreground = MaskForeBrush;
                lbkey.Foreground = MaskForeBrush;
                lbsp.Background = (Brush)Application.Current.Resources["MaskTextTxtBorderBackBrush"];
            }

        }

        private void tbtxt_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The hint is Hidden rather than Collapsed, so it keeps its layout space while text is
            // present.
            if (string.IsNullOrEmpty(tbtxt.Text))
            {
                this.lbmask.Visibility = Visibility.Visible;
            }
            else
            {
                this.lbmask.Visibility = Visibility.Hidden;
            }
            // Without a TextChangeAction, only the hint changes, even for typed text.
            if (TextChangeAction != null && !isInput)
            {
                // The edit brushes are set directly instead of through Refresh, so focus and
                // selection stay as the user left them and the error message text remains until
                // the next Refresh.
                IsError = false;
                bd.BorderBrush = (Brush)Application.Current.Resources["MaskTextSelectBorderBackBrush"];
                lbname.Foreground = (Brush)Application.Current.Resources["MaskTextSelectTxtNameForBrush"];
                lbkey.Foreground = (Brush)Application.Current.Resources["MaskTextSelectTxtKeyForBrush"];
                lbsp.Background = (Brush)Application.Current.Resources["MaskTextSelectTxtBorderBackBrush"];
                TextChangeAction(tbtxt.Text);
            }
        }
        /// <summary>
        /// Fires when the left button is released, despite the name MouseDownAction.
        /// </summary>
        private void bd_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (MouseDownAction != null)
            {
                MouseDownAction();
            }
        }
        private void lbmask_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (MsgAction != null)
            {
                MsgAction();
                // The click is marked handled only when MsgAction exists; otherwise it keeps
                // routing.
                e.Handled = true;
            }
        }
    }
}
