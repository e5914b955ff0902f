/*
 * Extends Button with dependency properties for its appearance: a hotkey flag, a font size, three
 * texts, a corner radius, a width, an image margin, two image values and an image size. It adds no
 * behaviour or change callbacks, so each property is a plain store whose effect depends on
 * whatever binds to it. Defaults come from each registration's PropertyMetadata, and properties
 * registered with empty metadata fall back to the default of their type.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
namespace K.Controls.Controls
{
    /// <summary>
    /// VipButton.xaml 
    /// </summary>
    public partial class VipButton : Button
    {
        public VipButton()
        {
            InitializeComponent();
        }

        #region 依赖属性
        public static readonly DependencyProperty HotKeyShowProperty = DependencyProperty.Register("HotKeyShow", typeof(bool), typeof(VipButton), new PropertyMetadata(false));
        public bool HotKeyShow
        {
            get => (bool)GetValue(HotKeyShowProperty);

            set => SetValue(HotKeyShowProperty, value);

        }
        /// <summary>
        /// The default is written as 12.0 because the registered type is double; an int literal
        /// would fail the metadata type check when the property is registered.
        /// </summary>
        public static readonly DependencyProperty VipFontSizeProperty = DependencyProperty.Register("VipFontSize", typeof(double), typeof(VipButton), new PropertyMetadata(12.0));
        /// <summary>
        /// 字体大小
        /// </summary>
        public double VipFontSize
        {
            get => (double)GetValue(VipFontSizeProperty);
            set => SetValue(VipFontSizeProperty, value);
        }
        /// <summary>
        /// VipText1, VipText2 and VipText3 have no default and read null until they are set.
        /// </summary>
        public static readonly DependencyProperty VipText1Property = DependencyProperty.Register("VipText1", typeof(string), typeof(VipButton), new PropertyMetadata());
        /// <summary>
        /// 解锁文字1
        /// </summary>
        public string VipText1
        {
            get => (string)GetValue(VipText1Property);
            set => SetValue(VipText1Property, value);

        }

        public static readonly DependencyProperty VipText2Property = DependencyProperty.Register("VipText2", typeof(string), typeof(VipButton), new PropertyMetadata());
        /// <summary>
        /// 解锁文字2
        /// </summary>
        public string VipText2
        {
            get => (string)GetValue(VipText2Property);
            set => SetValue(VipText2Property, value);

        }
        public static readonly DependencyProperty VipText3Property = DependencyProperty.Register("VipText3", typeof(string), typeof(VipButton), new PropertyMetadata());
        /// <summary>
        /// 解锁文字3
        /// </summary>
        public string VipText3
        {
            get => (string)GetValue(VipText3Property);
            set => SetValue(VipText3Property, value);

        }

        /// <summary>
        /// With empty metadata, the corner radius defaults to a CornerRadius with all four corners
        /// at zero.
        /// </summary>
        public static readonly DependencyProperty BtnRadiusProperty = DependencyProperty.Register("BtnRadius", typeof(CornerRadius), typeof(VipButton), new PropertyMetadata());
        /// <summary>
        /// 按钮圆角
        /// </summary>
        public CornerRadius BtnRadius
        {
            get => (CornerRadius)GetValue(BtnRadiusProperty);
            set => SetValue(BtnRadiusProperty, value);
        }

        /// <summary>
        /// Defaults to 200.0, again a double literal to match the registered type.
        /// </summary>
        public static readonly DependencyProperty VipWidthProperty = DependencyProperty.Register("VipWidth", typeof(double), typeof(VipButton), new PropertyMetadata(200.0));
        /// <summary>
        /// 按钮宽度
        /// </summary>
        public double VipWidth
        {
            get => (double)GetValue(VipWidthProperty);
            set => SetValue(VipWidthProperty, value);
        }

        /// <summary>
        /// The explicit all-zero Thickness equals the struct's default value, so this default
        /// behaves the same as empty metadata.
        /// </summary>
        public static readonly DependencyProperty VipImageMarginProperty = DependencyProperty.Register("VipImageMargin", typeof(Thickness), typeof(VipButton), new PropertyMetadata(new Thickness(0, 0, 0, 0)));

        public Thickness VipImageMargin
        {
            get => (Thickness)GetValue(VipImageMarginProperty);
            set => SetValue(VipImageMarginProperty, value);

        }

        /// <summary>
        /// BtnMImg holds a string, unlike BtnImg, which holds an ImageSource; nothing in this class
        /// converts between the two.
        /// </summary>
        public static readonly DependencyProperty BtnMImgProperty = DependencyProperty.Register("BtnMImg", typeof(string), typeof(VipButton), new PropertyMetadata());
        public string BtnMImg
        {
            get => (string)GetValue(BtnMImgProperty);
            set => SetValue(BtnMImgProperty, value);
        }

        public static readonly DependencyProperty BtnImgProperty = DependencyProperty.Register("BtnImg", typeof(ImageSource), typeof(VipButton), new PropertyMetadata());
        /// <summary>
        /// 图片
        /// </summary>
        public ImageSource BtnImg
        {
            get => (ImageSource)GetValue(BtnImgProperty);
            set => SetValue(BtnImgProperty, value);
        }

        /// <summary>
        /// Image width and height default to 24 here, against 90 in TopImgButton, and are
        /// registered as int, so assigning a double through SetValue throws.
        /// </summary>
        public static readonly DependencyProperty BtnImgWidthProperty = DependencyProperty.Register("BtnImgWidth", typeof(int), typeof(VipButton), new PropertyMetadata(24));
        /// <summary>
        /// 图片宽度
        /// </summary>
        public int BtnImgWidth
        {
            get => (int)GetValue(BtnImgWidthProperty);
            set => SetValue(BtnImgWidthProperty, value);
        }

        public static readonly DependencyProperty BtnImgHeightProperty = DependencyProperty.Register("BtnImgHeight", typeof(int), typeof(VipButton), new PropertyMetadata(24));
        /// <summary>
        /// 图片高度
        /// </summary>
        public int BtnImgHeight
        {
            get => (int)GetValue(BtnImgHeightProperty);
            set => SetValue(BtnImgHeightProperty, value);
        }

        #endregion 依赖属性
    }

}
