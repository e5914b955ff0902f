using K.Controls.Tools;
using Microsoft.Expression.Interactivity.Layout;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interactivity;
using System.Windows.Media.Animation;


namespace K.Controls.Controls
{
    public partial class TakeoutBall : UserControl
    {
        public TakeoutBall()
        {
            InitializeComponent();
            Loaded += TakeoutBall_Loaded;
        }

        /// <summary>
        /// Runs on every Loaded, so the ball returns to BallY whenever it is re-added to the tree;
        /// changing BallY alone does not move it.
        /// </summary>
        void TakeoutBall_Loaded(object sender, RoutedEventArgs e)
        {
            // Takes the first declared behavior, which the XAML makes the drag behavior; any other
            // first entry leaves dragBehavior null.
            var dragBehavior = Interaction.GetBehaviors(this).FirstOrDefault() as MouseDragElementBehavior;
            dragBehavior.Y = BallY;
        }

        #region 路由事件
        /// <summary>
        /// Info carries the clicked button's Tag, "Processed" or "Pickup" as set in the XAML, so
        /// handlers must match those strings.
        /// </summary>
        public event EventHandler<FunctionEventArgs<String>> ClickStatused
        {
            add { this.AddHandler(ClickStatusedEvent, value); }
            remove { this.RemoveHandler(ClickStatusedEvent, value); }
        }
        public static readonly RoutedEvent ClickStatusedEvent = EventManager.RegisterRoutedEvent("ClickStatused",
routingStrategy: RoutingStrategy.Bubble, handlerType: typeof(EventHandler<FunctionEventArgs<string>>), ownerType: typeof(TakeoutBall));

        /// <summary>
        /// Info is the toggle's checked state after the click.
        /// </summary>
        public event EventHandler<FunctionEventArgs<bool>> ClickTogleButtoned
        {
            add { this.AddHandler(ClickTogleButtonedEvent, value); }
            remove { this.RemoveHandler(ClickTogleButtonedEvent, value); }
        }

        public static readonly RoutedEvent ClickTogleButtonedEvent = EventManager.RegisterRoutedEvent("ClickTogleButtoned",
            RoutingStrategy.Bubble, typeof(EventHandler<FunctionEventArgs<bool>>), typeof(TakeoutBall));

        #endregion



        public double BallY
        {
            get { return (double)GetValue(BallYProperty); }
            set { SetValue(BallYProperty, value); }
        }

        // Using a DependencyProperty as the backing store for BallY.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty BallYProperty =
            DependencyProperty.Register("BallY", typeof(double), typeof(TakeoutBall), new PropertyMetadata(0d));



        /// <summary>
        /// Counts are kept as strings and shown directly as button content, starting at "0".
        /// </summary>
        public string ProcessedNum
        {
            get { return (string)GetValue(ProcessedNumProperty); }
            set { SetValue(ProcessedNumProperty, value); }
        }

        // Using a DependencyProperty as the backing store for ProcessedNum.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ProcessedNumProperty =
            DependencyProperty.Register("ProcessedNum", typeof(string), typeof(TakeoutBall), new PropertyMetadata("0"));



        public string PickupNum
        {
            get { return (string)GetValue(PickupNumProperty); }
            set { SetValue(PickupNumProperty, value); }
        }

        // Using a DependencyProperty as the backing store for PickupNum.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty PickupNumProperty =
            DependencyProperty.Register("PickupNum", typeof(string), typeof(TakeoutBall), new PropertyMetadata("0"));



        /// <summary>
        /// No default, so the toggle shows no text until this is set.
        /// </summary>
        public string SwitchStr
        {
            get { return (string)GetValue(SwitchStrProperty); }
            set { SetValue(SwitchStrProperty, value); }
        }

        // Using a DependencyProperty as the backing store for SwitchStr.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty SwitchStrProperty =
            DependencyProperty.Register("SwitchStr", typeof(string), typeof(TakeoutBall), new PropertyMetadata());

        /// <summary>
        /// Defaults to true; ToggleButton.IsChecked binds two-way by default, so clicking the
        /// toggle also writes back here.
        /// </summary>
        public bool IsPrinting
        {
            get { return (bool)GetValue(IsPrintingProperty); }
            set { SetValue(IsPrintingProperty, value); }
        }

        // Using a DependencyProperty as the backing store for IsPrinting.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty IsPrintingProperty =
            DependencyProperty.Register("IsPrinting", typeof(bool), typeof(TakeoutBall), new PropertyMetadata(true));


        /// <summary>
        /// No explicit default, so both borders start Visible, the enum's zero value.
        /// </summary>
        public Visibility BorderVis
        {
            get { return (Visibility)GetValue(BorderVisProperty); }
            set { SetValue(BorderVisProperty, value); }
        }

        // Using a DependencyProperty as the backing store for BorderVis.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty BorderVisProperty =
            DependencyProperty.Register("BorderVis", typeof(Visibility), typeof(TakeoutBall), new PropertyMetadata());

        public Visibility BorderVisTwo
        {
            get { return (Visibility)GetValue(BorderVisPropertyTwo); }
            set { SetValue(BorderVisPropertyTwo, value); }
        }
        // Using a DependencyProperty as the backing store for BorderVisTwo.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty BorderVisPropertyTwo =
            DependencyProperty.Register("BorderVisTwo", typeof(Visibility), typeof(TakeoutBall), new PropertyMetadata());



        private void BtnTakeoutStatus_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            this.RaiseEvent(new FunctionEventArgs<string>(TakeoutBall.ClickStatusedEvent, this) { Info = btn.Tag.ToString() });
        }

        private void togelbutton_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked already holds the new state when Click fires; .Value needs the toggle to
            // stay two-state, since a null would throw.
            this.RaiseEvent(new FunctionEventArgs<bool>(ClickTogleButtonedEvent, this) { Info = this.togelbutton.IsChecked.Value });
        }
    }
}
