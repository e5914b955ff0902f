/*
 * Amount input that switches between two views of one value, TbAmt. In display mode tbmask is
 * shown with the currency symbol, the integer part and the decimal digits in a smaller font. In
 * edit mode the tbtxt text box is shown holding symbol plus amount. Getting focus (or a mouse
 * press on the grid) calls SelectTextAll to enter edit mode. Losing focus calls InitDefault to
 * return to display mode. While IsFocus is true, every text change is parsed back into TbAmt, so
 * the display always reflects the last parsed value.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace K.Controls.Controls
{
    public partial class NumberTextBox : UserControl
    {
        public static DependencyProperty IsFocusFProperty =
           DependencyProperty.Register("IsFocus", typeof(bool), typeof(NumberTextBox));

        public static DependencyProperty CornerRadiusProperty =
           DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(NumberTextBox));

        public static DependencyProperty BorderThicknessProperty =
         DependencyProperty.Register("BorderThickness", typeof(Thickness), typeof(NumberTextBox));

        public static DependencyProperty BorderDefBrushProperty =
         DependencyProperty.Register("BorderDefBrush", typeof(Brush), typeof(NumberTextBox));

        public static DependencyProperty SelectionBrushProperty =
          DependencyProperty.Register("SelectionBrush", typeof(Brush), typeof(NumberTextBox));

        public static DependencyProperty TbForegroundProperty =
        DependencyProperty.Register("TbForeground", typeof(Brush), typeof(NumberTextBox));

        public static DependencyProperty BdBackgroundProperty =
       DependencyProperty.Register("BdBackground", typeof(Brush), typeof(NumberTextBox));

        public static DependencyProperty BdSelectBrushProperty =
     DependencyProperty.Register("BdSelectBrush", typeof(Brush), typeof(NumberTextBox));

        public static DependencyProperty TbLargeFontSizeProperty =
     DependencyProperty.Register("TbLargeFontSize", typeof(int), typeof(NumberTextBox),
                                 new PropertyMetadata(20));

        public static DependencyProperty TbSmallFontSizeProperty =
    DependencyProperty.Register("TbSmallFontSize", typeof(int), typeof(NumberTextBox),
                                new PropertyMetadata(10));

        public static DependencyProperty TbSymbolProperty =
    DependencyProperty.Register("TbSymbol", typeof(string), typeof(NumberTextBox),
                                new PropertyMetadata("¥"));

        public static DependencyProperty TbAmtProperty =
 DependencyProperty.Register("TbAmt", typeof(string), typeof(NumberTextBox),
                             new PropertyMetadata("0", AmtChanged));

        public static DependencyProperty PaddingProperty =
DependencyProperty.Register("Padding", typeof(Thickness), typeof(NumberTextBox),
                            new PropertyMetadata(new Thickness(0)));

        public static DependencyProperty TextAlignmentProperty =
DependencyProperty.Register("TextAlignment", typeof(TextAlignment), typeof(NumberTextBox),
                            new PropertyMetadata(TextAlignment.Left));

        /// <summary>
        /// True only between SelectTextAll and the next lost focus; tbtxt_TextChanged checks it so
        /// that only edits made in edit mode write back to TbAmt.
        /// </summary>
        public bool IsFocus
        {
            get { return (bool)GetValue(IsFocusFProperty); }
            set { SetValue(IsFocusFProperty, value); }
        }

        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        public Thickness BorderThickness
        {
            get { return (Thickness)GetValue(BorderThicknessProperty); }
            set { SetValue(BorderThicknessProperty, value); }
        }

        public Brush BorderDefBrush
        {
            get { return (Brush)GetValue(BorderDefBrushProperty); }
            set { SetValue(BorderDefBrushProperty, value); }
        }

        public Brush SelectionBrush
        {
            get { return (Brush)GetValue(SelectionBrushProperty); }
            set { SetValue(SelectionBrushProperty, value); }
        }

        public Brush TbForeground
        {
            get { return (Brush)GetValue(TbForegroundProperty); }
            set { SetValue(TbForegroundProperty, value); }
        }

        public Brush BdBackground
        {
            get { return (Brush)GetValue(BdBackgroundProperty); }
            set { SetValue(BdBackgroundProperty, value); }
        }

        public Brush BdSelectBrush
        {
            get { return (Brush)GetValue(BdSelectBrushProperty); }
            set { SetValue(BdSelectBrushProperty, value); }
        }

        /// <summary>
        /// Font size for the symbol, the integer part and the editor text; the decimal digits use
        /// TbSmallFontSize instead.
        /// </summary>
        public int TbLargeFontSize
        {
            get { return (int)GetValue(TbLargeFontSizeProperty); }
            set { SetValue(TbLargeFontSizeProperty, value); }
        }

        public int TbSmallFontSize
        {
            get { return (int)GetValue(TbSmallFontSizeProperty); }
            set { SetValue(TbSmallFontSizeProperty, value); }
        }

        public string TbSymbol
        {
            get { return (string)GetValue(TbSymbolProperty); }
            set { SetValue(TbSymbolProperty, value); }
        }

        /// <summary>
        /// The amount is held as text: InitDefault splits it at the dot for display, and edit mode
        /// replaces it with the string form of the parsed decimal.
        /// </summary>
        public string TbAmt
        {
            get { return (string)GetValue(TbAmtProperty); }
            set { SetValue(TbAmtProperty, value); }
        }

        public Thickness Padding
        {
            get { return (Thickness)GetValue(PaddingProperty); }
            set { SetValue(PaddingProperty, value); }
        }

        public TextAlignment TextAlignment
        {
            get { return (TextAlignment)GetValue(TextAlignmentProperty); }
            set { SetValue(TextAlignmentProperty, value); }
        }

        public static void AmtChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        public NumberTextBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sets the amount from outside and redraws the display view; because it goes through
        /// InitDefault it also hides the editor and restores the default border even if the control
        /// is being edited.
        /// </summary>
        public void Refresh(string str)
        {
            TbAmt = str;
            InitDefault();
        }

        /// <summary>
        /// Copies the styling properties onto the named elements each time the control loads; later
        /// changes to them are not pushed to the elements by this code, except TbSymbol and TbAmt,
        /// which InitDefault reads again on every call.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            bd.CornerRadius = CornerRadius;
            bd.BorderThickness = BorderThickness;
            bd.BorderBrush = BorderDefBrush;
            bd.Background = BdBackground;
            symbol.FontSize = TbLargeFontSize;
            symbol.Foreground = TbForeground;
            symbol.Text = TbSymbol;
            intamt.FontSize = TbLargeFontSize;
            intamt.Foreground = TbForeground;
            deamt.FontSize = TbSmallFontSize;
            deamt.Foreground = TbForeground;
            tbtxt.FontSize = TbLargeFontSize;
            tbtxt.Foreground = TbForeground;
            tbtxt.SelectionBrush = SelectionBrush;
            tbmask.TextAlignment = TextAlignment;
            tbtxt.TextAlignment = TextAlignment;
            InitDefault();
        }

        /// <summary>
        /// Puts the control into display mode: mask visible, editor hidden, border back to
        /// BorderDefBrush, then the amount split into its integer and decimal parts.
        /// </summary>
        private void InitDefault()
        {
            tbmask.Visibility = Visibility.Visible;
            tbtxt.Visibility = Visibility.Hidden;
            bd.BorderBrush = BorderDefBrush;

            // A null amount becomes an empty string, so the split yields one empty part. For
            // example, "12.50" gives intamt "12." and deamt "50", "12" gives "12" and an empty
            // deamt, and in "1.2.3" everything after the second part is not shown.
            string[] spamt = (TbAmt ?? "").Split('.');
            if (spamt != null)
            {
                symbol.Text = TbSymbol;
                if (spamt.Length > 1)
                {
                    intamt.Text = spamt[0] + ".";
                    deamt.Text = spamt[1];
                }
                else
                {
                    intamt.Text = spamt[0];
                    deamt.Text = "";
                }
            }
        }

        /// <summary>
        /// Entering the control in any way switches to edit mode with the whole text selected.
        /// </summary>
        private void UserControl_GotFocus(object sender, RoutedEventArgs e)
        {
            SelectTextAll();
        }

        /// <summary>
        /// Resets the view before clearing IsFocus; after this, text changes no longer update
        /// TbAmt.
        /// </summary>
        private void UserControl_LostFocus(object sender, RoutedEventArgs e)
        {
            InitDefault();
            IsFocus = false;
        }

        /// <summary>
        /// Takes the mouse press in the preview phase and asks for focus, so that the GotFocus
        /// handler switches to edit mode.
        /// </summary>
        private void grid_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            this.Focus();
        }

        /// <summary>
        /// Text set while not in edit mode, including the text that SelectTextAll writes before it
        /// sets IsFocus, is ignored here.
        /// </summary>
        private void tbtxt_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (IsFocus)
            {
                decimal d = 0;
                // The symbol is removed before parsing, and the current culture applies. Text that
                // fails to parse leaves d at 0, so TbAmt becomes "0". For example, "¥12.50" parses
                // to 12.50 and is stored as "12.50" because the decimal keeps its scale.
                decimal.TryParse(string.IsNullOrEmpty(TbSymbol) ? tbtxt.Text : tbtxt.Text.Replace(TbSymbol, ""), out d);
                TbAmt = d.ToString();
            }
        }

        /// <summary>
        /// Switches to edit mode: the editor replaces the mask, the border takes BdSelectBrush, and
        /// the editor gets focus with its whole content selected so that typing replaces it.
        /// </summary>
        public void SelectTextAll()
        {
            tbmask.Visibility = Visibility.Hidden;
            tbtxt.Visibility = Visibility.Visible;
            bd.BorderBrush = BdSelectBrush;
            // This text is written before IsFocus is set, so coming from display mode the
            // TextChanged it raises does not parse the amount back into TbAmt.
            tbtxt.Text = TbSymbol + TbAmt;
            tbtxt.Focus();
            tbtxt.SelectAll();
            IsFocus = true;
        }


    }
}
