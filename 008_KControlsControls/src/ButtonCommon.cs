/*
 * A Button that declares dependency properties for styles and bindings to set (corner radius,
 * canvas size, key flag and text, caption text, wait and gray-background flags) and registers all
 * of them in the static constructor. DefaultStyleKey is pointed at ButtonCommon, so WPF looks up a
 * style keyed by this type instead of the plain Button style. The only behaviour is on Text: its
 * change callback forwards the new value to whatever delegate TextChangeEvent holds.
 */
using System.Windows;

using System.Windows.Controls;

namespace K.Controls.Controls
{
    public class ButtonCommon : Button
    {
        public static readonly DependencyProperty CornerRadiusProperty;

        /// <summary>
        /// width
        /// </summary>
        public static readonly DependencyProperty CanvasWidthProperty;

        /// <summary>
        /// height
        /// </summary>
        public static readonly DependencyProperty CanvasHeightProperty;

        /// <summary>
        /// isopenkey
        /// </summary>
        public static DependencyProperty IsOpenKeyProperty;

        public static DependencyProperty KeyTxtProperty;

        /// <summary>
        /// Runs once per type before first use; each property name can be registered only once per
        /// owner type, and a second Register call with the same name would throw.
        /// </summary>
        static ButtonCommon()
        {
            CornerRadiusProperty = DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(ButtonCommon), new PropertyMetadata(new CornerRadius(0.0)));

            CanvasWidthProperty = DependencyProperty.Register("CanvasWidth", typeof(int), typeof(ButtonCommon), new PropertyMetadata(0));

            CanvasHeightProperty = DependencyProperty.Register("CanvasHeight", typeof(int), typeof(ButtonCommon), new PropertyMetadata(0));

            IsOpenKeyProperty = DependencyProperty.Register("IsOpenKey", typeof(bool), typeof(ButtonCommon), new PropertyMetadata(false));

            KeyTxtProperty = DependencyProperty.Register("KeyTxt", typeof(string), typeof(ButtonCommon), new PropertyMetadata(""));

            // Without this override the control would keep Button's default style; with it, the
            // theme resources are searched for a style keyed by typeof(ButtonCommon).
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ButtonCommon), new FrameworkPropertyMetadata(typeof(ButtonCommon)));

            // Text defaults to an empty string and carries the change callback below; it is
            // separate from the inherited Content, so setting Text leaves Content untouched.
            TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(ButtonCommon), new PropertyMetadata("", ValueChangeCallback));

            IsWaitProperty = DependencyProperty.Register("IsWait", typeof(bool), typeof(ButtonCommon), new PropertyMetadata(false));

            IsBtnBackgroundGrayProperty = DependencyProperty.Register("IsBtnBackgroundGray", typeof(bool), typeof(ButtonCommon), new PropertyMetadata(false));
        }

        /// <summary>
        /// A plain delegate property, not an event: assigning it replaces any earlier handler, and
        /// while it is null Text changes go unreported.
        /// </summary>
        public System.EventHandler TextChangeEvent { get; set; }

        public CornerRadius CornerRadius
        {
            get
            {
                return (CornerRadius)this.GetValue(ButtonCommon.CornerRadiusProperty);
            }

            set
            {
                this.SetValue(ButtonCommon.CornerRadiusProperty, value);
            }
        }

        /// <summary>
        /// Stored as an int and starts at 0, as does CanvasHeight.
        /// </summary>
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

        public string KeyTxt
        {
            get => (string)this.GetValue(KeyTxtProperty);

            set => this.SetValue(KeyTxtProperty, value);
        }

        public static DependencyProperty TextProperty;
        public string Text
        {
            get => (string)this.GetValue(TextProperty);

            set => this.SetValue(TextProperty, value);
        }


        public static DependencyProperty IsWaitProperty;
        public bool IsWait
        {
            get => (bool)this.GetValue(IsWaitProperty);

            set => this.SetValue(IsWaitProperty, value);
        }

        public static DependencyProperty IsBtnBackgroundGrayProperty;
        public bool IsBtnBackgroundGray
        {
            get => (bool)this.GetValue(IsBtnBackgroundGrayProperty);

            set => this.SetValue(IsBtnBackgroundGrayProperty, value);
        }

        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void ValueChangeCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var target = (ButtonCommon)d;

            // The new string is passed as the sender and the EventArgs are null, so handlers must
            // cast sender to string rather than to the button. The callback fires only when Text
            // actually changes, so setting "OK" twice reports once.
            target.TextChangeEvent?.Invoke(e.NewValue, null);
        }
    }
}
