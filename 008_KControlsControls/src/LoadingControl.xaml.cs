/*
 * Exposes a loading indicator's width, height, stroke thickness, two colors, a text, a seconds
 * count and a visibility as dependency properties with defaults. The code-behind holds no logic
 * beyond InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace K.Controls.Controls
{
    /// <summary>
    /// LoadingControl.xaml 的交互逻辑
    /// </summary>
    public partial class LoadingControl : UserControl
    {
        public LoadingControl()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Width, height and stroke thickness default to 300, 300 and 24 and have no validation
        /// callback.
        /// </summary>
        public static readonly DependencyProperty WidthControlProperty =
            DependencyProperty.Register("WidthControl", typeof(double), typeof(LoadingControl), new PropertyMetadata(300d));

        public double WidthControl
        {
            get { return (double)GetValue(WidthControlProperty); }
            set { SetValue(WidthControlProperty, value); }
        }
        public static readonly DependencyProperty HeightControlProperty =
           DependencyProperty.Register("HeightControl", typeof(double), typeof(LoadingControl), new PropertyMetadata(300d));

        public double HeightControl
        {
            get { return (double)GetValue(HeightControlProperty); }
            set { SetValue(HeightControlProperty, value); }
        }
        public static readonly DependencyProperty StrokeThicknessControlProperty =
         DependencyProperty.Register("StrokeThicknessControl", typeof(double), typeof(LoadingControl), new PropertyMetadata(24d));

        public double StrokeThicknessControl
        {
            get { return (double)GetValue(StrokeThicknessControlProperty); }
            set { SetValue(StrokeThicknessControlProperty, value); }
        }

        /// <summary>
        /// The default color is read from application resources once, during type initialization.
        /// Application.Current must exist, and the resource's string form must be a color
        /// ColorConverter accepts; otherwise first use of the type fails with
        /// TypeInitializationException. All instances share this default, and it does not follow
        /// later resource changes.
        /// </summary>
        public static readonly DependencyProperty LoadingBrushProperty =
           DependencyProperty.Register("LoadingBrush", typeof(Color), typeof(LoadingControl), new PropertyMetadata((Color)(ColorConverter.ConvertFromString(Application.Current.Resources["RechargeLoadingFontBrush"].ToString()))));

        public Color LoadingBrush
        {
            get { return (Color)GetValue(LoadingBrushProperty); }
            set { SetValue(LoadingBrushProperty, value); }
        }

        /// <summary>
        /// Uses the same resource-based default as LoadingBrush, read from a second key.
        /// </summary>
        public static readonly DependencyProperty LoadingOpBrushProperty =
           DependencyProperty.Register("LoadingOpBrush", typeof(Color), typeof(LoadingControl), new PropertyMetadata((Color)(ColorConverter.ConvertFromString(Application.Current.Resources["RechargeLoadingOpBrush"].ToString()))));

        public Color LoadingOpBrush
        {
            get { return (Color)GetValue(LoadingOpBrushProperty); }
            set { SetValue(LoadingOpBrushProperty, value); }
        }


        /// <summary>
        /// No default is given, so LoadStr is null until set.
        /// </summary>
        public static readonly DependencyProperty LoadStrProperty =
          DependencyProperty.Register("LoadStr", typeof(string), typeof(LoadingControl), new PropertyMetadata());

        public string LoadStr
        {
            get { return (string)GetValue(LoadStrProperty); }
            set { SetValue(LoadStrProperty, value); }
        }
        /// <summary>
        /// Plain int defaulting to 5, with no coercion or validation, so negative values are
        /// accepted.
        /// </summary>
        public static readonly DependencyProperty LoadSecondsProperty =
          DependencyProperty.Register("LoadSeconds", typeof(int), typeof(LoadingControl), new PropertyMetadata(5));

        public int LoadSeconds
        {
            get { return (int)GetValue(LoadSecondsProperty); }
            set { SetValue(LoadSecondsProperty, value); }
        }
        /// <summary>
        /// Defaults to Visible, so the seconds display shows unless a caller collapses it.
        /// </summary>
        public static readonly DependencyProperty SecondVisibleProperty =
         DependencyProperty.Register("SecondVisible", typeof(Visibility), typeof(LoadingControl), new PropertyMetadata(Visibility.Visible));

        public Visibility SecondVisible
        {
            get { return (Visibility)GetValue(SecondVisibleProperty); }
            set { SetValue(SecondVisibleProperty, value); }
        }
    }
}
