/*
 * Counts a whole number down by one each second while the button is visible, and raises the
 * bubbling TimerEnd routed event when it reaches zero or below. Visibility drives a
 * DispatcherTimer: becoming visible creates or restarts the timer, and becoming hidden stops and
 * discards it. Loaded and Unloaded attach and detach the visibility handler. The count lives in
 * the TimeStr dependency property and is never reset here, so a button that is hidden and shown
 * again resumes from its remaining value.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using K.Controls.Tools;
namespace K.Controls.Controls
{
    /// <summary>
    /// TimerButton.xaml 
    /// </summary>
    public partial class TimerButton : Button
    {
        /// <summary>
        /// Null whenever no countdown is running, because both the visibility handler and the tick
        /// handler set it back to null after stopping it; Loaded checks for that null before
        /// starting one.
        /// </summary>
        private DispatcherTimer ReturnTimer;

        public event EventHandler<FunctionEventArgs<bool>> TimerEnd
        {
            add => this.AddHandler(TimerEndEvent, value); 
            remove => this.RemoveHandler(TimerEndEvent, value);
        }
        /// <summary>
        /// Registered with bubble routing, so ancestors of the button can handle TimerEnd through
        /// AddHandler.
        /// </summary>
        public static readonly RoutedEvent TimerEndEvent =
             EventManager.RegisterRoutedEvent("TimerEnd", RoutingStrategy.Bubble, typeof(EventHandler<FunctionEventArgs<bool>>), typeof(TimerButton));

        public TimerButton()
        {
            InitializeComponent();
            this.IsVisibleChanged += TimerButton_IsVisibleChanged;
            this.Unloaded += TimerButton_Unloaded; ;
            this.Loaded += TimerButton_Loaded;
        }

        private void TimerButton_Loaded(object sender, RoutedEventArgs e)
        {
            // Removing before adding leaves exactly one subscription, whether Loaded follows the
            // constructor's own subscription or runs again after an Unloaded.
            this.IsVisibleChanged -= TimerButton_IsVisibleChanged;
            this.IsVisibleChanged += TimerButton_IsVisibleChanged;
            // A button that is already visible when loaded gets no IsVisibleChanged call, so the
            // handler is invoked directly to start the countdown; it reads only IsVisible, never
            // the empty args.
            if (this.IsVisible && ReturnTimer == null)
                TimerButton_IsVisibleChanged(this, default(DependencyPropertyChangedEventArgs));
        }

        private void TimerButton_Unloaded(object sender, RoutedEventArgs e)
        { this.IsVisibleChanged -= TimerButton_IsVisibleChanged; }
        private void TimerButton_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.IsVisible)
            {
                // An existing timer is stopped before it is reconfigured, so Start begins the
                // one-second interval from now.
                if (ReturnTimer == null)
                    ReturnTimer = new DispatcherTimer();
                else
                    ReturnTimer.Stop();
                //每秒走一次
                ReturnTimer.Interval = TimeSpan.FromSeconds(1);
                // Remove-then-add keeps a single Tick subscription when the same timer is reused.
                ReturnTimer.Tick -= DispatcherTimer_Click;
                ReturnTimer.Tick += DispatcherTimer_Click;
                ReturnTimer.Start();
            }
            else
            {
                if (ReturnTimer != null)
                {
                    ReturnTimer?.Stop();
                    ReturnTimer = null;
                }
            }
        }
        private void DispatcherTimer_Click(object sender, EventArgs e)
        {
            // With the default of 3, the ticks give 2, 1 and then 0, so TimerEnd fires on the
            // third tick, about three seconds after the button became visible.
            TimeStr -= 1;
            if (TimeStr <= 0)
            {
                // Stopping here raises the event once per countdown; a running timer would drop
                // the count to -1 and raise it again on the next second.
                if (ReturnTimer != null)
                {
                    ReturnTimer?.Stop();
                    ReturnTimer = null;
                }
                this.RaiseEvent(new FunctionEventArgs<bool>(TimerEndEvent, this)
                {
                    Info = true
                }); ;
            }
        }

        #region 依赖属性

        public static readonly DependencyProperty BtnRadiusProperty = DependencyProperty.Register("BtnRadius", typeof(CornerRadius), typeof(TimerButton), new PropertyMetadata());
        public CornerRadius BtnRadius
        {
            get { return (CornerRadius)this.GetValue(BtnRadiusProperty); }
            set { this.SetValue(BtnRadiusProperty, value); }
        }
        public static readonly DependencyProperty HotKeyShowProperty = DependencyProperty.Register("HotKeyShow", typeof(bool), typeof(TimerButton), new PropertyMetadata(false));
        public bool HotKeyShow
        {
            get { return (bool)GetValue(HotKeyShowProperty); }

            set { SetValue(HotKeyShowProperty, value); }

        }
        /// <summary>
        /// The default of 3 is the starting count; the tick handler writes the decremented value
        /// straight back, so any binding sees each new number.
        /// </summary>
        public static readonly DependencyProperty TimeStrProperty = DependencyProperty.Register("TimeStr", typeof(int), typeof(TimerButton), new PropertyMetadata(3));
        public int TimeStr
        {
            get { return (int)GetValue(TimeStrProperty); }

            set { SetValue(TimeStrProperty, value); }

        }
        public static readonly DependencyProperty TimerShowProperty = DependencyProperty.Register("TimerShow", typeof(bool), typeof(TimerButton), new PropertyMetadata(true));
        public bool TimerShow
        {
            get { return (bool)GetValue(TimerShowProperty); }
            set { SetValue(TimerShowProperty, value); }
        }

        public static readonly DependencyProperty TextStrProperty = DependencyProperty.Register("TextStr", typeof(string), typeof(TimerButton), new PropertyMetadata());
        /// <summary>
        /// 文字
        /// </summary>
        public string TextStr
        {
            get { return (string)GetValue(TextStrProperty); }

            set { SetValue(TextStrProperty, value); }

        }

        public static readonly DependencyProperty HotkeyStrProperty = DependencyProperty.Register("HotkeyStr", typeof(string), typeof(TimerButton), new PropertyMetadata());
        /// <summary>
        /// 文字
        /// </summary>
        public string HotkeyStr
        {
            get { return (string)GetValue(HotkeyStrProperty); }

            set { SetValue(HotkeyStrProperty, value); }

        } 
        #endregion
    }
}
