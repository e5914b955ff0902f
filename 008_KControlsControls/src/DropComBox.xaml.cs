/*
 * Shows a set of options as a row of radio buttons followed by a combo box that holds the
 * overflow, and marks one option as chosen through DropInfo.Check. Setting ItemsSource, in code or
 * through a binding, stores the sequence in list and runs Calc. Calc splits the items at ShowSize,
 * sizes the combo box and the buttons from Width, and checks the item whose Name equals ComText.
 * Radio-button clicks and combo-box selections clear Check on every DropInfo and set it on the
 * chosen item. They then recolor the combo box's arrow and background from application resources
 * and report ComValue through SelectValueChanged. IsLoadData keeps that callback from firing while
 * Calc or a radio click changes the selection from code.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace K.Controls.Controls
{
    /// <summary>
    /// DropComBox.xaml 的交互逻辑
    /// </summary>
    public partial class DropComBox : UserControl
    {
        bool flag = false;
        public DropComBox()
        {
            InitializeComponent();
        }
        /// <summary>
        /// 数据集合
        /// </summary>
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set
            {
                SetValue(ItemsSourceProperty, value);
                // Runs only when the property is set from code. A data binding sets the dependency
                // property directly, and the change callback then sets list and runs Calc. The value must also be an
                // IEnumerable<object>, or this cast throws.
                list = (IEnumerable<object>)value;
                Calc();
            }
        }
        /// <summary>
        /// Holds the current items as a sequence of object. It is null when ItemsSource is null or
        /// is not an IEnumerable&lt;object&gt;; a List&lt;int&gt;, for example, does not convert,
        /// because covariance does not apply to value types. Code that needs DropInfo members runs
        /// only when this is also an IEnumerable&lt;DropInfo&gt;.
        /// </summary>
        IEnumerable<object> list = null;

        public static readonly DependencyProperty ItemsSourceProperty =
           DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(DropComBox), new FrameworkPropertyMetadata(null, OnPropertyChanged));

        /// <summary>
        ///选中值改变事件
        /// </summary>
        public Action<object> SelectValueChanged;

        /// <summary>
        /// 显示控件数量
        /// </summary>
        public int ShowSize
        {
            get { return (int)GetValue(ShowSizeProperty); }
            set { SetValue(ShowSizeProperty, value); }
        }

        /// <summary>
        /// The default of 1 gives one radio button, with every other item in the combo box. Calc
        /// divides by ShowSize in double arithmetic, so 0 yields infinite or NaN widths rather than
        /// an exception.
        /// </summary>
        public static readonly DependencyProperty ShowSizeProperty =
            DependencyProperty.Register("ShowSize", typeof(int), typeof(DropComBox), new PropertyMetadata(1));

        /// <summary>
        ///下拉框宽度
        /// </summary>
        public int ComWidth
        {
            get { return (int)GetValue(ComWidthProperty); }
            set { SetValue(ComWidthProperty, value); }
        }

        /// <summary>
        /// With 0, Calc derives the combo box width from the control's Width; any other value is
        /// used as that width directly.
        /// </summary>
        public static readonly DependencyProperty ComWidthProperty =
            DependencyProperty.Register("ComWidth", typeof(int), typeof(DropComBox), new PropertyMetadata(0));

        /// <summary>
        /// 选中项文字
        /// </summary>
        public string ComText
        {
            get { return (string)GetValue(ComTextProperty); }
            set { SetValue(ComTextProperty, value); }
        }

        /// <summary>
        /// The Name of the item Calc should check. An empty string leaves every item unchecked, and
        /// no code here writes it after a user selection.
        /// </summary>
        public static readonly DependencyProperty ComTextProperty =
            DependencyProperty.Register("ComText", typeof(string), typeof(DropComBox), new PropertyMetadata(""));

        /// <summary>
        /// 选中项值
        /// </summary>
        public string ComValue
        {
            get
            {
                // Returns the Value of the first checked DropInfo. The stored
                // ComValue is used only when nothing is checked or the items are not DropInfo.
                // Bindings read the stored value and never this getter.
                if (list as IEnumerable<DropInfo> != null)
                {
                    var item =( list as IEnumerable<DropInfo>).Where(x => x.Check == true).FirstOrDefault();
                    if (item != null)
                    {
                        return item.Value;
                    }
                    return (string)GetValue(ComValueProperty);
                }

                return (string)GetValue(ComValueProperty);
            }
            set { SetValue(ComValueProperty, value); }
        }

        public static readonly DependencyProperty ComValueProperty =
            DependencyProperty.Register("ComValue", typeof(string), typeof(DropComBox), new PropertyMetadata(""));
        /// <summary>
        /// 同一组
        /// </summary>
        public string GroupName
        {
            get { return (string)GetValue(GroupNameProperty); }
            set { SetValue(GroupNameProperty, value); }
        }

        public static readonly DependencyProperty GroupNameProperty =
            DependencyProperty.Register("GroupName", typeof(string), typeof(DropComBox), new PropertyMetadata(""));

        public static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctl = d as DropComBox;
            if (ctl != null)
            {
                // A value that is not an IEnumerable<object> leaves list null, and Calc then
                // clears both item hosts.
                ctl.list = e.NewValue as IEnumerable<object>;
                ctl.Calc();
            }
        }

        /// <summary>
        /// The first ShowSize items become radio buttons and the rest go into the drop-down. With 5
        /// items and ShowSize 3, that is 3 buttons and 2 drop-down entries. With Count at or below
        /// ShowSize, every item becomes a radio button and the drop-down is empty.
        /// </summary>
        private void Calc()
        {

            // IsLoadData stays true for the whole rebuild, so selection changes made here do not
            // reach SelectValueChanged.
            IsLoadData = true;
            if (list == null)
            {
                cblist.ItemsSource = null;
                itemscontrol.ItemsSource = null;
                IsLoadData = false;
                return;
            }
            // Count() walks the whole sequence. Take and Skip are deferred, so list1 and list2
            // enumerate list again each time they are read.
            if (list.Count() > ShowSize)
            {
                var list1 = list.Take(ShowSize);
                var list2 = list.Skip(ShowSize);
                itemscontrol.ItemsSource = list1;
                cblist.ItemsSource = list2;
                // Count exceeds ShowSize in this branch, so list2 holds at least one item and
                // First does not throw.
                cblist.Text = list2.First().ToString();
                if (ComWidth == 0)
                {
                    // Splits the control's width, less a 10-unit margin, into ShowSize + 1 equal
                    // shares and gives one share to the combo box. With Width 410 and ShowSize 3,
                    // that is (410 - 10) / 4 = 100.
                    cblist.Width = (this.Width - 10) / (ShowSize + 1);
                }
                else
                {
                    cblist.Width = ComWidth;
                }
                double newwidth = double.NaN;
                // Drop-down entries get the combo width minus 70 when the combo is wider than 70,
                // and NaN (automatic size) otherwise. A combo 100 wide gives entries a width of
                // 30.
                if (cblist.Width > 70)
                {
                    newwidth = cblist.Width - 70;
                }
                // Must run after cblist.Width is set, because the button width is derived from it.
                CalcItemControlSize();
                if (list1 != null)
                {
                    foreach (object item in list1)
                    {
                        var item1 = item as DropInfo;
                        if (item1 != null)
                        {
                            // Every DropInfo in the button row receives the width
                            // CalcItemControlSize just computed.
                            item1.RadioWidth = RadioWidth;
                            // An item is checked only when ComText is non-empty and equals its
                            // Name; every other button item is unchecked.
                            if (!string.IsNullOrEmpty(ComText) && item1.Name == ComText)
                            {
                                item1.Check = true;
                                if (list as IEnumerable<DropInfo> != null)
                                {
                                    // The item whose Index is one less than the checked item's
                                    // also gets BdWidth 0. The match is by the DropInfo Index
                                    // property, not by position in list.
                                    var dropinfo = (list as IEnumerable<DropInfo>).Where(x => x.Index == (item1.Index - 1)).FirstOrDefault();
                                    if (dropinfo != null)
                                    {
                                        dropinfo.BdWidth = 0;
                                    }
                                }
                            }
                            else
                            {
                                item1.Check = false;
                            }
                        }
                    }

                }
               
                    if (list2 != null)
                    {
                        // When ComText is empty, drop-down entries keep their Check and WidthEx
                        // values unchanged.
                        if (!string.IsNullOrEmpty(ComText))
                        {
                            foreach (object item in list2)
                            {
                                var item1 = item as DropInfo;
                                if (item1 != null)
                                {
                                    item1.WidthEx = newwidth;
                                    if (item1.Name == ComText)
                                    {
                                        item1.Check = true;
                                        // Because IsLoadData is still true, the SelectionChanged
                                        // this assignment raises does not report a value.
                                        cblist.SelectedItem = item1;
                                        if (list as IEnumerable<DropInfo> != null)
                                        {
                                            // When the chosen item is in the drop-down, the last
                                            // radio button is the one whose border goes to 0.
                                            var dropinfo = (list as IEnumerable<DropInfo>).Take(ShowSize).LastOrDefault();
                                            if (dropinfo != null)
                                            {
                                                dropinfo.BdWidth = 0;
                                            }
                                        }
                                        // Called directly with null arguments to recolor the combo
                                        // box for the checked entry; IsLoadData is still true, so
                                        // SelectValueChanged is not raised.
                                        cblist_SelectionChanged(null, null);
                                    }
                                    else
                                    {
                                        item1.Check = false;

                                    }
                                }

                            }
                        }

                    }

                // Reapplies the combo box coloring for its current selection once the rebuild is
                // done.
                UserControl_Loaded(null, null);
            }
            else
            {
                // All items fit as radio buttons. The combo box is emptied, and no item's Check or
                // RadioWidth is changed in this branch.
                itemscontrol.ItemsSource = list;
                cblist.ItemsSource = null;
            }
            FindVisualChild<RadioButton>(this);
            IsLoadData = false;
        }
        private double RadioWidth = 100;
        private void CalcItemControlSize()
        {
            // Shares the width left after the combo box, a 20-unit margin and 2 units per button
            // equally among the buttons. With Width 410, a 100-wide combo and ShowSize 3: (410 -
            // 100 - 20 - 6) / 3 ≈ 94.67.
            RadioWidth = (this.Width - cblist.Width - 20 - ShowSize * 2) / ShowSize;
        }

        private void RadioButton_Click(object sender, RoutedEventArgs e)
        {
            FrameworkElement rbtn = sender as FrameworkElement;
            if (rbtn != null)
            {
                var item1 = rbtn.DataContext as DropInfo;
                if (item1 != null)
                {
                    IsLoadData = true;
                    // Resets the combo box to its first entry while IsLoadData is set, so the
                    // SelectionChanged this may cause does not report. It runs before the loop
                    // below because that handler checks the combo's item; the loop then clears it
                    // again and checks the clicked one.
                    cblist.SelectedIndex = 0;
                    IsLoadData = false;
                    if (list as IEnumerable<DropInfo> != null)
                    {
                        foreach (var item in list as IEnumerable<DropInfo>)
                        {
                            item.Check = false;
                        }
                        item1.Check = true;

                        var dropinfo = (list as IEnumerable<DropInfo>).Where(x => x.Index == (item1.Index - 1)).FirstOrDefault();
                        if (dropinfo != null)
                        {
                            dropinfo.BdWidth = 0;
                        }
                    }
                }


            }
            // FindChild returns null until cblist's template has been applied, and the null checks
            // cover that case. Here the combo's highlight is removed because the choice is now a
            // radio button.
            var path = FindChild<System.Windows.Shapes.Path>(cblist, "arrow");
            if (path != null)
            {
                path.Fill = Application.Current.Resources["PaymentTbForBrush"] as SolidColorBrush;
            }
            var border = FindChild<System.Windows.Controls.Border>(cblist, "bdback");
            if (border != null)
            {
                border.Background = new SolidColorBrush(Colors.Transparent);
            }
            if (SelectValueChanged != null)
            {
                // Raised even when the sender carries no DropInfo; ComValue then falls back to the
                // stored value.
                SelectValueChanged(ComValue);
            }

        }
        /// <summary>
        ///选中项改变事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cblist_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Also called directly with null arguments from Calc and rbbtn_MouseLeftButtonUp. It
            // reads only cblist.SelectedItem, so it works without its arguments.
            var SeletedItem = cblist.SelectedItem as DropInfo;
            if (SeletedItem != null)
            {
                if (list as IEnumerable<DropInfo> != null)
                {
                    foreach (var item in list as IEnumerable<DropInfo>)
                    {
                        item.Check = false;
                    }
                    SeletedItem.Check = true;
                    // With an item chosen in the drop-down, the last radio button is given no
                    // border.
                    var dropinfo = (list as IEnumerable<DropInfo>).Take(ShowSize).LastOrDefault();
                    if (dropinfo != null)
                    {
                        dropinfo.BdWidth = 0;
                    }
                    var path = FindChild<System.Windows.Shapes.Path>(cblist, "arrow");
                    if (path != null)
                    {
                        path.Fill = Application.Current.Resources["CommonWhiteBrush"] as SolidColorBrush;
                    }
                    var border = FindChild<System.Windows.Controls.Border>(cblist, "bdback");
                    if (border != null)
                    {
                        border.Background = Application.Current.Resources["MainBtnBackBrush"] as SolidColorBrush;
                    }
                }

                // Reports only selections the user made; during Calc and radio clicks IsLoadData
                // is true.
                if (!IsLoadData)
                {
                    if (SelectValueChanged != null)
                    {
                        SelectValueChanged(ComValue);
                    }
                }
            }
            else
            {
                // With no DropInfo selected, the combo box loses its highlight.
                var path = FindChild<System.Windows.Shapes.Path>(cblist, "arrow");
                if (path != null)
                {
                    path.Fill = Application.Current.Resources["PaymentTbForBrush"] as SolidColorBrush;
                }
                var border = FindChild<System.Windows.Controls.Border>(cblist, "bdback");
                if (border != null)
                {
                    border.Background = new SolidColorBrush(Colors.Transparent);
                }
            }
        }
        bool IsLoadData = false;

        /// <summary>
        /// Colors the combo box by its current item: highlighted only when a DropInfo is selected
        /// and checked, plain in every other case. Calc calls it with null arguments after each
        /// rebuild.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            var SeletedItem = cblist.SelectedItem as DropInfo;
            if (SeletedItem != null)
            {
                if (SeletedItem.Check)
                {
                    var path = FindChild<System.Windows.Shapes.Path>(cblist, "arrow");
                    if (path != null)
                    {
                        path.Fill = Application.Current.Resources["CommonWhiteBrush"] as SolidColorBrush;
                    }
                    var border = FindChild<System.Windows.Controls.Border>(cblist, "bdback");
                    if (border != null)
                    {
                        border.Background = Application.Current.Resources["MainBtnBackBrush"] as SolidColorBrush;
                    }
                }
                else
                {
                    var path = FindChild<System.Windows.Shapes.Path>(cblist, "arrow");
                    if (path != null)
                    {
                        path.Fill = Application.Current.Resources["PaymentTbForBrush"] as SolidColorBrush;
                    }
                    var border = FindChild<System.Windows.Controls.Border>(cblist, "bdback");
                    if (border != null)
                    {
                        border.Background = new SolidColorBrush(Colors.Transparent);
                    }
                }
            }
            else
            {
                var path = FindChild<System.Windows.Shapes.Path>(cblist, "arrow");
                if (path != null)
                {
                    path.Fill = Application.Current.Resources["PaymentTbForBrush"] as SolidColorBrush;
                }
                var border = FindChild<System.Windows.Controls.Border>(cblist, "bdback");
                if (border != null)
                {
                    border.Background = new SolidColorBrush(Colors.Transparent);
                }

            }
        }

        /// <summary>  
        /// 查找具有特定类型的路由元素 可以跨多层
        /// </summary>  
        /// <typeparam name="T">特定类型</typeparam>  
        /// <param name="obj">路由元素对象</param>  
        /// <returns>该类型的元素集合</returns>  
        private List<T> FindVisualChild<T>(DependencyObject obj) where T : DependencyObject
        {
            // Collects, depth first, every visual descendant of type T, including descendants of
            // matches. Any exception makes it return null instead of a partial list.
            try
            {
                List<T> childList = new List<T>(); int childrenCount = VisualTreeHelper.GetChildrenCount(obj);
                for (int i = 0; i < childrenCount; i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                    if (child is T)
                    {
                        childList.Add((T)child);
                        List<T> childOfChildren = FindVisualChild<T>(child);
                        if (childOfChildren != null)
                        {
                            childList.AddRange(childOfChildren);
                        }
                    }
                    else
                    {
                        List<T> childOfChildren = FindVisualChild<T>(child);
                        if (childOfChildren != null)
                        {
                            childList.AddRange(childOfChildren);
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
        /// <summary>
        /// Searches depth first for the first descendant of type T whose Name equals childName, or
        /// the first of type T when childName is empty. Children are visited in index order, so the
        /// earliest match in that order wins. It returns null when parent is null or nothing
        /// matches.
        /// </summary>
        public T FindChild<T>(DependencyObject parent, string childName) where T : DependencyObject
        {
            // 如果传入就空，则返回空
            if (parent == null)
            {
                return null;
            }

            T foundChild = null;
            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childrenCount; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                // 若果子不是所需类型，则使用递归查找
                if (child as T == null)
                {
                    foundChild = FindChild<T>(child, childName);
                    // If the child is found, break so we do not overwrite the found child.  
                    if (foundChild != null) break;
                }
                else if (!string.IsNullOrEmpty(childName))
                {
                    // If the child's name is set for search  
                    FrameworkElement frameworkElement = child as FrameworkElement;
                    if (frameworkElement != null && frameworkElement.Name == childName)
                    {
                        // if the child's name is of the request name  
                        foundChild = (T)child;
                        break;
                    }
                    else
                    {


                        // 继续查找
                        foundChild = FindChild<T>(child, childName);
                        

                        // If the child is found, break so we do not overwrite the found child  
                        if (foundChild != null) break;
                    }
                }
                else
                {
                    // child element found.  
                    foundChild = (T)child;
                    break;
                }
            }

            return foundChild;
        }

        /// <summary>
        /// 鼠标抬起
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbbtn_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            FrameworkElement rbtn = sender as FrameworkElement;
            if (rbtn != null)
            {
                var item1 = rbtn.DataContext as DropInfo;
                if (item1 != null)
                {
                    // If the clicked item is already the combo's selection, setting SelectedItem
                    // again raises no SelectionChanged. Comparing hash codes detects that case,
                    // and the handler is then called directly to recolor and report.
                    var selhashcode = cblist.SelectedItem == null ? (int?)null : cblist.SelectedItem.GetHashCode();
                    var hascode = item1.GetHashCode();
                    cblist.SelectedItem = item1;
                    if (selhashcode == hascode)
                    {
                        cblist_SelectionChanged(null, null);
                    }
                }
            }
        }
    }
    /// <summary>
    /// One option in the control. Name is matched against ComText, Value is what ComValue returns
    /// while the item is checked, and the width properties feed the layout bindings. Every property
    /// except Value raises PropertyChanged when set.
    /// </summary>
    public class DropInfo:INotifyPropertyChanged
    {
        int index;

        public int Index
        {
            get { return index; }
            set
            {
                index = value;
                this.OnPropertyChanged("Index");
            }
        }
        string name;

        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                this.OnPropertyChanged("Name");
            }
        }
        /// <summary>
        /// A plain auto-property with no change notification, so bindings do not see later changes
        /// to it.
        /// </summary>
        public string Value { get; set; }

        bool check;

        public bool Check
        {
            get { return check; }
            // Checking sets BdWidth to 0 and unchecking sets it to 2. The BdWidth notification is
            // raised before the one for Check.
            set { check = value;
                if (check == true)
                {
                    BdWidth = 0;
                }
                else
                {
                    BdWidth = 2;
                }
                this.OnPropertyChanged("Check"); }
        }

        /// <summary>
        /// Stays NaN until Calc assigns it, and WPF treats a NaN width as automatic sizing.
        /// </summary>
        double widthEx = double.NaN;

        public double WidthEx
        {
            get { return widthEx; }
            set { widthEx = value;

            this.OnPropertyChanged("WidthEx"); }
        }
        double radioWidth = 100;

        public double RadioWidth
        {
            get { return radioWidth; }
            set { radioWidth = value;
            this.OnPropertyChanged("RadioWidth");
            }
        }
        /// <summary>
        /// Starts at 2, the value that Check = false gives, so a new item begins with the unchecked
        /// border.
        /// </summary>
        double bdWidth = 2;

        public double BdWidth
        {
            get { return bdWidth; }
            set { bdWidth = value;
            this.OnPropertyChanged("BdWidth");
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            // Skips raising when there are no subscribers.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
