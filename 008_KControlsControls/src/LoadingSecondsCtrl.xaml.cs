/*
 * Countdown control that restarts whenever it becomes visible and raises the bubbling
 * SecondsCompelete event when it reaches zero. Loaded records the starting LoadSeconds and then
 * subscribes to visibility changes. Becoming visible resets the count and restarts a one-second
 * timer, and becoming hidden stops the timer. Each tick is moved onto the UI dispatcher to
 * decrement LoadSeconds, and Unloaded resets the count and disposes the timer.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Timers;

namespace K.Controls.Controls
{
    public partial class LoadingSecondsCtrl : UserControl
    {
        public static readonly RoutedEvent SecondsCompeleteEvent = EventManager.RegisterRoutedEvent("SecondsCompelete", RoutingStrategy.Bubble, typeof(EventHandler), typeof(LoadingSecondsCtrl));
        /// <summary>
        /// Raises Elapsed on a thread-pool thread, not the UI thread; the visibility handler may
        /// replace it with a new instance.
        /// </summary>
        private System.Timers.Timer _timer;

        public event EventHandler SecondsCompelete
        {
            add { AddHandler(SecondsCompeleteEvent, value); }
            remove { RemoveHandler(SecondsCompeleteEvent, value); }
        }
        public string LoadStr
        {
            get { return (string)GetValue(LoadStrProperty); }
            set { SetValue(LoadStrProperty, value); }
        }
        public static readonly DependencyProperty LoadStrProperty =
           DependencyProperty.Register("LoadStr", typeof(string), typeof(LoadingSecondsCtrl), new PropertyMetadata());
        public int LoadSeconds
        {
            get { return (int)GetValue(LoadSecondsProperty); }
            set { SetValue(LoadSecondsProperty, value); }
        }
        public static readonly DependencyProperty LoadSecondsProperty =
          DependencyProperty.Register("LoadSeconds", typeof(int), typeof(LoadingSecondsCtrl), new PropertyMetadata(5));
        public Visibility SecondVisible
        {
            get { return (Visibility)GetValue(SecondVisibleProperty); }
            set { SetValue(SecondVisibleProperty, value); }
        }
        public static readonly DependencyProperty SecondVisibleProperty =
          DependencyProperty.Register("SecondVisible", typeof(Visibility), typeof(LoadingSecondsCtrl), new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Starting value, restored after each completed run and whenever visibility changes or the
        /// control unloads.
        /// </summary>
        private int DefaultSeconds;
        public LoadingSecondsCtrl()
        {
            InitializeComponent();
            this.Loaded += LoadingControl_Loaded;
            this.Unloaded += LoadingControl_Unloaded;
            _timer = new System.Timers.Timer();
            _timer.Interval = 1000.00;
            _timer.Elapsed += new ElapsedEventHandler(Timer_Elapsed);
        }

        private void LoadingControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (_timer == null) return;
            LoadSeconds = DefaultSeconds;
            if (!this.IsVisible)
            {
                _timer.Stop();
                return;
            }
            // A timer that is not running, including one disposed by Unloaded, is replaced by a
            // new one with the same interval and handler.
            if (!_timer.Enabled)
            {
                _timer = new System.Timers.Timer();
                _timer.Interval = 1000.00;
                _timer.Elapsed += new ElapsedEventHandler(Timer_Elapsed);
            } 
            // Stop before Start restarts a running timer, so the first tick comes a full second
            // after the control appears.
            _timer.Stop();
            _timer.Start();
        }
        private void LoadingControl_Unloaded(object sender, RoutedEventArgs e)
        {
            this.LoadSeconds = DefaultSeconds;
            _timer.Stop();
            _timer.Enabled = false;
            _timer.Dispose();
        }

        private void LoadingControl_Loaded(object sender, RoutedEventArgs e)
        {
            DefaultSeconds = this.LoadSeconds;
            this.IsVisibleChanged += LoadingControl_IsVisibleChanged;
        }

        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Invoke blocks the timer thread until the UI thread has run the update, because
            // dependency properties may only be touched on the thread that owns them.
            Application.Current.Dispatcher.Invoke(
                new Action(() =>
                {
                    LoadSeconds--;
                    // With the default of 5, the fifth tick brings the count to 0, stops the timer
                    // and raises the event.
                    if (LoadSeconds <= 0)
                    {
                        _timer.Stop();
                        this.RaiseEvent(new RoutedEventArgs(SecondsCompeleteEvent, this));
                        // Handlers run before this reset, so they see LoadSeconds at 0 or below.
                        this.LoadSeconds = DefaultSeconds;
                    }
                }
             ));
        }
    
    }
}
