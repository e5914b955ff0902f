/*
 * Small floating window showing takeout counters and print state, copied from GlobalClass on load
 * and whenever it becomes visible. Double-clicking the image hides it and runs the action passed
 * to the constructor. A press drags the window, and a short press toggles a menu border while
 * takeout bubble mode is on. Menu buttons maximize the main window and forward their Tag to the
 * view model, and the toggle button saves its state and publishes the bubble flag.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using J.Core.Events;
using J.Core.Ioc;
using K.Controls.Controls.Helper;
using K.Core.Common;
using K.Core.Events;
using K.WindowShell.ViewModels;

namespace K.WindowShell.Views
{
    /// <summary>
    /// TaskerView.xaml 的交互逻辑
    /// </summary>
    public partial class TaskerView : Window
    {
        private int i;
        Action _action;
        TaskerViewModel vm;
        private bool _IsTakeoutMode; // 是否是小票外卖模式
        private IEventAggregator eventAggregator;
        public TaskerView(Action action, IContainerExtension containerExtension)
        {
            InitializeComponent();
            // Placed near the top right of the primary screen: on a 1920-pixel-wide screen Left is
            // 1720.
            Top = 50;
            Left = SystemParameters.PrimaryScreenWidth - 200;
            eventAggregator = containerExtension.Resolve<IEventAggregator>();
            Loaded += (r, s) =>
            {
                if (DataContext is TaskerViewModel model)
                {
                    vm = model;
                    model.ProcessedNum = GlobalClass.TakeProcessedCount;
                    model.PickupNum = GlobalClass.TakePickupCount;
                    model.IsPrinting = GlobalClass.IsAutoPrint;
                }

                _action = action;
            };
        }
        bool _isbtnDown;
        DateTime ClickTime;
        private void Image_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                // A double click hides this window and hands control to the stored action.
                Hide();
                _action.Invoke();
                return;
            }

            // The press records the time for the click test on mouse-up and starts a drag while
            // the button is held; the click test runs here if the drag swallowed the mouse-up.
            if (!_isbtnDown)
            {
                _isbtnDown = true;
                ClickTime = DateTime.Now;
                if (e.LeftButton == MouseButtonState.Pressed)
                    this.DragMove();
                if (_isbtnDown)
                    Img_PreviewMouseLeftButtonUp(sender, e);
            }
            else
            {
                _isbtnDown = false;
                if (e.LeftButton == MouseButtonState.Pressed)
                    this.DragMove();
            }
        }

        private void Img_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this._isbtnDown = false;
            // DateTime ticks are 100 ns, so 2,000,000 ticks is 0.2 s. A 0.15 s press (1,500,000
            // ticks) toggles the menu in takeout mode; a 0.3 s press does not.
            var pressTicks = (DateTime.Now - ClickTime).Ticks;
            if (pressTicks < 2000000 && _IsTakeoutMode)
            {
                this.border.Visibility =
                    this.border.Visibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.border.Visibility = Visibility.Collapsed;
        }

        private void BtnTakeoutStatus_Click(object sender, RoutedEventArgs e)
        {
            var curBtn = sender as Button;
            var win= Application.Current.MainWindow;
            win.WindowState = WindowState.Maximized;
            // Maximizes the main window first, then passes the clicked button's Tag text to
            // ClickCommand.
            vm?.ClickCommand.Execute(curBtn.Tag.ToString());
        }

        private void Self_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Bubble mode is re-read on every visibility change; the counters are refreshed only
            // on becoming visible, and only after Loaded has set vm.
            _IsTakeoutMode = GlobalClass.TakeoutBallShow;
            //隐藏气泡模式的时候自动隐藏菜单
            if (!_IsTakeoutMode)
                this.border.Visibility = Visibility.Collapsed;
            if (vm!=null && Visibility==Visibility.Visible)
            {
                vm.ProcessedNum = GlobalClass.TakeProcessedCount;
                vm.PickupNum = GlobalClass.TakePickupCount;
                vm.IsPrinting = GlobalClass.IsAutoPrint;
            }
        }

        private void toglebtn_Click(object sender, RoutedEventArgs e)
        {
            string state;
            // Both branches publish the current TakeoutBallShow flag as "1" or "0". Only the saved
            // IsPrintTogleBtn value differs: "1" when checked, "0" otherwise.
            if (toggleBtn.IsChecked == true)
            {
                state = "1";
                eventAggregator
                    .GetEvent<TakeBallStatusEvent>().Publish(GlobalClass.TakeoutBallShow == true ? "1" : "0");
                ConfigHelper.WriteValue("IsPrintTogleBtn", state);
            }
            else
            {
                string state2 = "0";
                eventAggregator
                    .GetEvent<TakeBallStatusEvent>().Publish(GlobalClass.TakeoutBallShow == true ? "1" : "0");
                ConfigHelper.WriteValue("IsPrintTogleBtn", state2);
            }
        }
    }
}
