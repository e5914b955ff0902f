/*
 * Defines the bindable settings of a button user control: its text, image and image size, corner
 * radius, a badge with its text, a tag margin, and flags for right-side text and a hot key. Each
 * setting is a dependency property registered once as a static field with a default value. Each
 * CLR property only forwards to GetValue and SetValue, so styles, bindings and code all read and
 * write the same stored value.
 */
using System.Windows;
using System.Windows.Media;

namespace K.Controls.Controls
{
    /// <summary>
    /// ButtonUserControl.xaml 的交互逻辑
    /// </summary>
    public partial class ButtonUserControl
    {
        public ButtonUserControl()
        {
            // Builds the control's content from its XAML markup, so it has to run before any named
            // element from that markup is used.
            InitializeComponent();
        } 

        #region 依赖属性

        /// <summary>
        /// Registered with PropertyMetadata(false), so this flag and the other bool flags here stay
        /// off until they are set.
        /// </summary>
        public static readonly DependencyProperty TxtRightShowProperty =
        DependencyProperty.Register("TxtRightShow", typeof(bool), typeof(ButtonUserControl), new PropertyMetadata(false));

        /// <summary>
        /// 圆角
        /// </summary>
        public static readonly DependencyProperty BtnRadiusProperty =
        DependencyProperty.Register("BtnRadius", typeof(CornerRadius), typeof(ButtonUserControl), new PropertyMetadata());

        /// <summary>
        /// 圆标
        /// </summary>
        public static readonly DependencyProperty IsBadgeShowProperty =
        DependencyProperty.Register("IsBadgeShow", typeof(bool), typeof(ButtonUserControl), new PropertyMetadata(false));

        /// <summary>
        /// Typed as string with a default of "0", so the badge can show any text; nothing in this
        /// class links its value to IsBadgeShow.
        /// </summary>
        public static readonly DependencyProperty BadgeNumberProperty =
        DependencyProperty.Register("BadgeNumber", typeof(string), typeof(ButtonUserControl), new PropertyMetadata("0"));

        public static readonly DependencyProperty HotKeyShowProperty =
        DependencyProperty.Register("HotKeyShow", typeof(bool), typeof(ButtonUserControl), new PropertyMetadata(false));

       
        public static readonly DependencyProperty TextStrProperty =
        DependencyProperty.Register("TextStr", typeof(string), typeof(ButtonUserControl), new PropertyMetadata());

        public static readonly DependencyProperty BtnImgProperty =
        DependencyProperty.Register("BtnImg", typeof(ImageSource), typeof(ButtonUserControl), new PropertyMetadata());

        /// <summary>
        /// Width and height both default to 25; because they are int, a fractional value written in
        /// XAML will not convert.
        /// </summary>
        public static readonly DependencyProperty BtnImgWidthProperty =
        DependencyProperty.Register("BtnImgWidth", typeof(int), typeof(ButtonUserControl), new PropertyMetadata(25));

        public static readonly DependencyProperty BtnImgHeightProperty =
        DependencyProperty.Register("BtnImgHeight", typeof(int), typeof(ButtonUserControl), new PropertyMetadata(25));

        //按钮上面小Tag的边距
        public static readonly DependencyProperty TagMarginProperty =
        DependencyProperty.Register("TagMargin", typeof(Thickness), typeof(ButtonUserControl), new PropertyMetadata());

        /// <summary>
        /// The wrappers hold no extra logic because XAML and bindings call SetValue directly and
        /// skip these setters, so code placed here would not always run.
        /// </summary>
        public bool TxtRightShow
        {
            get { return (bool)GetValue(TxtRightShowProperty); }
            set { SetValue(TxtRightShowProperty, value); }
        }

        public CornerRadius BtnRadius
        {
            get { return (CornerRadius)GetValue(BtnRadiusProperty); }
            set { SetValue(BtnRadiusProperty, value); }
        }

        public bool IsBadgeShow
        {
            get { return (bool)GetValue(IsBadgeShowProperty); }
            set { SetValue(IsBadgeShowProperty, value); }
        }

        public string BadgeNumber
        {
            get { return (string)GetValue(BadgeNumberProperty); }
            set { SetValue(BadgeNumberProperty, value); }
        }

        public bool HotKeyShow
        {
            get { return (bool)GetValue(HotKeyShowProperty); }
            set { SetValue(HotKeyShowProperty, value); }
        }

        public string TextStr
        {
            get { return (string)GetValue(TextStrProperty); }
            set { SetValue(TextStrProperty, value); }
        }

        public ImageSource BtnImg
        {
            get { return (ImageSource)GetValue(BtnImgProperty); }
            set { SetValue(BtnImgProperty, value); }
        }

        public int BtnImgWidth
        {
            get { return (int)GetValue(BtnImgWidthProperty); }
            set { SetValue(BtnImgWidthProperty, value); }
        }

        public int BtnImgHeight
        {
            get { return (int)GetValue(BtnImgHeightProperty); }
            set { SetValue(BtnImgHeightProperty, value); }
        }

        public Thickness TagMargin
        {
            get { return (Thickness)GetValue(TagMarginProperty); }
            set { SetValue(TagMarginProperty, value); }
        }
        #endregion
    }
}
