/*
 * Shows an in-memory sequence one page at a time in an ItemsControl and sizes each item so a page
 * fills the available height. Assigning ItemsSource through its property setter stores the
 * sequence in list and calls CalcPage. CalcPage resets to page 1, derives TotalPage from the item
 * count and PageSize, shows or hides the pager rows, and hands off to ListPage. ListPage slices
 * out the current page and refreshes the arrow buttons and icons. The previous/next handlers, and
 * the UpAction, DownAction and PageIndexAction delegates assigned at Loaded, move CurPage and call
 * ListPage again. OnRenderSizeChanged splits the grid height into PageSize / ColumnCount rows and
 * pushes that height onto every ContentPresenter in the item tree.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace K.Controls.Controls
{
    /// <summary>
    /// ListViewPage.xaml 的交互逻辑
    /// </summary>
    public partial class ListViewPage : UserControl
    {
        /// <summary>
        /// Sequence behind the paging; it is written only by the ItemsSource setter and read by
        /// CalcPage and ListPage.
        /// </summary>
        private IEnumerable<Object> list;

        #region 属性

        //是否需要分页
        public static readonly DependencyProperty IsPageProperty =
            DependencyProperty.Register("IsPage", typeof(bool), typeof(ListViewPage), new PropertyMetadata(true));

        /// <summary>
        /// 控件列表高度
        /// </summary>
        public double BoderHeight { get; set; }
        /// <summary>
        /// 控件列表宽度
        /// </summary>
        public double BorderWidth { get; set; }

        /// <summary>
        /// 分页是是否显示分页
        /// </summary>
        public bool IsPage
        {
            get { return (bool)GetValue(IsPageProperty); }
            set { SetValue(IsPageProperty, value); }
        }

        //是否使用新布局
        public static readonly DependencyProperty IsPageNewProperty =
            DependencyProperty.Register("IsPageNew", typeof(bool), typeof(ListViewPage), new PropertyMetadata(false));

        /// <summary>
        /// 是否使用新布局
        /// </summary>
        public bool IsPageNew
        {
            get { return (bool)GetValue(IsPageNewProperty); }
            set { SetValue(IsPageNewProperty, value); }
        }

        public static readonly DependencyProperty AlignmentProperty =
            DependencyProperty.Register("Alignment", typeof(HorizontalAlignment), typeof(ListViewPage), new PropertyMetadata(HorizontalAlignment.Left));

        public HorizontalAlignment Alignment
        {
            get { return (HorizontalAlignment)GetValue(AlignmentProperty); }
            set { SetValue(AlignmentProperty, value); }
        }

        public static readonly DependencyProperty IsShowBorderProperty =
            DependencyProperty.Register("IsShowBorder", typeof(Visibility), typeof(ListViewPage), new PropertyMetadata(Visibility.Collapsed));


        /// <summary>
        /// 是否显示下分割线
        /// </summary>
        public Visibility IsShowBorder
        {
            get { return (Visibility)GetValue(IsShowBorderProperty); }
            set { SetValue(IsShowBorderProperty, value); }
        }
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(ListViewPage), new FrameworkPropertyMetadata(null, OnPropertyChanged));

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set
            {
                SetValue(ItemsSourceProperty, value);
                // Only this setter fills list and repaginates, because WPF bindings and direct
                // SetValue calls update the property without running the CLR setter, and the
                // registered callback does nothing. The cast accepts any sequence of
                // reference-type elements; a sequence of value types such as List<int> throws
                // InvalidCastException.
                list = (IEnumerable<Object>)value;
                CalcPage();
            }
        }
        public static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

        }



        public static readonly DependencyProperty ItemsDataTemplateProperty =
        DependencyProperty.Register("ItemsDataTemplate", typeof(DataTemplate), typeof(ListViewPage), new FrameworkPropertyMetadata(null, OnItemsDataTemplatePropertyChanged));

        /// <summary>
        /// 列表需要显示的数据模板
        /// </summary>
        public DataTemplate ItemsDataTemplate
        {
            get { return (DataTemplate)GetValue(ItemsDataTemplateProperty); }
            set { SetValue(ItemsDataTemplateProperty, value); }
        }
        public static void OnItemsDataTemplatePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

        }


        public static readonly DependencyProperty ItemsDataPanelTemplateProperty =
        DependencyProperty.Register("ItemsDataPanelTemplate", typeof(ItemsPanelTemplate), typeof(ListViewPage), new FrameworkPropertyMetadata(null, OnItemsDataPanelTemplatePropertyChanged));

        /// <summary>
        /// 列表布局
        /// </summary>
        public ItemsPanelTemplate ItemsDataPanelTemplate
        {
            get { return (ItemsPanelTemplate)GetValue(ItemsDataPanelTemplateProperty); }
            set { SetValue(ItemsDataPanelTemplateProperty, value); }
        }
        public static void OnItemsDataPanelTemplatePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// In OnRenderSizeChanged this flag takes precedence over pager visibility and reserves 55
        /// pixels instead of 80.
        /// </summary>
        public static readonly DependencyProperty IsCouponsViewProperty =
            DependencyProperty.Register("IsCouponsView", typeof(bool), typeof(ListViewPage), new PropertyMetadata(false));

        public bool IsCouponsView
        {
            get { return (bool)GetValue(IsCouponsViewProperty); }
            set { SetValue(IsCouponsViewProperty, value); }
        }



        /// <summary>
        /// The default of 1 puts each item on its own page; CalcPage divides by this value, so 0
        /// throws DivideByZeroException there.
        /// </summary>
        public static readonly DependencyProperty PageSizeProperty =
            DependencyProperty.Register("PageSize", typeof(int), typeof(ListViewPage), new PropertyMetadata(1));

        public int PageSize
        {
            get { return (int)GetValue(PageSizeProperty); }
            set { SetValue(PageSizeProperty, value); }
        }

        /// <summary>
        /// OnRenderSizeChanged computes the row count as PageSize / ColumnCount in integer
        /// division: 8 and 3 give 2 rows, and a ColumnCount of 0 throws.
        /// </summary>
        public static readonly DependencyProperty ColumnCountProperty =
          DependencyProperty.Register("ColumnCount", typeof(int), typeof(ListViewPage), new PropertyMetadata(1));

        public int ColumnCount
        {
            get { return (int)GetValue(ColumnCountProperty); }
            set { SetValue(ColumnCountProperty, value); }
        }


        /// <summary>
        /// 1-based index of the shown page. CalcPage resets it to 1 even when there are no items;
        /// the navigation handlers and PageIndex keep it within 1..TotalPage.
        /// </summary>
        public static readonly DependencyProperty CurPageProperty =
           DependencyProperty.Register("CurPage", typeof(int), typeof(ListViewPage), new PropertyMetadata(1));

        /// <summary>
        /// 当前页
        /// </summary>
        public int CurPage
        {
            get { return (int)GetValue(CurPageProperty); }
            set { SetValue(CurPageProperty, value); }
        }

        /// <summary>
        /// Ceiling of item count over PageSize, computed in CalcPage; it is 0 for an empty list.
        /// </summary>
        public static readonly DependencyProperty TotalPageProperty =
           DependencyProperty.Register("TotalPage", typeof(int), typeof(ListViewPage), new PropertyMetadata(1));

        /// <summary>
        /// 总页数
        /// </summary>
        public int TotalPage
        {
            get { return (int)GetValue(TotalPageProperty); }
            set { SetValue(TotalPageProperty, value); }
        }

        #endregion

        /// <summary>
        /// Raised at the end of UserControl_Loaded with the Loaded event args, after the templates
        /// are applied and the actions below are assigned.
        /// </summary>
        public event EventHandler OnLoadAfter;

        /// <summary>
        /// UpAction, DownAction and PageIndexAction stay null until Loaded assigns them, so code
        /// invoking them earlier must check for null. AfterUpAction and AfterDownAction are
        /// supplied by the caller and run only after a page change actually happened.
        /// </summary>
        public Action UpAction;
        public Action AfterUpAction;
        public Action DownAction;
        public Action AfterDownAction;
        public Action<int> PageIndexAction;
        public ListViewPage()
            : base()
        {
            InitializeComponent();

            // Bindings in the control's own XAML resolve against its properties; this also
            // replaces any DataContext that would otherwise be inherited from the parent.
            this.DataContext = this;

        }
        public void LoadData()
        {
        }
        #region 翻页操作

        /// <summary>
        /// Does nothing on page 1. Otherwise it decrements CurPage, mirrors it into curpage,
        /// reloads the page, then notifies AfterUpAction. sender and e are unused, which lets
        /// UpAction call it with nulls.
        /// </summary>
        private void up_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (CurPage > 1)
            {
                //上一页
                curpage.Text = (--CurPage).ToString();
               

                ListPage(CurPage);
                if (AfterUpAction != null)
                {
                    AfterUpAction();
                }
            }
        }



        /// <summary>
        /// Mirrors the previous-page handler in the other direction, bounded by TotalPage: on page
        /// 3 of 3 a click changes nothing and AfterDownAction is not called.
        /// </summary>
        private void down_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (CurPage < TotalPage)
            {
                curpage.Text = (++CurPage).ToString();
              
                //下一页
                ListPage(CurPage);
                if (AfterDownAction != null)
                {
                    AfterDownAction();
                }
            }
        }


      

        #endregion

        /// <summary>
        /// ItemTemplate is copied even when null, while ItemsPanel keeps its XAML default unless a
        /// panel template was given. The template callbacks do nothing, so template values set
        /// after Loaded are not applied.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.itemscontrol.ItemTemplate = ItemsDataTemplate;

            if (ItemsDataPanelTemplate != null)
            {
                this.itemscontrol.ItemsPanel = ItemsDataPanelTemplate;
            }

            UpAction = () => { up_PreviewMouseLeftButtonUp(null, null); };
            DownAction = () => { down_PreviewMouseLeftButtonUp(null, null); };
            PageIndexAction = (i) => { PageIndex(i); };
            if (OnLoadAfter != null)
            {
                OnLoadAfter(this, e);
            }

        }

        /// <summary>
        /// Runs on every resize, because presenters keep the fixed Height and Width assigned below
        /// until they are recomputed here.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
          
            // Example: grid height 480, pager visible, PageSize 8, ColumnCount 2 gives 4 rows of
            // (480 - 80) / 4 = 100. The 80 matches the pager row height set in CalcPage.
            if (IsCouponsView)
            {
                BoderHeight = (grid.RenderSize.Height - 55) / (PageSize / ColumnCount);
            }
            else if (this.page.Visibility == Visibility.Visible)
            {
                BoderHeight = (grid.RenderSize.Height - 80) / (PageSize / ColumnCount);
            }
            else
            {
                BoderHeight = (grid.RenderSize.Height) / (PageSize / ColumnCount);
            }
            // Width is forced only with several columns; with one column items keep their own
            // width.
            if (ColumnCount > 1)
            {
                BorderWidth = grid.RenderSize.Width / ColumnCount;
            }
            //处理数据绑定上去之后无法重新计算ContentPresenter的大小
            var stackPanels = FindVisualChild<ContentPresenter>(itemscontrol);
            // FindVisualChild also collects presenters nested inside item templates, so each gets
            // the same height. A null result from a failed walk skips the resize.
            if (stackPanels != null)
            {
                stackPanels.ForEach(x =>
                {
                    x.Height = BoderHeight;
                    if (ColumnCount > 1)
                    {
                        x.Width = BorderWidth;
                    }
                });
            }
        }




        #region 求模计算

        /// <summary>
        /// Called from the ItemsSource setter and always restarts at page 1.
        /// </summary>
        private void CalcPage()
        {
            if (list == null)
            {
                itemscontrol.ItemsSource = null;
                this.page.Visibility = Visibility.Collapsed;
            }
            else
            {
                // The ceiling division that follows works like this: 23 items with PageSize 10
                // give 23 % 10 = 3 > 0, so 2 + 1 = 3 pages; 20 items give 2; 0 items give 0.
                // Count() enumerates the sequence on each of its calls.
                this.CurPage = 1;
                //计算是否显示上下一页
                this.TotalPage = list.Count() % this.PageSize > 0 ? (list.Count() / this.PageSize) + 1 : list.Count() / this.PageSize;
                curpage.Text = this.CurPage.ToString();
                totalpage.Text = this.TotalPage.ToString();
                //小于1页是则隐藏上下一页
                if (TotalPage <= 1)
                {
                    page.Visibility = Visibility.Collapsed;
                    this.pagerow.Height = new GridLength(0);
                }
                else
                {
                    // The 80-pixel row is the same amount OnRenderSizeChanged subtracts while the
                    // pager is visible.
                    page.Visibility = Visibility.Visible;
                    this.pagerow.Height = new GridLength(80);
                }
                //不用分页是隐藏上下一页
                if (IsPage == false)
                {
                    // IsPage false overrides the previous choice and hides the pager even with
                    // many pages. Items are still sliced into pages.
                    page.Visibility = Visibility.Collapsed;
                    this.pagerow.Height = new GridLength(0);
                }
                // pagenew uses Hidden rather than Collapsed, so it keeps its layout space when not
                // shown.
                if (IsPageNew && TotalPage > 1)
                {
                    pagenew.Visibility = Visibility.Visible;
                }
                else
                {
                    pagenew.Visibility = Visibility.Hidden;
                }
                // With 0 items TotalPage is 0, so ListPage(1) takes its out-of-range branch:
                // itemscontrol stays empty and the buttons stay unchanged.
                ListPage(this.CurPage);
            }
        }

        //页码选择查询
        private void PageIndex(int index)
        {
            // Out-of-range indexes, including 0 and negatives, are ignored. Unlike the arrow
            // handlers, it calls no After action.
            if (index > 0 && index <= this.TotalPage)
            {
                this.CurPage = index;
                curpage.Text = this.CurPage.ToString();
                ListPage(this.CurPage);
            }
        }
        private void ListPage(int pageindex)
        {
            // Cleared first, so an out-of-range index leaves the list empty instead of showing the
            // previous page.
            this.itemscontrol.ItemsSource = null;
            // An index of 0 or less only resets CurPage to 1 and loads nothing.
            if (pageindex <= 0)
            {
                this.CurPage = 1;
            }
            else if (pageindex > this.TotalPage)
            {
            }
            else
            {
                // Page 3 with PageSize 10 skips 20 items and takes up to 10. ToList fixes the
                // slice so the ItemsControl does not re-run the query.
                var pageItems = list?.Skip(((pageindex - 1) * this.PageSize)).Take(this.PageSize);

                this.itemscontrol.ItemsSource = pageItems?.ToList();
                //解决数据无法定位最底部问题
                if (this.RenderSize.Width > 1)
                {
                    // Both dimensions must exceed 1, so the shrink never goes below zero.
                    if (this.RenderSize.Height > 1)
                    {
                        this.RenderSize = new System.Windows.Size(this.RenderSize.Width - 1, this.RenderSize.Height - 1);
                    }
                }
                // Page 1 disables previous and the last page disables next.
                up.IsEnabled = pageindex > 1;
                down.IsEnabled = pageindex < TotalPage;
                if (pageindex <= 1)
                {
                    // Each icon path comes from an application resource whose string form must
                    // parse as an absolute Uri; a missing key makes ToString throw
                    // NullReferenceException.
                    LeftImg.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(Application.Current.Resources["LeftIcon"].ToString()));

                }
                else
                {
                    LeftImg.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(Application.Current.Resources["LeftFullIcon"].ToString()));
                }
                // In this branch pageindex lies between 1 and TotalPage, so TotalPage > 0 always
                // holds and the last page gets RightNullIcon.
                if (pageindex >= TotalPage && TotalPage > 0)
                {
                    RightImg.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(Application.Current.Resources["RightNullIcon"].ToString()));

                }
                else
                {
                    RightImg.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(Application.Current.Resources["RightIcon"].ToString()));
                }
            }
        }
        #endregion
        /// <summary>
        /// Depth-first, pre-order walk that collects every T and keeps descending below a match, so
        /// nested T elements are included. Any exception discards what was gathered and returns
        /// null; callers, including the recursion, skip a null result.
        /// </summary>
        private List<T> FindVisualChild<T>(DependencyObject obj) where T : DependencyObject
        {
            try
            {
                List<T> childList = new List<T>();
                int childrenCount = VisualTreeHelper.GetChildrenCount(obj);
                for (int i = 0; i < childrenCount; i++)
                {
                    var child = VisualTreeHelper.GetChild(obj, i);
                    if (child is T)
                    {
                        childList.Add((T)child);
                        var childChildList = FindVisualChild<T>(child);
                        if (childChildList != null)
                        {
                            childList.AddRange(childChildList);
                        }

                    }
                    else
                    {
                        var childChildList = FindVisualChild<T>(child);
                        if (childChildList != null)
                        {
                            childList.AddRange(childChildList);
                        }

                    }
                }

                return childList;
            }
            catch (Exception)
            {
                
                return null;
            }
        }


        #region 根据控件名称查找控件

    

        /// <summary>
        /// 根据控件名称查找控件
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="parent"></param>
        /// <param name="childName"></param>
        /// <returns></returns>
        public T FindChild<T>(DependencyObject parent, string childName) where T : DependencyObject
        {
            // Returns the first T in depth-first order whose Name equals childName, or the first T
            // reached when childName is null or empty. A null parent or no match gives null. A
            // non-T subtree is searched fully before later siblings.
            if (parent == null)
            {
                return null;
            }
            T child = default(T);
            int numOfChildren = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < numOfChildren; i++)
            {
                DependencyObject current = VisualTreeHelper.GetChild(parent, i);
                if (!(current is T))
                {
                    child = this.FindChild<T>(current, childName);
                    if (child == null)
                    {
                        continue;
                    }
                    break;
                }
                else if (!string.IsNullOrEmpty(childName))
                {
                    FrameworkElement frameworkElement = current as FrameworkElement;
                    if (frameworkElement != null && frameworkElement.Name == childName)
                    {
                        child = (T)current;
                        break;
                    }
                    child = this.FindChild<T>(current, childName);
                    if (child == null)
                    {
                        continue;
                    }
                    break;
                }
                else
                {
                    // With no name, the first T found ends the search without looking inside it.
                    child = (T)current;
                    break;
                }
            }
            return child;
        }


        #endregion


        /// <summary>
        /// Behaves like the previous-page handler but is attached as MouseLeftButtonUp; it shares
        /// CurPage, curpage and AfterUpAction with it.
        /// </summary>
        private void upnew_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (CurPage > 1)
            {
                //上一页
                curpage.Text = (--CurPage).ToString();


                ListPage(CurPage);
                if (AfterUpAction != null)
                {
                    AfterUpAction();
                }
            }
        }

        /// <summary>
        /// Behaves like the next-page handler, sharing CurPage, curpage and AfterDownAction.
        /// </summary>
        private void downnew_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (CurPage < TotalPage)
            {
                curpage.Text = (++CurPage).ToString();

                //下一页
                ListPage(CurPage);
                if (AfterDownAction != null)
                {
                    AfterDownAction();
                }
            }
        }
    }

}
