/*
 * Detects presses and quick clicks on a Thumb by listening to the raw Win32 left-button messages
 * of its hosting window rather than to WPF mouse events. On Loaded it attaches WindowProc as a
 * hook on the window's HwndSource, and on Unloaded it removes it, so messages arrive only while
 * the control is in a window. A button-down inside the control's bounds records the Canvas
 * position of ParentControl and restarts a stopwatch. The next button-up raises MouseDownClick
 * only if the parent has not moved on the Canvas and less than 500 ms have passed.
 * MyMouseLeftButtonDown and MyMouseLeftButtonUp are raised alongside, and with ParentControl null
 * neither message does anything.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;

namespace K.Controls.Controls
{
    /// <summary>
    /// 拖动按钮默认样式
    /// </summary>
    public partial class DefaultGoodsThumb : Thumb
    {
        /// <summary>
        /// Times the gap between a qualifying button-down and the following button-up; it is reset
        /// and restarted on each such press.
        /// </summary>
        System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();

        #region  属性

        public static readonly DependencyProperty IndexProperty = DependencyProperty.Register("Index", typeof(int), typeof(DefaultGoodsThumb), new PropertyMetadata(0));
        public static readonly DependencyProperty ItemNameProperty = DependencyProperty.Register("ItemName", typeof(string), typeof(DefaultGoodsThumb), new PropertyMetadata(null));
        public static readonly DependencyProperty ItemNumberProperty = DependencyProperty.Register("ItemNumber", typeof(string), typeof(DefaultGoodsThumb), new PropertyMetadata(null));
        public static readonly DependencyProperty AmountProperty = DependencyProperty.Register("Amount", typeof(string), typeof(DefaultGoodsThumb), new PropertyMetadata(null));
        public static readonly DependencyProperty UnitProperty = DependencyProperty.Register("Unit", typeof(string), typeof(DefaultGoodsThumb), new PropertyMetadata(null));
        /// <summary>
        /// The element whose Canvas.Left and Canvas.Top are compared between press and release;
        /// while it is null, WindowProc ignores both button messages.
        /// </summary>
        public static readonly DependencyProperty ParentControlProperty = DependencyProperty.Register("ParentControl", typeof(FrameworkElement), typeof(DefaultGoodsThumb), new PropertyMetadata());


        public int Index
        {
            get { return (int)GetValue(IndexProperty); }
            set { SetValue(IndexProperty, value); }
        }
        public string ItemName
        {
            get { return (string)GetValue(ItemNameProperty); }
            set { SetValue(ItemNameProperty, value); }
        }
        public string ItemNumber
        {
            get { return (string)GetValue(ItemNumberProperty); }
            set { SetValue(ItemNumberProperty, value); }
        }
        public string Amount
        {
            get { return (string)GetValue(AmountProperty); }
            set { SetValue(AmountProperty, value); }
        }
        public string Unit
        {
            get { return (string)GetValue(UnitProperty); }
            set { SetValue(UnitProperty, value); }
        }
        public FrameworkElement ParentControl
        {
            get { return (FrameworkElement)GetValue(ParentControlProperty); }
            set { SetValue(ParentControlProperty, value); }
        }
        #endregion
        /// <summary>
        /// 构造函数
        /// </summary>
        public DefaultGoodsThumb()
        {
            // Created once and stored, so the same delegate instance is added in Loaded and
            // removed in Unloaded.
            windowHook = new HwndSourceHook(WindowProc);
            Loaded += new RoutedEventHandler(MouseDownButton_Loaded);
            Unloaded += new RoutedEventHandler(MouseDownButton_Unloaded);
            // With handledEventsToo set to true, this handler still runs after another handler,
            // such as Thumb's own, has marked the button-down handled.
            this.AddHandler(Thumb.MouseLeftButtonDownEvent, new MouseButtonEventHandler(this.Button_MouseDown), true);

        }

        private void Button_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Puts Handled back to false on the shared event args, so handlers invoked after this
            // one see the event as unhandled.
            e.Handled = false;
        }

        private void MouseDownButton_Loaded(object sender, RoutedEventArgs e)
        {
            // 获得窗口句柄
            HwndSource hWndSource = PresentationSource.FromVisual(this) as HwndSource;
            // FromVisual gives null while the control is not connected to a presentation source,
            // and then no hook is added.
            if (hWndSource != null)
            {
                // Loaded can fire more than once for the same control, so any hook from an earlier
                // load is removed first; this keeps at most one hook per control.
                if (hookedSource != null)
                {
                    hookedSource.RemoveHook(windowHook);
                }
                // 客制化窗口过程
                hWndSource.AddHook(windowHook);
                hookedSource = hWndSource;
            }
        }

        private void MouseDownButton_Unloaded(object sender, RoutedEventArgs e)
        {
            if (hookedSource != null)
            {
                // After this, the window no longer calls WindowProc for a control that is not
                // shown.
                hookedSource.RemoveHook(windowHook);
                hookedSource = null;
            }
        }

        private bool IsPointerOverTile()
        {
            Point p = Mouse.GetPosition(this);
            // Bounds test in the control's own coordinates: X must lie in [0, ActualWidth) and Y
            // in [0, ActualHeight). For a 100 by 40 tile, the point (100, 10) counts as outside.
            return p.X >= 0 && p.Y >= 0 && p.X < ActualWidth && p.Y < ActualHeight;
        }

        private readonly HwndSourceHook windowHook;
        private HwndSource hookedSource;
        private bool isPressed = false;
        private double canvasLeft;
        private double canvasTop;
        private const int WM_LBUTTONDOWN = 0x0201; // Left mousebutton dow
        private const int WM_LBUTTONUP = 0x0202; // Left mousebutton up

        public event RoutedEventHandler MouseDownClick;
        public event MouseButtonEventHandler MyMouseLeftButtonDown;

        public event MouseButtonEventHandler MyMouseLeftButtonUp;
        /// <summary>
        /// Set once MyMouseLeftButtonDown has been raised, so the next button-up raises
        /// MyMouseLeftButtonUp even if the pointer has left the control.
        /// </summary>
        private bool isMouseDonw = false;
        /// <summary>
        /// The window calls this for every message it receives, not only for clicks on this
        /// control, so each branch filters by bounds or by the press flags. It never sets handled
        /// and always returns zero, so the window still processes every message itself.
        /// </summary>
        private IntPtr WindowProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {

            switch (msg)
            {
                case WM_LBUTTONDOWN:
                    // Presses outside this control's bounds are ignored, so other thumbs hooked to
                    // the same window do not react to them.
                    if (ParentControl != null && IsPointerOverTile())
                    {
                        isPressed = true;
                        // The parent's Canvas position at press time is kept so that the release
                        // can tell a click from a drag.
                        canvasLeft = Canvas.GetLeft(ParentControl);
                        canvasTop = Canvas.GetTop(ParentControl);
                        stopwatch.Reset();
                        stopwatch.Start();
                        var position = Mouse.GetPosition(ParentControl);
                        if (MyMouseLeftButtonDown != null)
                        {
                            MyMouseLeftButtonDown(this, new MouseButtonEventArgs(InputManager.Current.PrimaryMouseDevice, 0, MouseButton.Left));
                            isMouseDonw = true;
                        }

                    }

                    break;
                case WM_LBUTTONUP:
                    // Every button-up in the window reaches this branch. Copying isPressed into
                    // wasPressed and clearing it at once limits a click to a release that follows
                    // a press on this control.
                    if (ParentControl != null)
                    {
                        stopwatch.Stop();
                        Point pos = Mouse.GetPosition(this);

                        bool wasPressed = isPressed;
                        isPressed = false;
                        // A click needs a press on this control, the control enabled, the parent's
                        // Canvas position unchanged, and under 500 ms between press and release. A
                        // press held for 600 ms, or a drag that moved the parent by one pixel,
                        // raises no MouseDownClick.
                        if (wasPressed && this.IsEnabled && Canvas.GetLeft(ParentControl) == canvasLeft && Canvas.GetTop(ParentControl) == canvasTop && stopwatch.ElapsedMilliseconds < 500)
                        {
                            if (MouseDownClick != null)
                            {
                                // Raised with null event args, so handlers must not read them.
                                MouseDownClick(this, null);

                            }

                        }
                        if (MyMouseLeftButtonUp != null)
                        {
                            // Unlike IsPointerOverTile, this test uses Width and Height with
                            // strict bounds. The isMouseDonw flag lets a release outside the
                            // control still raise the event after a down was reported.
                            if ((pos.X < this.Width && pos.X > 0 && pos.Y < this.Height && pos.Y > 0) || isMouseDonw)
                            {
                                MyMouseLeftButtonUp(this, new MouseButtonEventArgs(InputManager.Current.PrimaryMouseDevice, 0, MouseButton.Left));
                                isMouseDonw = false;
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
            return IntPtr.Zero;
        }
    }
}
