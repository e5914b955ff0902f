/*
 * Declares a Button whose visuals come from its paired XAML markup, while this code-behind only
 * registers eight dependency properties on AnimationButton and wraps them in plain CLR properties,
 * so bindings, styles and triggers in the markup can read them. No property has a change callback,
 * so nothing here reacts when StartAnimation, ShowWait or any other value changes; any response
 * has to come from the markup.
 */
namespace K.Controls.Controls
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for AnimationButton.xaml
    /// </summary>
    public partial class AnimationButton : Button
    {
        public AnimationButton()
        {
            // Loads the content defined in AnimationButton.xaml; without this call the button has
            // none of the markup's content.
            this.InitializeComponent();
        }

        /// <summary>
        /// Each wrapper only calls GetValue or SetValue; XAML bindings and style setters write the
        /// dependency property directly and skip these wrappers, so logic added to a setter would
        /// not run for them.
        /// </summary>
        public CornerRadius BtnRadius
        {
            get { return (CornerRadius)this.GetValue(BtnRadiusProperty); }

            set { this.SetValue(BtnRadiusProperty, value); }
        }

        public bool HotKeyShow
        {
            get { return (bool)this.GetValue(HotKeyShowProperty); }

            set { this.SetValue(HotKeyShowProperty, value); }
        }

        /// <summary>
        /// Holds an int, not a string, and starts at 3 from its registered default.
        /// </summary>
        public int TimeStr
        {
            get { return (int)this.GetValue(TimeStrProperty); }

            set { this.SetValue(TimeStrProperty, value); }
        }

        public string TextStr
        {
            get { return (string)this.GetValue(TextStrProperty); }

            set { this.SetValue(TextStrProperty, value); }
        }

        public string HotkeyStr
        {
            get { return (string)this.GetValue(HotkeyStrProperty); }

            set { this.SetValue(HotkeyStrProperty, value); }
        }

        public bool StartAnimation
        {
            get { return (bool)this.GetValue(StartAnimationProperty); }

            set { this.SetValue(StartAnimationProperty, value); }
        }

        public bool ShowWait
        {
            get { return (bool)this.GetValue(ShowWaitProperty); }

            set { this.SetValue(ShowWaitProperty, value); }
        }

        public Thickness MarginTxt
        {
            get { return (Thickness)this.GetValue(MarginTxtProperty); }

            set { this.SetValue(MarginTxtProperty, value); }
        }

        /// <summary>
        /// An empty PropertyMetadata gives the default CornerRadius, with all four corners at zero.
        /// </summary>
        public static readonly DependencyProperty BtnRadiusProperty = DependencyProperty.Register("BtnRadius", typeof(CornerRadius), typeof(AnimationButton), new PropertyMetadata());

        public static readonly DependencyProperty HotKeyShowProperty = DependencyProperty.Register("HotKeyShow", typeof(bool), typeof(AnimationButton), new PropertyMetadata(false));

        public static readonly DependencyProperty TimeStrProperty = DependencyProperty.Register("TimeStr", typeof(int), typeof(AnimationButton), new PropertyMetadata(3));

        /// <summary>
        /// No default is given, so TextStr and HotkeyStr read as null until they are set.
        /// </summary>
        public static readonly DependencyProperty TextStrProperty = DependencyProperty.Register("TextStr", typeof(string), typeof(AnimationButton), new PropertyMetadata());

        public static readonly DependencyProperty HotkeyStrProperty = DependencyProperty.Register("HotkeyStr", typeof(string), typeof(AnimationButton), new PropertyMetadata());

        public static readonly DependencyProperty StartAnimationProperty = DependencyProperty.Register("StartAnimation", typeof(bool), typeof(AnimationButton), new PropertyMetadata(false));

        public static readonly DependencyProperty ShowWaitProperty = DependencyProperty.Register("ShowWait", typeof(bool), typeof(AnimationButton), new PropertyMetadata(false));

        /// <summary>
        /// Defaults to a 10-unit left margin with the other three sides at zero.
        /// </summary>
        public static readonly DependencyProperty MarginTxtProperty = DependencyProperty.Register("MarginTxt", typeof(Thickness), typeof(AnimationButton), new PropertyMetadata(new Thickness(10, 0, 0, 0)));
    }
}
