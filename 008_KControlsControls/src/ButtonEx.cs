/*
 * A Button that carries dependency properties for styles and bindings: corner radius, canvas size,
 * key flags and text, wait state, caption text and four brushes for the enabled and disabled
 * looks. All are registered on ButtonEx in the static constructor, which also points
 * DefaultStyleKey at ButtonEx so a style keyed by this type is looked up instead of Button's. No
 * property has a change callback, so any reaction to these values has to come from styles,
 * triggers or other code. Several names match ButtonCommon's, but each type registers its own
 * properties, so values and style setters do not carry across.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace K.Controls.Controls
{
    public class ButtonEx : Button
    {
        public static readonly DependencyProperty CornerRadiusProperty;

        public static readonly DependencyProperty CanvasWidthProperty;

        public static readonly DependencyProperty CanvasHeightProperty;

        public static DependencyProperty IsOpenKeyProperty;

        public static DependencyProperty IsOpenKeyNewLineProperty;

        public static DependencyProperty KeyTxtProperty;

        public static DependencyProperty IsWaitProperty;

        public static DependencyProperty TextProperty;

        public static DependencyProperty EnabledBackgroundProperty;
        public static DependencyProperty EnabledForegroundProperty;
        public static DependencyProperty NoEnabledBackgroundProperty;
        public static DependencyProperty NoEnabledForegroundProperty;

        /// <summary>
        /// Needs no body: every default comes from the registered metadata.
        /// </summary>
        public ButtonEx()
        {
        }

        static ButtonEx()
        {
            // Corner radius starts at 0 on all corners, CanvasWidth and CanvasHeight at 0, the
            // flags at false and the strings at empty.
            CornerRadiusProperty = DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(ButtonEx), new PropertyMetadata(new CornerRadius(0.0)));

            CanvasWidthProperty = DependencyProperty.Register("CanvasWidth", typeof(int), typeof(ButtonEx), new PropertyMetadata(0));

            CanvasHeightProperty = DependencyProperty.Register("CanvasHeight", typeof(int), typeof(ButtonEx), new PropertyMetadata(0));

            IsOpenKeyProperty = DependencyProperty.Register("IsOpenKey", typeof(bool), typeof(ButtonEx), new PropertyMetadata(false));

            IsOpenKeyNewLineProperty = DependencyProperty.Register("IsOpenKeyNewLine", typeof(bool), typeof(ButtonEx), new PropertyMetadata(false));

            KeyTxtProperty = DependencyProperty.Register("KeyTxt", typeof(string), typeof(ButtonEx), new PropertyMetadata(""));

            IsWaitProperty = DependencyProperty.Register("IsWait", typeof(bool), typeof(ButtonEx), new PropertyMetadata(false));

            // Text is its own property, separate from the inherited Content, so setting Text
            // leaves Content as it was.
            TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(ButtonEx), new PropertyMetadata(""));

            // Registered without metadata, so all four brushes default to null, and a null brush
            // paints nothing where it is bound.
            EnabledBackgroundProperty = DependencyProperty.Register("EnabledBackground", typeof(Brush), typeof(ButtonEx));
            EnabledForegroundProperty = DependencyProperty.Register("EnabledForeground", typeof(Brush), typeof(ButtonEx));
            NoEnabledBackgroundProperty = DependencyProperty.Register("NoEnabledBackground", typeof(Brush), typeof(ButtonEx));
            NoEnabledForegroundProperty = DependencyProperty.Register("NoEnabledForeground", typeof(Brush), typeof(ButtonEx));

            // Makes WPF look up the default style by typeof(ButtonEx) in the theme resources
            // instead of using Button's style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ButtonEx), new FrameworkPropertyMetadata(typeof(ButtonEx)));
        }

        public CornerRadius CornerRadius
        {
            get
            {
                return (CornerRadius)this.GetValue(ButtonEx.CornerRadiusProperty);
            }

            set
            {
                this.SetValue(ButtonEx.CornerRadiusProperty, value);
            }
        }

        public int CanvasWidth
        {
            get
            {
                return (int)this.GetValue(CanvasWidthProperty);
            }

            set
            {
                this.SetValue(CanvasWidthProperty, value);
            }
        }

        public int CanvasHeight
        {
            get
            {
                return (int)this.GetValue(CanvasHeightProperty);
            }

            set
            {
                this.SetValue(CanvasHeightProperty, value);
            }
        }

        public bool IsOpenKey
        {
            get => (bool)this.GetValue(IsOpenKeyProperty);

            set => this.SetValue(IsOpenKeyProperty, value);
        }

        public bool IsOpenKeyNewLine
        {
            get => (bool)this.GetValue(IsOpenKeyNewLineProperty);

            set => this.SetValue(IsOpenKeyNewLineProperty, value);
        }

        public string KeyTxt
        {
            get => (string)this.GetValue(KeyTxtProperty);

            set => this.SetValue(KeyTxtProperty, value);
        }

        public bool IsWait
        {
            get => (bool)this.GetValue(IsWaitProperty);

            set => this.SetValue(IsWaitProperty, value);
        }

        public string Text
        {
            get => (string)this.GetValue(TextProperty);

            set => this.SetValue(TextProperty, value);
        }

        /// <summary>
        /// The class only stores these brushes; which pair applies is not chosen here, since
        /// nothing in the class reads IsEnabled.
        /// </summary>
        public Brush EnabledBackground
        {
            get => (Brush)this.GetValue(EnabledBackgroundProperty);

            set => this.SetValue(EnabledBackgroundProperty, value);
        }

        public Brush EnabledForeground
        {
            get => (Brush)this.GetValue(EnabledForegroundProperty);

            set => this.SetValue(EnabledForegroundProperty, value);
        }

        public Brush NoEnabledBackground
        {
            get => (Brush)this.GetValue(NoEnabledBackgroundProperty);

            set => this.SetValue(NoEnabledBackgroundProperty, value);
        }

        public Brush NoEnabledForeground
        {
            get => (Brush)this.GetValue(NoEnabledForegroundProperty);

            set => this.SetValue(NoEnabledForegroundProperty, value);
        }
    }
}
