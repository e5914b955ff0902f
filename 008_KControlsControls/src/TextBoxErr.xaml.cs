/*
 * Wraps an inner text box named txt, which also has a password mode (PasswordText), in a WPF user
 * control that exposes its settings as dependency properties. The error text drives the box's
 * look: a non-empty TxtErr swaps txt to the "TextBoxBaseStyle_Error" resource, and an empty one
 * restores "TextBoxBaseStyle". Any edit to the text clears the error again. Host code joins in
 * through three public delegate fields: one runs when focus changes, one after each text change,
 * and one can refuse to let keyboard focus leave. All three delegates are emptied when the control
 * unloads.
 */
using K.Controls;
using K.Model;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace K.Controls.Controls
{
    /// <summary>
    /// 文本输入框
    /// </summary>
    public partial class TextBoxErr : UserControl
    {
        /// <summary>
        /// Runs on both focus gain and focus loss of the inner box, not on mouse clicks as such.
        /// </summary>
        public Action ClickAction;
        /// <summary>
        /// Asked before keyboard focus leaves the inner box; a false or null result keeps focus
        /// inside.
        /// </summary>
        public Func<bool> CheckAction;
        public Action TextChangeAction;
        #region 宽度
        /// <summary>
        /// Hides the inherited Width with a separate property registered on this type, defaulting
        /// to 480. Access through a TextBoxErr reference reaches this one, while a FrameworkElement
        /// reference reaches the inherited one.
        /// </summary>
        public double Width
        {
            get { return (double)GetValue(WidthProperty); }
            set { SetValue(WidthProperty, value); }
        }
        public static DependencyProperty WidthProperty = DependencyProperty.Register("Width", typeof(double), typeof(TextBoxErr), new PropertyMetadata(480.0));

        #endregion

        #region 高度
        /// <summary>
        /// Hides the inherited Height in the same way, defaulting to 80.
        /// </summary>
        public double Height
        {
            get { return (double)GetValue(HeightProperty); }
            set { SetValue(HeightProperty, value); }
        }
        public static DependencyProperty HeightProperty = DependencyProperty.Register("Height", typeof(double), typeof(TextBoxErr), new PropertyMetadata(80.0));

        #endregion

        #region 字体大小
        /// <summary>
        /// Hides the inherited double FontSize with an int version, defaulting to 32.
        /// </summary>
        public int FontSize
        {
            get { return (int)GetValue(FontSizeProperty); }
            set { SetValue(FontSizeProperty, value); }
        }
        public static DependencyProperty FontSizeProperty = DependencyProperty.Register("FontSize", typeof(int), typeof(TextBoxErr), new PropertyMetadata(32));

        #endregion

        #region 密码框
        public bool IsPassword
        {
            get { return (bool)GetValue(IsPasswordProperty); }
            set { SetValue(IsPasswordProperty, value); }
        }
        public static DependencyProperty IsPasswordProperty = DependencyProperty.Register("IsPassword", typeof(bool), typeof(TextBoxErr), new PropertyMetadata(false));
        #endregion

        #region 是否只能输入数字
        public bool IsInputNumber
        {
            get { return (bool)GetValue(IsInputNumberProperty); }
            set { SetValue(IsInputNumberProperty, value); }
        }
        public static DependencyProperty IsInputNumberProperty = DependencyProperty.Register("IsInputNumber", typeof(bool), typeof(TextBoxErr), new PropertyMetadata(false));
        #endregion

        #region 文本输入框
        #region 是否只读
        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }
        public static DependencyProperty IsReadOnlyProperty = DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(TextBoxErr), new PropertyMetadata(false));
        #endregion

        #region 是否启用聚焦
        public bool IsFocusable
        {
            get { return (bool)GetValue(IsFocusableProperty); }
            set { SetValue(IsFocusableProperty, value); }
        }
        public static DependencyProperty IsFocusableProperty = DependencyProperty.Register("IsFocusable", typeof(bool), typeof(TextBoxErr), new PropertyMetadata(true));
        #endregion

        #region 绑定的文本
        public string Txt
        {
            get { return (string)GetValue(TxtProperty); }
            set { SetValue(TxtProperty, value); }
        }
        /// <summary>
        /// Has no metadata, so its default value is null.
        /// </summary>
        public static DependencyProperty TxtProperty = DependencyProperty.Register("Txt", typeof(string), typeof(TextBoxErr));
        #endregion

        #region 绑定的密码文本
        public string PwdTxt
        {
            get { return (string)GetValue(PwdTxtProperty); }
            set { SetValue(PwdTxtProperty, value); }
        }
        public static DependencyProperty PwdTxtProperty = DependencyProperty.Register("PwdTxt", typeof(string), typeof(TextBoxErr));
        #endregion

        #region 绑定的错误文本
        public string TxtErr
        {
            get { return (string)GetValue(TxtErrProperty); }
            set { SetValue(TxtErrProperty, value); }
        }
        /// <summary>
        /// The callback runs only when the value actually changes, so setting the same message
        /// twice does not restyle.
        /// </summary>
        public static DependencyProperty TxtErrProperty = DependencyProperty.Register("TxtErr", typeof(string), typeof(TextBoxErr), new PropertyMetadata(TxtErrChange));
        public static void TxtErrChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Null and "" both count as no error and select the base style; any other text, such
            // as "required", selects the error style.
            if (!string.IsNullOrEmpty(e.NewValue as string))
            {
                var t = d as TextBoxErr;
                if (t != null)
                {
                    t.txt.Style = (Style)Application.Current.Resources["TextBoxBaseStyle_Error"];
                }
            }
            else
            {
                var t = d as TextBoxErr;
                if (t != null)
                {
                    t.txt.Style = (Style)Application.Current.Resources["TextBoxBaseStyle"];
                }
            }
        }
        #endregion

        #region 输入框掩码
        public string MaskTxt
        {
            get { return (string)GetValue(MaskTxtProperty); }
            set { SetValue(MaskTxtProperty, value); }
        }
        public static DependencyProperty MaskTxtProperty = DependencyProperty.Register("MaskTxt", typeof(string), typeof(TextBoxErr));
        #endregion

        #region 输入框最大长度
        public int TxtMaxLength
        {
            get { return (int)GetValue(TxtMaxLengthProperty); }
            set { SetValue(TxtMaxLengthProperty, value); }
        }
        /// <summary>
        /// Without metadata, this defaults to 0.
        /// </summary>
        public static DependencyProperty TxtMaxLengthProperty = DependencyProperty.Register("TxtMaxLength", typeof(int), typeof(TextBoxErr));
        #endregion

        #region 样式
        public Style StyleEx
        {
            get { return (Style)GetValue(StyleExProperty); }
            set { SetValue(StyleExProperty, value); }
        }
        /// <summary>
        /// The default style is read from the application resources once, when this static field is
        /// initialized. Replacing that resource later does not change the default.
        /// </summary>
        public static DependencyProperty StyleExProperty = DependencyProperty.Register("StyleEx", typeof(Style), typeof(TextBoxErr), new PropertyMetadata((Style)Application.Current.Resources["TextBoxBaseStyle"], StyleExChange));
        public static void StyleExChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion

        #region 强制输入方式
        public string RegexStr
        {
            get { return (string)GetValue(RegexStrProperty); }
            set { SetValue(RegexStrProperty, value); }
        }
        /// <summary>
        /// Defaults to an empty string, and its change callback does nothing.
        /// </summary>
        public static DependencyProperty RegexStrProperty = DependencyProperty.Register("RegexStr", typeof(string), typeof(TextBoxErr), new PropertyMetadata("", RegexStrChange));
        public static void RegexStrChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion
        #endregion

        public TextBoxErr()
        {
            InitializeComponent();
            // Unload is the only point where the host delegates are released.
            this.Unloaded += TextBoxErr_Unloaded;
        }

        private void TextBoxErr_Unloaded(object sender, RoutedEventArgs e)
        {
            // Each handler in the invocation list is removed in turn, which leaves the field null
            // and drops the references to host closures.
            ClickAction?.GetInvocationList()?.ToList()?.ForEach(x => { ClickAction -= (x as Action); });
            TextChangeAction?.GetInvocationList()?.ToList()?.ForEach(x => { TextChangeAction -= (x as Action); });
            CheckAction?.GetInvocationList()?.ToList()?.ForEach(x => { CheckAction -= (x as Func<bool>); });
        }

        private void txt_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Typing clears a pending error. Setting TxtErr to "" also fires TxtErrChange, which
            // restores the base style before the next line sets it again.
            if (!string.IsNullOrEmpty(TxtErr))
            {
                TxtErr = "";
                txt.Style = (Style)Application.Current.Resources["TextBoxBaseStyle"];
            }

            // Moves the caret to the end after every change. For "abc" that is position 3, so this
            // happens even after an edit in the middle or a change made in code.
            txt.SelectionStart = txt.Text.Length;
            TextChangeAction?.Invoke();
        }

        /// <summary>
        /// Selecting all text after focusing means the next keystroke replaces the current content.
        /// </summary>
        public void FocusEx()
        {
            txt.Focus();
            txt.SelectAll();
        }

        public bool IsFocus()
        {
            return txt.IsFocused;
        }

        /// <summary>
        /// Returns "" in normal text mode, so callers can't tell an empty password from a box that
        /// is not a password box.
        /// </summary>
        public string GetPwdTxt()
        {
            if(IsPassword)
            {
                return txt.PasswordText;
            }
            else
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// Stores the prefix on the inner box through an attached property of BorderTextBox.
        /// </summary>
        public void SetPreText(string str)
        {
            BorderTextBox.SetPreText(txt, str);
        }
        public string GetPreText()
        {
            return BorderTextBox.GetPreText(txt);
        }

        /// <summary>
        /// Makes the user control itself focusable once it has loaded.
        /// </summary>
        private void Self_Loaded(object sender, RoutedEventArgs e)
        {
            this.Focusable = true;
        }

        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
        }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);
        }

        /// <summary>
        /// The host callback runs before the canvas is shown. Nothing in this control hides the
        /// canvas again.
        /// </summary>
        private void txt_GotFocus(object sender, RoutedEventArgs e)
        {
            ClickAction?.Invoke();
            canvas.Visibility = Visibility.Visible;
            // Re-applies the error style on focus so a highlighted error stays visible while the
            // user edits.
            if (!string.IsNullOrEmpty(TxtErr))
            {
                txt.Style = (Style)Application.Current.Resources["TextBoxBaseStyle_Error"];
            }
        }

        private void txt_LostFocus(object sender, RoutedEventArgs e)
        {
            // The same host callback as on focus gain runs here, so it can't tell gain from loss
            // by itself.
            ClickAction?.Invoke();
        }

        /// <summary>
        /// Fires before focus moves; marking the event handled cancels the move, so the user stays
        /// in the box until the check passes.
        /// </summary>
        private void txt_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (CheckAction != null)
            {
                var passed = CheckAction?.Invoke();
                // A null result, which is only possible through the conditional call, is treated
                // as a failed check.
                if (!(passed ?? false))
                {
                    e.Handled = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Key presses go to the base handling unchanged; IsInputNumber and RegexStr are not
        /// checked in this method.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            
            base.OnKeyDown(e);
        }
    }
}
