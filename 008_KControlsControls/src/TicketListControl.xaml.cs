/*
 * A user control showing coupon details. Data arrives through its dependency properties for the
 * XAML bindings. On Loaded it finds the UniformSpacingPanel inside CurrentList and sizes items
 * into three columns when Width is above 608, or a single column otherwise. Separately,
 * Self_SizeChanged switches the title layout between horizontal and vertical using ActualWidth.
 */
using System.Windows;
using System.Windows.Controls;
using K.Controls.Controls.Helper;
using K.Model.Responses;
using System.Collections.Generic;

namespace K.Controls.Controls
{
    /// <summary>
    /// 劵详情
    /// </summary>
    public partial class TicketListControl : UserControl
    {
        /// <summary>
        /// Found on Loaded. It stays null when CurrentList contains no UniformSpacingPanel, and
        /// then no sizing happens.
        /// </summary>
        private UniformSpacingPanel _uniformPanel = null;

        public TicketListControl()
        {
            InitializeComponent();

            this.Loaded += TicketListControl_Loaded;
        }

        private void TicketListControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Searches the visual tree under CurrentList, so the items panel must already exist,
            // which is why this runs on Loaded.
            _uniformPanel = GetChildHelper.GetVisualChild<UniformSpacingPanel>(this.CurrentList);

            if (_uniformPanel != null)
            {

                // Example: Width 700 gives ItemWidth (700 - 48) / 3 - 41, about 176.33. Width 500
                // gives 459.
                if (this.Width > 608)
                {
                    this._uniformPanel.ItemWidth = (this.Width - 48) / 3 - 40 - 1;
                }
                else
                    this._uniformPanel.ItemWidth = this.Width - 40 - 1;

                if (this.Width > 608)
                {
                    // Example: with Width 700 and ItemWidth about 176.33, the spacing is (660 -
                    // 529) / 2 - 1, which is 64.5.
                    this._uniformPanel.HorizontalSpacing = (this.Width - 40 - (this._uniformPanel.ItemWidth * 3)) / 2 - 1;
                }
            }
        }

        public static readonly DependencyProperty HasCouponsProperty =
            DependencyProperty.Register("HasCoupons", typeof(bool), typeof(TicketListControl), new PropertyMetadata(false));

        public bool HasCoupons
        {
            get { return (bool)this.GetValue(HasCouponsProperty); }
            set { this.SetValue(HasCouponsProperty, value); }
        }

        public static readonly DependencyProperty TiltleImgProperty =
            DependencyProperty.Register("TiltleImg", typeof(string), typeof(TicketListControl), new PropertyMetadata());

        public string TiltleImg
        {
            get { return (string)this.GetValue(TiltleImgProperty); }
            set { this.SetValue(TiltleImgProperty, value); }
        }


        public static readonly DependencyProperty DatesProperty =
            DependencyProperty.Register("Dates", typeof(string), typeof(TicketListControl), new PropertyMetadata());

        public string Dates
        {
            get { return (string)this.GetValue(DatesProperty); }
            set { this.SetValue(DatesProperty, value); }
        }



        public static readonly DependencyProperty IsTicketProperty =
            DependencyProperty.Register("IsTicket", typeof(bool), typeof(TicketListControl), new PropertyMetadata(false));

        public bool IsTicket
        {
            get { return (bool)this.GetValue(IsTicketProperty); }
            set { this.SetValue(IsTicketProperty, value); }
        }

        public static readonly DependencyProperty IsFirstProperty =
            DependencyProperty.Register("IsFirst", typeof(bool), typeof(TicketListControl), new PropertyMetadata(false));

        public bool IsFirst
        {
            get { return (bool)this.GetValue(IsFirstProperty); }
            set { this.SetValue(IsFirstProperty, value); }
        }

        public static readonly DependencyProperty GivenAmountProperty =
            DependencyProperty.Register("GivenAmount", typeof(string), typeof(TicketListControl), new PropertyMetadata());

        public string GivenAmount
        {
            get { return (string)this.GetValue(GivenAmountProperty); }
            set { this.SetValue(GivenAmountProperty, value); }
        }

        public static readonly DependencyProperty GivenNumberProperty =
            DependencyProperty.Register("GivenNumber", typeof(string), typeof(TicketListControl), new PropertyMetadata());

        public string GivenNumber
        {
            get { return (string)this.GetValue(GivenNumberProperty); }
            set { this.SetValue(GivenNumberProperty, value); }
        }

        /// <summary>
        /// Only the list reference is stored. Adding to the same list raises no property change.
        /// </summary>
        public static readonly DependencyProperty DetailListProperty =
            DependencyProperty.Register("DetailList", typeof(List<CouponsDetail>), typeof(TicketListControl), new PropertyMetadata());

        public List<CouponsDetail> DetailList
        {
            get { return (List<CouponsDetail>)this.GetValue(DetailListProperty); }
            set { this.SetValue(DetailListProperty, value); }
        }

        /// <summary>
        /// Uses ActualWidth, so it follows the real size on every resize, unlike the one-time item
        /// sizing in the Loaded handler.
        /// </summary>
        private void Self_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (this.ActualWidth > 608)
            {
                this.warpTitle.HorizontalAlignment = HorizontalAlignment.Left;
                this.warpTitle.Orientation = System.Windows.Controls.Orientation.Horizontal;
                this.couponsTitle.Margin = new Thickness(53, 0, 0, 0);
            }
            else
            {
                this.warpTitle.HorizontalAlignment = HorizontalAlignment.Right;
                this.warpTitle.Orientation = System.Windows.Controls.Orientation.Vertical;
                this.couponsTitle.Margin = new Thickness(0, -15, 0, 0);
            }
        }
    }
}
