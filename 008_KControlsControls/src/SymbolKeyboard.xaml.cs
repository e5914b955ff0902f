/*
 * A symbol keyboard control whose confirm key label follows IsShowSearch. The change callback
 * writes one label for true and another for false, lets a nonblank TextDisPlay replace it, and
 * shows tbshortkey with TextShortKey when IsOpenShortKey is set. Those three plain properties are
 * read only inside that callback, so they must be set before IsShowSearch changes.
 */
using K.Model;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace K.Controls.Controls
{
    /// <summary>
    /// SymbolKeyboard.xaml 的交互逻辑
    /// </summary>
    public partial class SymbolKeyboard : UserControl
    {
        public static DependencyProperty IsShowSearchProperty = DependencyProperty.Register("IsShowSearch", typeof(bool), typeof(SymbolKeyboard),
            new PropertyMetadata(false, ShowSearch));

        public bool IsShowSearch
        {
            get { return (bool)GetValue(IsShowSearchProperty); }
            set { SetValue(IsShowSearchProperty, value); }
        }

        /// <summary>
        /// The default brush is read from the application resources once, when the type is first
        /// used.
        /// </summary>
        public static DependencyProperty CtrlBackgroundProperty = DependencyProperty.Register("CtrlBackground", typeof(Brush),
            typeof(SymbolKeyboard), new PropertyMetadata((Brush)Application.Current.Resources["KeyBoardBackground"]));

        public Brush CtrlBackground
        {
            get { return (Brush)GetValue(CtrlBackgroundProperty); }
            set { SetValue(CtrlBackgroundProperty, value); }
        }

        public SymbolKeyboard()
        {
            InitializeComponent();
            // A local value outranks any style setter, so styles cannot change CtrlBackground.
            CtrlBackground = (Brush)Application.Current.Resources["KeyBoardBackground"];
        }

        public bool IsOpenShortKey { get; set; }

        public string TextDisPlay { get; set; }

        public string TextShortKey { get; set; }

        /// <summary>
        /// Runs only when the value actually changes, so keeping the default false never runs it
        /// and the XAML text stays.
        /// </summary>
        private static void ShowSearch(DependencyObject dependency, DependencyPropertyChangedEventArgs e)
        {
            var keyboard = dependency as SymbolKeyboard;
            if (null != keyboard)
            {
                keyboard.IsHitTestVisible = true;
                if ((bool)e.NewValue)
                {
                    keyboard.tbdisplay.Text = "搜索";
                }
                else
                {
                    keyboard.tbdisplay.Text = "确定";
                }

                // A nonblank TextDisPlay wins over both built-in labels.
                if (!string.IsNullOrWhiteSpace(keyboard.TextDisPlay))
                {
                    keyboard.tbdisplay.Text = keyboard.TextDisPlay;
                }

                // The short key box is only ever made visible here and is never hidden again.
                if (keyboard.IsOpenShortKey)
                {
                    keyboard.tbshortkey.Visibility = Visibility.Visible;
                    keyboard.tbshortkey.Text = keyboard.TextShortKey;
                }
            }
        }
    }
}
