/*
 * Pager with previous/next buttons over a 1-based PageIndex that coercion clamps to between 1 and
 * MaxPageCount. A change to the page index, to the page count or to DataCountPerPage runs Update,
 * which enables the buttons and swaps their images from application resources. Each real change of
 * PageIndex also raises the bubbling PageUpdated routed event carrying the new page. Lowering
 * MaxPageCount pulls PageIndex down to it. With AutoHiding on, the whole control collapses while
 * there is at most one page. Left and right arrow keys, once the host wires up
 * Pagination_PreviewKeyUp, act like the two buttons.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using K.Controls.Controls.Helper;
using K.Controls.Tools;

namespace K.Controls.Controls
{
    /// <summary>
    /// Pagination.xaml 的交互逻辑
    /// </summary>
    public partial class Pagination : UserControl
    {
        #region actived event

        /// <summary>
        /// Bubbles up the tree from the pager. Info in the event args holds the new PageIndex, and
        /// it is raised only from OnPageIndexChanged.
        /// </summary>
        public static readonly RoutedEvent PageUpdatedEvent = EventManager.RegisterRoutedEvent(
            "PageUpdated", RoutingStrategy.Bubble, typeof(EventHandler<FunctionEventArgs<int>>), typeof(Pagination));

        public event EventHandler<FunctionEventArgs<int>> PageUpdated
        {
            add { AddHandler(PageUpdatedEvent, value); }
            remove { RemoveHandler(PageUpdatedEvent, value); }
        }

        #endregion

        public static readonly DependencyProperty BorderRadiusProperty = DependencyProperty.Register(
           "BorderRadius", typeof(CornerRadius),
           typeof(Pagination), new PropertyMetadata(new CornerRadius(34)));

        public CornerRadius BorderRadius
        {
            get { return (CornerRadius)GetValue(BorderRadiusProperty); }
            set { SetValue(BorderRadiusProperty, value); }
        }


        public static readonly DependencyProperty ControlThicknessProperty = DependencyProperty.Register(
           "ControlThickness", typeof(Thickness),
           typeof(Pagination), new PropertyMetadata(new Thickness(1)));

        public Thickness ControlThickness
        {
            get { return (Thickness)GetValue(ControlThicknessProperty); }
            set { SetValue(ControlThicknessProperty, value); }
        }

        public static readonly DependencyProperty BorderBackgroundProperty = DependencyProperty.Register(
             "BorderBackground", typeof(Brush),
             typeof(Pagination), new PropertyMetadata(Brushes.Transparent));

        public Brush BorderBackground
        {
            get { return (Brush)GetValue(BorderBackgroundProperty); }
            set { SetValue(BorderBackgroundProperty, value); }
        }

        /// <summary>
        /// The default brush is looked up in Application.Current.Resources once, when the
        /// dependency property is registered, so later changes to that resource do not reach the
        /// default.
        /// </summary>
        public static readonly DependencyProperty BorderTickBrushProperty = DependencyProperty.Register(
               "BorderTickBrush", typeof(Brush),
               typeof(Pagination), new PropertyMetadata((Brush)Application.Current.Resources["PaginationBorderBrush"]));

        public Brush BorderTickBrush
        {
            get { return (Brush)GetValue(BorderTickBrushProperty); }
            set { SetValue(BorderTickBrushProperty, value); }
        }

        public static readonly DependencyProperty ControlWidthProperty = DependencyProperty.Register(
               "ControlWidth", typeof(double),
               typeof(Pagination), new PropertyMetadata(200d));

        public double ControlWidth
        {
            get { return (double)GetValue(ControlWidthProperty); }
            set { SetValue(ControlWidthProperty, value); }
        }

        public static readonly DependencyProperty ControlHeightProperty = DependencyProperty.Register(
               "ControlHeight", typeof(double),
               typeof(Pagination), new PropertyMetadata(60d));

        public double ControlHeight
        {
            get { return (double)GetValue(ControlHeightProperty); }
            set { SetValue(ControlHeightProperty, value); }
        }

        public static readonly DependencyProperty BtnFontSizeProperty = DependencyProperty.Register(
               "BtnFontSize", typeof(double),
          typeof(Pagination), new PropertyMetadata(28d));

        public double BtnFontSize
        {
            get { return (double)GetValue(BtnFontSizeProperty); }
            set { SetValue(BtnFontSizeProperty, value); }
        }

        public static readonly DependencyProperty BtnFontForegroundProperty = DependencyProperty.Register(
                "BtnFontForeground", typeof(Brush),
           typeof(Pagination), new PropertyMetadata((Brush)Application.Current.Resources["RechargeItemTicketFontBrush"]));

        public Brush BtnFontForeground
        {
            get { return (Brush)GetValue(BtnFontForegroundProperty); }
            set { SetValue(BtnFontForegroundProperty, value); }
        }

        public static readonly DependencyProperty BtnImgWProperty = DependencyProperty.Register(
                 "BtnImgW", typeof(int),
            typeof(Pagination), new PropertyMetadata(40));

        public int BtnImgW
        {
            get { return (int)GetValue(BtnImgWProperty); }
            set { SetValue(BtnImgWProperty, value); }
        }

        public static readonly DependencyProperty BtnImgHProperty = DependencyProperty.Register(
                "BtnImgH", typeof(int),
           typeof(Pagination), new PropertyMetadata(40));

        public int BtnImgH
        {
            get { return (int)GetValue(BtnImgHProperty); }
            set { SetValue(BtnImgHProperty, value); }
        }

        public static readonly DependencyProperty LineHeightProperty = DependencyProperty.Register(
               "LineHeight", typeof(double),
          typeof(Pagination), new PropertyMetadata(37d));

        public double LineHeight
        {
            get { return (double)GetValue(LineHeightProperty); }
            set { SetValue(LineHeightProperty, value); }
        }

        public static readonly DependencyProperty LineStrokeThicknessProperty = DependencyProperty.Register(
               "LineStrokeThickness", typeof(double),
          typeof(Pagination), new PropertyMetadata(1d));

        public double LineStrokeThickness
        {
            get { return (double)GetValue(LineStrokeThicknessProperty); }
            set { SetValue(LineStrokeThicknessProperty, value); }
        }

        public static readonly DependencyProperty LineBrushProperty = DependencyProperty.Register(
              "LineBrush", typeof(Brush),
         typeof(Pagination), new PropertyMetadata((Brush)Application.Current.Resources["PaginationBorderBrush"]));

        public Brush LineBrush
        {
            get { return (Brush)GetValue(LineBrushProperty); }
            set { SetValue(LineBrushProperty, value); }
        }

        public static readonly DependencyProperty LineMarginProperty = DependencyProperty.Register(
              "LineMargin", typeof(Thickness),
              typeof(Pagination), new PropertyMetadata(new Thickness(13, 0, 13, 0)));

        public Thickness LineMargin
        {
            get { return (Thickness)GetValue(LineMarginProperty); }
            set { SetValue(LineMarginProperty, value); }
        }

        /// <summary>
        /// Has a default of 4 and goes through a validate callback; within this control a change
        /// only runs Update, and nothing here derives MaxPageCount from it.
        /// </summary>
        public static readonly DependencyProperty DataCountPerPageProperty = DependencyProperty.Register(
            "DataCountPerPage", typeof(int),
            typeof(Pagination),
            new PropertyMetadata(4, OnDataCountPerPageChanged), MathHelper.IsInRangeOfPosInt);

        /// <summary>
        /// Calls on anything other than a Pagination are ignored through the null-conditional.
        /// </summary>
        private static void OnDataCountPerPageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as Pagination;
            control?.Update();
        }

        public int DataCountPerPage
        {
            get { return (int)GetValue(DataCountPerPageProperty); }
            set { SetValue(DataCountPerPageProperty, value); }
        }

        /// <summary>
        /// Starts at 1. Every value passes CoercePageIndex, so the effective page stays between 1
        /// and MaxPageCount while the requested base value is kept by WPF.
        /// </summary>
        public static readonly DependencyProperty PageIndexProperty = DependencyProperty.Register(
            "PageIndex", typeof(int),
            typeof(Pagination),
            new PropertyMetadata(1, OnPageIndexChanged, CoercePageIndex),
            MathHelper.IsInRangeOfPosIntIncludeZero);

        /// <summary>
        /// Clamps a requested page to the range 1 to MaxPageCount. With MaxPageCount 5, a request
        /// of 7 becomes 5 and a request of 0 becomes 1. A non-Pagination owner gets 1.
        /// </summary>
        private static object CoercePageIndex(DependencyObject d, object basevalue)
        {
            var control = d as Pagination;
            if (control == null)
            {
                return 1;
            }
            var val = (int)basevalue;
            // MaxPageCount is itself coerced to at least 1, so this range is never empty.
            return val < 1 ? 1 : (val > control.MaxPageCount ? control.MaxPageCount : val);
        }

        /// <summary>
        /// WPF calls this only when the coerced value actually changes. Pressing left on page 1
        /// asks for 0, which is coerced back to 1, so neither Update nor PageUpdated runs.
        /// </summary>
        private static void OnPageIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as Pagination;
            if (control != null && e.NewValue is int)
            {
                var val = (int)e.NewValue;
                // The buttons are refreshed before the event is raised, so handlers see them
                // already matching the new page.
                control.Update();
                control.RaiseEvent(new FunctionEventArgs<int>(PageUpdatedEvent, control) { Info = val });
            }
        }

        public int PageIndex
        {
            get { return (int)GetValue(PageIndexProperty); }
            set { SetValue(PageIndexProperty, value); }
        }

        /// <summary>
        /// Total number of pages. Coercion keeps it at least 1, and changing it re-checks
        /// PageIndex, visibility and the buttons.
        /// </summary>
        public static readonly DependencyProperty MaxPageCountProperty = DependencyProperty.Register(
            "MaxPageCount", typeof(int),
            typeof(Pagination),
            new PropertyMetadata(1, OnMaxPageCountChanged, CoerceMaxPageCount),
            MathHelper.IsInRangeOfPosIntIncludeZero);

        public int MaxPageCount
        {
            get { return (int)GetValue(MaxPageCountProperty); }
            set { SetValue(MaxPageCountProperty, value); }
        }

        /// <summary>
        /// Turns 0 or a negative count into 1; for example, 0 pages still show as a single page.
        /// </summary>
        private static object CoerceMaxPageCount(DependencyObject d, object basevalue)
        {
            var val = (int)basevalue;
            return val < 1 ? 1 : val;
        }

        /// <summary>
        /// Keeps the rest of the control consistent after the page count changes. The order
        /// matters: first the page index is brought into range, then visibility and buttons are
        /// updated from the final values.
        /// </summary>
        private static void OnMaxPageCountChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as Pagination;
            if (control == null)
            {
                return;
            }
            // Shrinking from 5 pages to 3 while on page 5 sets PageIndex to 3. That goes through
            // OnPageIndexChanged, so Update runs and PageUpdated is raised for page 3.
            if (control.PageIndex > control.MaxPageCount)
            {
                control.PageIndex = control.MaxPageCount;
            }
            // Runs the page coercion again against the new maximum. For example, a base value of 7
            // that had been clamped to 5 becomes 7 if the count grows to 10 and no assignment
            // replaced it.
            control.CoerceValue(PageIndexProperty);
            // The AutoHiding callback fires only when AutoHiding itself changes, so a count moving
            // to or from 1 has to re-apply the visibility rule here.
            control.OnAutoHidingChanged(control.AutoHiding);
            control.Update();
        }

        public static readonly DependencyProperty AutoHidingProperty = DependencyProperty.Register(
            "AutoHiding", typeof(bool),
            typeof(Pagination),
            new PropertyMetadata(true, OnAutoHidingChanged));

        /// <summary>
        /// Forwards to the instance method so the same rule can also be applied from the
        /// constructor and from a page count change.
        /// </summary>
        private static void OnAutoHidingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as Pagination;
            if (control != null)
            {
                control.OnAutoHidingChanged((bool)e.NewValue);
            }
        }

        /// <summary>
        /// The control collapses only when AutoHiding is true and MaxPageCount is 1 or less; in
        /// every other case it is set Visible. This writes the control's own Visibility, replacing
        /// any value the host gave it.
        /// </summary>
        private void OnAutoHidingChanged(bool newValue)
        {
            Visibility = newValue ? (MaxPageCount <= 1 ? Visibility.Collapsed : Visibility.Visible) : Visibility.Visible;
        }

        public bool AutoHiding
        {
            get { return (bool)GetValue(AutoHidingProperty); }
            set { SetValue(AutoHidingProperty, value); }
        }

        /// <summary>
        /// Change callbacks do not run for default values, so visibility and buttons are applied
        /// here by hand. With the defaults (AutoHiding true, MaxPageCount 1) the pager starts
        /// collapsed, with both buttons disabled.
        /// </summary>
        public Pagination()
        {
            InitializeComponent();

            OnAutoHidingChanged(AutoHiding);
            Update();
        }

        /// <summary>
        /// Lets arrow keys page like the buttons. It is public so a host can attach it; the click
        /// handlers ignore their arguments, so the nulls passed here are not used.
        /// </summary>
        public void Pagination_PreviewKeyUp(object sender, KeyEventArgs e)
        {
           if (e.Key == Key.Left)
            {
                // At either end the coerced value equals the current page, so the key press
                // changes nothing and raises no event.
                LeftBtn_Click(null,null);
            }
            else if (e.Key == Key.Right)
            {
                RightBtn_Click(null, null);
            }
        }

        /// <summary>
        /// Refreshes both buttons from the current PageIndex and MaxPageCount. Resource values are
        /// turned into URIs through ToString, and a new BitmapImage is built on every call.
        /// </summary>
        private void Update()
        {
            // On page 1 of 3 the left button is disabled and the right enabled; on page 3 of 3 the
            // reverse.
            LeftBtn.IsEnabled = PageIndex > 1;
            RightBtn.IsEnabled = PageIndex < MaxPageCount;

            // LeftIcon marks the first page; from page 2 on LeftFullIcon is used.
            if (PageIndex <= 1)
            {
                LeftBtn.BtnImg = new BitmapImage(new Uri((Application.Current.Resources["LeftIcon"]).ToString()));
            }
            else
            {
                LeftBtn.BtnImg = new BitmapImage(new Uri((Application.Current.Resources["LeftFullIcon"]).ToString()));
            }


            // On the last page the right button shows RightNullIcon; on any earlier page it shows
            // RightIcon.
            if (PageIndex >= MaxPageCount && MaxPageCount > 0)
            {
                RightBtn.BtnImg = new BitmapImage(new Uri((Application.Current.Resources["RightNullIcon"]).ToString()));
            }
            else
            {
                RightBtn.BtnImg = new BitmapImage(new Uri((Application.Current.Resources["RightIcon"]).ToString()));
            }
        }

        /// <summary>
        /// Steps back one page. The setter goes through coercion, so on page 1 the result stays 1.
        /// </summary>
        private void LeftBtn_Click(object sender, RoutedEventArgs e)
        {
            PageIndex--;
        }

        /// <summary>
        /// Steps forward one page. Coercion caps the result at MaxPageCount, so on the last page
        /// nothing changes.
        /// </summary>
        private void RightBtn_Click(object sender, RoutedEventArgs e)
        {
            PageIndex++;
        }

    }
}
