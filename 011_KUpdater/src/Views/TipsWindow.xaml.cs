/*
 * Shows a tip message window whose text and button label come from the constructor. The title and
 * advice panels appear only when requested. The window closes on Enter or when the left button is
 * released over the OK element.
 */
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace K.Updater.Views
{
    /// <summary>
    /// TipsWindow.xaml 的交互逻辑
    /// </summary>
    public partial class TipsWindow : Window
    {
        private string _TextDesc { get; set; }
        private string _BtnText { get; set; }
        public TipsWindow()
        {
            InitializeComponent();
        }
        /// <summary>
        /// 有标题、关闭按钮
        /// </summary>
        /// <param name="textDesc">消息</param>
        public TipsWindow(string textDesc, string btnText, bool showTitle = false, bool showAdvise = false)
        {
            InitializeComponent();
            _TextDesc = textDesc;
            _BtnText = btnText;
            tbTitle.Visibility = showTitle ? Visibility.Visible : Visibility.Collapsed;
            spAdvise.Visibility = showAdvise ? Visibility.Visible : Visibility.Collapsed;
            Init();
        }

        void Init()
        {
            // Null or empty arguments leave the text defined in XAML unchanged.
            if (!string.IsNullOrEmpty(_TextDesc))
            {
                tbDesc.Text = _TextDesc;
            }
            if (!string.IsNullOrEmpty(_BtnText))
            {
                tbOK.Text = _BtnText;
            }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // GetWindow on a window returns that same window, so this closes the tip itself.
                Window.GetWindow(this)?.Close();
            }
        }

        private void bdOk_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Window.GetWindow(this)?.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Focusing on load lets Enter reach OnPreviewKeyDown without the user clicking the
            // window first.
            this.Focusable = true; //主窗体可以获得焦点
            this.Focus();
        }
    }
}
