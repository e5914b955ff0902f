/*
 * Extends Button with dependency properties for a hotkey flag, a text, an image and the image's
 * width and height. The class adds no behaviour of its own and only stores these values.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
namespace K.Controls.Controls
{
    /// <summary>
    /// TopImgButton.xaml 
    /// </summary>
    public partial class TopImgButton : Button
    {
        public TopImgButton()
        {
            InitializeComponent();
        }

        #region 依赖属性
        /// <summary>
        /// Defaults to false, so the flag is off unless it is set.
        /// </summary>
        public static readonly DependencyProperty HotKeyShowProperty = DependencyProperty.Register("HotKeyShow", typeof(bool), typeof(TopImgButton), new PropertyMetadata(false));
        public bool HotKeyShow
        {
            get => (bool)GetValue(HotKeyShowProperty);

            set => SetValue(HotKeyShowProperty, value);

        }

        /// <summary>
        /// Registered without a default, so TextStr reads null until it is assigned.
        /// </summary>
        public static readonly DependencyProperty TextStrProperty = DependencyProperty.Register("TextStr", typeof(string), typeof(TopImgButton), new PropertyMetadata());
        /// <summary>
        /// 文字1
        /// </summary>
        public string TextStr
        {
            get => (string)GetValue(TextStrProperty);
            set => SetValue(TextStrProperty, value);
        }

        /// <summary>
        /// Also registered without a default, so BtnImg is null until an image is assigned.
        /// </summary>
        public static readonly DependencyProperty BtnImgProperty = DependencyProperty.Register("BtnImg", typeof(ImageSource), typeof(TopImgButton), new PropertyMetadata());
        /// <summary>
        /// 图片
        /// </summary>
        public ImageSource BtnImg
        {
            get => (ImageSource)GetValue(BtnImgProperty);
            set => SetValue(BtnImgProperty, value);
        }

        /// <summary>
        /// Width and height each default to 90 and are registered as int, so assigning a double
        /// through SetValue throws instead of storing a fractional size.
        /// </summary>
        public static readonly DependencyProperty BtnImgWidthProperty = DependencyProperty.Register("BtnImgWidth", typeof(int), typeof(TopImgButton), new PropertyMetadata(90));
        /// <summary>
        /// 图片宽度
        /// </summary>
        public int BtnImgWidth
        {
            get => (int)GetValue(BtnImgWidthProperty);
            set => SetValue(BtnImgWidthProperty, value);
        }
        public static readonly DependencyProperty BtnImgHeightProperty = DependencyProperty.Register("BtnImgHeight", typeof(int), typeof(TopImgButton), new PropertyMetadata(90));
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
