/*
 * A WPF TextBox subclass whose dependency properties feed its default style. It also adds five
 * behaviours: regex filtering of typed text, font shrinking so the text fits the width, masking of
 * a password held separately in PasswordStr, a strikethrough switched by IsOcr through a static
 * action shared by all instances, and an InputType flag set from the gap between keystrokes.
 * OnInitialized captures the base font size and turns on masking when IsPasswordBox was already
 * set. Changes to IsPasswordBox attach or detach the masking handler. OnApplyTemplate finds the
 * text view that the caret-scaling code uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace K.Controls.Controls
{
    /// <summary>
    /// Value type of the IconDirection property, whose default is Right.
    /// </summary>
    public enum IconDirection
    {
        Left,
        Right
    }
    public class TextBoxEx : TextBox
    {
        /// <summary>
        /// Shared by every instance. Each loaded instance adds one handler, any instance's IsOcr
        /// change runs all of them, and an instance's Unloaded removes only its own handler.
        /// </summary>
        public static Action RefreshAction;

        /// <summary>
        /// The change callback runs every handler on the shared RefreshAction, so each loaded
        /// instance re-reads its own IsOcr, not just the one that changed.
        /// </summary>
        public static DependencyProperty IsOcrProperty = DependencyProperty.Register("IsOcr", typeof(bool), typeof(TextBoxEx),
           new FrameworkPropertyMetadata(false, OnIsOcrChnage));
        public static readonly DependencyProperty WaterMarginProperty =
           DependencyProperty.Register("WaterMargin", typeof(Thickness), typeof(TextBoxEx),
           new PropertyMetadata(new Thickness(0)));

        public static readonly DependencyProperty ScaleXProperty =
                       DependencyProperty.Register("ScaleX", typeof(double), typeof(TextBoxEx), new UIPropertyMetadata(1.0));

        /// <summary>
        /// True until OnResetCaret has found and scaled the caret element. HandleGetFocus sets it
        /// back so the next call searches the adorners again.
        /// </summary>
        private bool _needNew = true;
        /// <summary>
        /// Set in OnApplyTemplate to the element inside PART_ContentHost. OnResetCaret uses it to
        /// find the adorner layer and the caret adorner.
        /// </summary>
        private UIElement _flowDocumentView;
        private AdornerLayer _adornerLayer;
        private UIElement _caretSubElement;
        /// <summary>
        /// Holds the horizontal scale of 1/ScaleX placed on the caret element. Later calls only
        /// update its ScaleX.
        /// </summary>
        private ScaleTransform _scaleTransform;
        /// <summary>
        /// OnResetCaret returns at once while this is null.
        /// </summary>
        private Viewbox _mainView;

        public TextBoxEx()
        {
            // This handler is added in the constructor, so it runs before any SearchClick handler
            // a user of the control adds later.
            this.SearchClick += (o, e) =>
            {
                this.Text = string.Empty;
            };

            // Executing SearchClickCommand on or inside this control raises SearchClick with null
            // event args.
            this.CommandBindings.Add(new CommandBinding(SearchClickCommand, (b, c) =>
            {
                this.SearchClick?.Invoke(this, null);
            }));

            // Loaded can fire more than once, and each time it puts this instance's single handler
            // on the shared RefreshAction.
            Action refresh = () =>
            {
                // Sets strikethrough to match IsOcr and clears only the strikethrough it set, so
                // other decorations stay.
                if (this.IsOcr)
                {
                    this.TextDecorations = System.Windows.TextDecorations.Strikethrough;
                }
                else if (this.TextDecorations == System.Windows.TextDecorations.Strikethrough)
                {
                    this.TextDecorations = null;
                }
            };
            this.Loaded += (o, e) =>
            {
                RefreshAction -= refresh;
                RefreshAction += refresh;
                refresh();
            };

            // Removes only this instance's handler.
            this.Unloaded += (o, e) =>
            {
                RefreshAction -= refresh;
            };
        }
        /// <summary>
        /// Copies the horizontal scale from the first visual child of _mainView into ScaleX. While
        /// the box has keyboard focus, it gives the caret element the inverse scale so the caret
        /// keeps its width. For example, a scale of 0.5 gives the caret a ScaleX of 2.
        /// </summary>
        private void OnResetCaret(object s, EventArgs args)
        {
            if (this._mainView == null)
                return;
            // The first child must be a ContainerVisual whose Transform is a ScaleTransform;
            // otherwise nothing changes.
            if (!(VisualTreeHelper.GetChild(this._mainView, 0) is ContainerVisual visual))
                return;
            if (!(visual.Transform is ScaleTransform st))
                return;

            this.ScaleX = st.ScaleX;
            if (!this.IsKeyboardFocused)
                return;
            // The adorner layer is looked up once and then cached. The lookup needs
            // _flowDocumentView from OnApplyTemplate.
            if (this._adornerLayer == null)
            {
                if (this._flowDocumentView == null)
                    return;
                this._adornerLayer = AdornerLayer.GetAdornerLayer(this._flowDocumentView);
            }
            if (this._adornerLayer == null || this._flowDocumentView == null)
                return;
            // Fast path after the caret element has been found: only the inverse scale is
            // refreshed.
            if (this._scaleTransform != null && this._caretSubElement != null && !_needNew)
            {
                this._scaleTransform.ScaleX = 1.0 / this.ScaleX;
                return;
            }
            Adorner[] adorners = this._adornerLayer.GetAdorners(this._flowDocumentView);
            if (adorners == null || adorners.Length < 1)
                return;
            // Takes the first adorner on the text view and treats its first visual child as the
            // caret element.
            Adorner adorner = adorners.First<Adorner>();
            this._caretSubElement = (UIElement)VisualTreeHelper.GetChild(adorner, 0);
            if (this._caretSubElement == null)
                return;
            // If the caret element already carries a ScaleTransform it is left as it is, and
            // _scaleTransform is not assigned.
            if (!(this._caretSubElement.RenderTransform is ScaleTransform))
            {
                this._scaleTransform = new ScaleTransform(1.0 / this.ScaleX, 1.0);
                this._caretSubElement.RenderTransform = _scaleTransform;
            }
            this._needNew = false;
        }

        /// <summary>
        /// Setting the flag makes the next OnResetCaret look up the caret adorner again instead of
        /// reusing the cached element.
        /// </summary>
        private void HandleGetFocus(object s, KeyboardFocusChangedEventArgs args)
        {
            this._needNew = true;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Without a FrameworkElement named PART_ContentHost in the template, _flowDocumentView
            // keeps its previous value.
            if (!(this.GetTemplateChild("PART_ContentHost") is FrameworkElement content))
                return;
            // The host must be a ScrollViewer, whose Content is used, or a Decorator, whose Child
            // is used. Any other type fails the cast.
            this._flowDocumentView = content is ScrollViewer sc ? sc.Content as UIElement :
                ((Decorator)content).Child;
        }


        public bool IsOcr
        {
            get { return (bool)GetValue(IsOcrProperty); }
            set { SetValue(IsOcrProperty, value); }
        }

        /// <summary>
        /// A static callback: it ignores which instance changed and runs every registered refresh,
        /// or nothing when none is registered.
        /// </summary>
        private static void OnIsOcrChnage(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (RefreshAction != null)
            {
                RefreshAction();
            }
        }

        public Thickness WaterMargin
        {
            get { return (Thickness)GetValue(WaterMarginProperty); }
            set { SetValue(WaterMarginProperty, value); }
        }

        public double ScaleX
        {
            get { return (double)GetValue(ScaleXProperty); }
            set { SetValue(ScaleXProperty, value); }
        }

        public static RoutedUICommand SearchClickCommand = new RoutedUICommand("SearchClickCommand",
            "SearchClickCommand", typeof(RoutedUICommand));

        public event EventHandler SearchClick;

        public static DependencyProperty IsShowKeyBoardProperty = DependencyProperty.Register("IsShowKeyBoard",
            typeof(bool), typeof(TextBoxEx), new FrameworkPropertyMetadata(false));

        public bool IsShowKeyBoard
        {
            get { return (bool)GetValue(IsShowKeyBoardProperty); }
            set { SetValue(IsShowKeyBoardProperty, value); }
        }

        public static DependencyProperty IsAutoWidthProperty = DependencyProperty.Register("IsAutoWidth",
            typeof(bool), typeof(TextBoxEx), new FrameworkPropertyMetadata(false));

        public bool IsAutoWidth
        {
            get { return (bool)GetValue(IsAutoWidthProperty); }
            set { SetValue(IsAutoWidthProperty, value); }
        }

        public static DependencyProperty IsPasswordBoxProperty = DependencyProperty.Register("IsPasswordBox",
            typeof(bool), typeof(TextBoxEx), new FrameworkPropertyMetadata(false, OnIsPasswordBoxChnage));

        public bool IsPasswordBox
        {
            get { return (bool)GetValue(IsPasswordBoxProperty); }
            set { SetValue(IsPasswordBoxProperty, value); }
        }

        public static DependencyProperty PasswordCharProperty = DependencyProperty.Register("PasswordChar",
            typeof(Char), typeof(TextBoxEx), new FrameworkPropertyMetadata('*'));

        public char PasswordChar
        {
            get { return (char)GetValue(PasswordCharProperty); }
            set { SetValue(PasswordCharProperty, value); }
        }

        public static DependencyProperty PasswordStrProperty = DependencyProperty.Register("PasswordStr",
                typeof(string), typeof(TextBoxEx), new FrameworkPropertyMetadata(string.Empty));

        public string PasswordStr
        {
            // The ?. makes a null stored value come back as null instead of throwing.
            get { return GetValue(PasswordStrProperty)?.ToString(); }
            set { SetValue(PasswordStrProperty, value); }
        }

        public static readonly DependencyProperty WaterMarkProperty = DependencyProperty.Register("WaterMark",
            typeof(string), typeof(TextBoxEx), new PropertyMetadata(null));

        public string WaterMark
        {
            get { return (string)GetValue(WaterMarkProperty); }
            set { SetValue(WaterMarkProperty, value); }
        }

        public static readonly DependencyProperty IconProperty =
            DependencyProperty.Register("Icon", typeof(ImageSource), typeof(TextBoxEx),
            new PropertyMetadata(null));

        public ImageSource Icon
        {
            get { return (ImageSource)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        /// <summary>
        /// Declared with the same name as the inherited member. Code typed as TextBoxEx reaches
        /// this property, while code typed as Control reaches Control's own.
        /// </summary>
        public static readonly DependencyProperty
            BorderBrushProperty = DependencyProperty.Register("BorderBrush", typeof(Brush), typeof(TextBoxEx), new
                PropertyMetadata(new SolidColorBrush(Color.FromRgb(234, 234, 234))));

        public Brush BorderBrush
        {
            get { return (Brush)GetValue(BorderBrushProperty); }
            set { SetValue(BorderBrushProperty, value); }
        }

        public static readonly DependencyProperty MouseOverBorderBrushProperty =
            DependencyProperty.Register("MouseOverBorderBrush", typeof(Brush),
            typeof(TextBoxEx), new PropertyMetadata(new SolidColorBrush(Color.FromRgb(79, 173, 216))));

        public Brush MouseOverBorderBrush
        {
            get { return (Brush)GetValue(MouseOverBorderBrushProperty); }
            set { SetValue(MouseOverBorderBrushProperty, value); }
        }

        /// <summary>
        /// Private attached property holding the last non-empty text that matched RegexStr.
        /// OnTextChanged restores it when a new text fails. It starts as an empty string.
        /// </summary>
        private static readonly DependencyProperty PreTextProperty =
           DependencyProperty.RegisterAttached("PreText", typeof(string), typeof(TextBoxEx), new PropertyMetadata(""));

        private static string GetPreText(DependencyObject obj)
        {
            return (string)obj.GetValue(PreTextProperty);
        }

        private static void SetPreText(DependencyObject obj, string value)
        {
            obj.SetValue(PreTextProperty, value);
        }

        /// <summary>
        /// Registered under the name "RegexStr", so bindings and styles must use that name rather
        /// than the field name.
        /// </summary>
        public static readonly DependencyProperty RegexProperty =
            DependencyProperty.Register("RegexStr", typeof(string), typeof(TextBoxEx), new PropertyMetadata());

        public string RegexStr
        {
            get { return (string)GetValue(RegexProperty); }
            set { SetValue(RegexProperty, value); }
        }



        /// <summary>
        /// Like BorderBrush, this hides the inherited Background property. Its default brush is the
        /// same colour as WaterForeground and MouseOverBackground.
        /// </summary>
        public static readonly DependencyProperty BackgroundProperty =
            DependencyProperty.Register("Background", typeof(Brush), typeof(TextBoxEx), new
                PropertyMetadata(new SolidColorBrush(Color.FromRgb(106, 103, 90))));

        public Brush Background
        {
            get { return (Brush)GetValue(BackgroundProperty); }
            set { SetValue(BackgroundProperty, value); }
        }

        public static readonly DependencyProperty WaterForegroundProperty =
            DependencyProperty.Register("WaterForeground", typeof(Brush), typeof(TextBoxEx), new
                PropertyMetadata(new SolidColorBrush(Color.FromRgb(106, 103, 90))));

        public Brush WaterForeground
        {
            get { return (Brush)GetValue(WaterForegroundProperty); }
            set { SetValue(WaterForegroundProperty, value); }
        }

        public static readonly DependencyProperty WaterBackBrushProperty =
          DependencyProperty.Register("WaterBackBrush", typeof(Brush), typeof(TextBoxEx), new
              PropertyMetadata(new SolidColorBrush(Colors.Transparent)));


        public Brush WaterBackBrush
        {
            get { return (Brush)GetValue(WaterBackBrushProperty); }
            set { SetValue(WaterBackBrushProperty, value); }
        }

        public static readonly DependencyProperty WaterHorizontalAlignmentProperty =
               DependencyProperty.Register("WaterHorizontalAlignment", typeof(HorizontalAlignment), typeof(TextBoxEx), new
                   PropertyMetadata(HorizontalAlignment.Left));

        public HorizontalAlignment WaterHorizontalAlignment
        {
            get { return (HorizontalAlignment)GetValue(WaterHorizontalAlignmentProperty); }
            set { SetValue(WaterHorizontalAlignmentProperty, value); }
        }
        public static readonly DependencyProperty MouseOverBackgroundProperty =
           DependencyProperty.Register("MouseOverBackground", typeof(Brush), typeof(TextBoxEx), new
               PropertyMetadata(new SolidColorBrush(Color.FromRgb(106, 103, 90))));


        public Brush MouseOverBackground
        {
            get { return (Brush)GetValue(MouseOverBackgroundProperty); }
            set { SetValue(MouseOverBackgroundProperty, value); }
        }

        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(TextBoxEx), new
                PropertyMetadata(new CornerRadius(0)));

        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        public static readonly DependencyProperty IconDirectionProperty =
            DependencyProperty.Register("IconDirection", typeof(IconDirection),
                typeof(TextBoxEx), new PropertyMetadata(IconDirection.Right));

        public IconDirection IconDirection
        {
            get { return (IconDirection)GetValue(IconDirectionProperty); }
            set { SetValue(IconDirectionProperty, value); }
        }

        /// <summary>
        /// Makes WPF look up the theme style keyed by the TextBoxEx type instead of the plain
        /// TextBox style.
        /// </summary>
        static TextBoxEx()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(TextBoxEx),
                new FrameworkPropertyMetadata(typeof(TextBoxEx)));
        }

        /// <summary>
        /// Runs only when the value actually changes, so SetEvent adds the masking handler at most
        /// once per switch to true and removes it on a switch to false.
        /// </summary>
        private static void OnIsPasswordBoxChnage(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            (sender as TextBoxEx).SetEvent();
        }

        /// <summary>
        /// Set by OnKeyDown: 1 when a key follows the previous one within 50 ms, otherwise 0.
        /// </summary>
        public static readonly DependencyProperty InputTypeProperty = DependencyProperty.Register("InputType",
            typeof(int), typeof(TextBoxEx), new PropertyMetadata(0));

        public int InputType
        {
            get { return (int)GetValue(InputTypeProperty); }
            set { SetValue(InputTypeProperty, value); }
        }



        public static readonly DependencyProperty ImageWidthProperty =
            DependencyProperty.Register("ImageWidth", typeof(double), typeof(TextBoxEx), new
                PropertyMetadata(40d));

        public double ImageWidth
        {
            get { return (double)GetValue(ImageWidthProperty); }
            set { SetValue(ImageWidthProperty, value); }
        }

        public static readonly DependencyProperty ImageHeightProperty =
            DependencyProperty.Register("ImageHeight", typeof(double), typeof(TextBoxEx), new
                PropertyMetadata(40d));

        public double ImageHeight
        {
            get { return (double)GetValue(ImageHeightProperty); }
            set { SetValue(ImageHeightProperty, value); }
        }

        public static readonly DependencyProperty ImageMarginProperty =
            DependencyProperty.Register("ImageMargin", typeof(Thickness), typeof(TextBoxEx), new
                PropertyMetadata(new Thickness(18, 10, 18, 10)));

        public Thickness ImageMargin
        {
            get { return (Thickness)GetValue(ImageMarginProperty); }
            set { SetValue(ImageMarginProperty, value); }
        }

        /// <summary>
        /// Time of the previous key down. It starts at construction, so a key within 50 ms of
        /// construction also counts as fast.
        /// </summary>
        private DateTime _dt = DateTime.Now;
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            var now = DateTime.Now;
            // For example, keys at 0 ms and 30 ms set InputType to 1 on the second key. A next key
            // at 200 ms sets it back to 0.
            if (now.Subtract(this._dt).TotalMilliseconds > 50)
            {
                this.InputType = 0;
            }
            else
                this.InputType = 1;
            this._dt = now;
        }
        /// <summary>
        /// Current shrink factor, between 0 and 1, applied to the base font size.
        /// </summary>
        private double scal = 1;

        /// <summary>
        /// Base font size captured in OnInitialized. Scaling always starts from it, so shrinking
        /// never compounds and the size grows back when the text gets shorter.
        /// </summary>
        double fontSize = 1;
        /// <summary>
        /// Filtering and shrinking run before base.OnTextChanged raises TextChanged. In password
        /// mode the masking handler filters the real characters instead.
        /// </summary>
        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            // Password mode is skipped here because Text then holds only mask characters.
            if (!string.IsNullOrEmpty(this.RegexStr) && !this.IsPasswordBox)
            {
                if (!this.IsReadOnly)
                {
                    if (!string.IsNullOrEmpty(this.Text))
                    {
                        // Regex.IsMatch succeeds on a match anywhere in the text, so the pattern
                        // needs ^ and $ to constrain the whole input.
                        if (Regex.IsMatch(this.Text, this.RegexStr))
                            SetPreText(this, this.Text);
                        else
                        {
                            // Setting Text re-enters OnTextChanged. The restored text matched
                            // before, so it is stored again, and SelectAll then selects it.
                            this.Text = GetPreText(this);
                            this.SelectAll();
                        }
                    }
                    else
                        SetPreText(this, string.Empty);
                }
            }


            // ActualWidth is 0 before the first layout, so no scaling happens until the control
            // has been measured.
            if (IsAutoWidth && this.ActualWidth > 0)
            {
                var txtWid = this.ActualWidth;
                if (this.MeasureTextWidth(this.fontSize).WidthIncludingTrailingWhitespace > txtWid)
                {
                    // Example: the base size is 20, the width is 100, and the text measures 125 at
                    // size 20, so scal is 0.8 and FontSize becomes 16.
                    this.scal = txtWid / this.MeasureTextWidth(this.fontSize).WidthIncludingTrailingWhitespace;
                }
                else
                {
                    this.scal = 1;
                }
                this.FontSize = this.fontSize * this.scal;
            }

            base.OnTextChanged(e);
        }

        /// <summary>
        /// Measures the current Text with this control's typeface and brush at the given size.
        /// OnTextChanged reads the width including trailing spaces.
        /// </summary>
        private FormattedText MeasureTextWidth(double fontSize)
        {
            var formatedText = new System.Windows.Media.FormattedText(this.Text,
            System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new System.Windows.Media.Typeface(this.FontFamily, this.FontStyle,
                this.FontWeight, this.FontStretch), fontSize, this.Foreground);
            return formatedText;
        }


        private void SetEvent()
        {
            if (this.IsPasswordBox)
            {
                // Runs after the TextChanged handlers added earlier, and after OnTextChanged has
                // already filtered and scaled.
                this.TextChanged += SJTextBox_TextChanged;
                // Switched on at runtime: the text already shown becomes the start of PasswordStr,
                // so the change offsets line up with it.
                if (this.IsInitialized)
                    this.PasswordStr = this.Text;
                // Before initialization the handler stays off; OnInitialized turns it on.
                this.IsResponseChange = this.IsInitialized;
            }
            else
            {
                this.TextChanged -= SJTextBox_TextChanged;
            }
        }


        /// <summary>
        /// False until OnInitialized sets it with IsPasswordBox already true, or IsPasswordBox turns
        /// true after initialization. While it is false the masking handler ignores changes.
        /// </summary>
        private bool IsResponseChange;
        private StringBuilder PasswordBuilder;
        private int lastOffset;

        /// <summary>
        /// Rebuilds the real password by applying each TextChange to PasswordStr. It removes
        /// RemovedLength characters at Offset, then inserts the newly typed characters taken from
        /// Text at the same offset. Example: PasswordStr "ab", shown "**", typing c gives Text
        /// "**c" and a change at offset 2 with 0 removed and 1 added, so the result is "abc".
        /// </summary>
        private void SJTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (IsResponseChange == false)
            {
                return;
            }

            string clear = this.PasswordStr;
            foreach (TextChange item in e.Changes)
            {
                clear = clear.Remove(item.Offset, item.RemovedLength);
                clear = clear.Insert(item.Offset, this.Text.Substring(item.Offset, item.AddedLength));
                lastOffset = item.Offset;
            }
            // A result that fails RegexStr is dropped and the previous characters are kept.
            if (this.IsReadOnly || string.IsNullOrEmpty(this.RegexStr) || clear.Length == 0 || Regex.IsMatch(clear, this.RegexStr))
                this.PasswordStr = clear;

            // Masking is switched off around the reset so that the TextChanged raised by setting
            // Text is ignored, rather than read as new input.
            this.IsResponseChange = false;
            this.Text = ConvertToPasswordChar(this.PasswordStr.Length);
            this.IsResponseChange = true;
            // The caret always goes to the end, even after an edit in the middle.
            this.SelectionStart = this.Text.Length;
        }

        /// <summary>
        /// Reuses a single builder. For example, a length of 3 with '*' gives "***", and a length
        /// of 0 gives an empty string.
        /// </summary>
        private string ConvertToPasswordChar(int length)
        {
            if (PasswordBuilder != null)
            {
                PasswordBuilder.Clear();
            }
            else
            {
                PasswordBuilder = new StringBuilder();
            }

            for (int i = 0; i < length; i++)
            {
                PasswordBuilder.Append(PasswordChar);
            }
            return PasswordBuilder.ToString();
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            // Captures the font size from markup as the base size for auto width.
            fontSize = this.FontSize;
            // If IsPasswordBox was set in markup, its callback already attached the handler before
            // initialization. Here masking starts with an empty password and the handler begins
            // responding.
            if (this.IsPasswordBox)
            {
                this.PasswordStr = string.Empty;
                this.IsResponseChange = false;
                this.IsResponseChange = true;
            }
        }
    }
}
