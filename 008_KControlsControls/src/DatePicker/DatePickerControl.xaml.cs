/*
 * A wheel-style date picker whose Tumblers columns are used by position: 0 for year, 1 for month
 * and 2 for day, with item names such as "07月" that lose their suffix before parsing. Mouse
 * handlers on mainGrid find the column under the pointer through a visual-tree search by element
 * name. A wheel step moves one item. A drag moves the column's Canvas.Top, and release snaps it to
 * the nearest index. After each such change the handlers run UpdateDays (only when TakeISBool),
 * then UpdateDaysValueBySettlement (only when typeStr is "Settlement"), then Calc, and finally
 * ChangeAction. The oldselyear and oldselmonth fields hold the last year and month seen; Loaded
 * seeds them, and UpdateDays compares against them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Input;
using System.Threading;
using System.Globalization;

namespace K.Controls.Controls.DatePicker
{
    /// <summary>
    /// Visual-tree helpers that the picker uses to locate its columns and to test whether the
    /// pointer is over them.
    /// </summary>
    public static class ExtensionMethods
    {
        /// <summary>
        /// Returns the findIndex-th match, counted from zero, in depth-first visual order. A match
        /// is a T whose Name or AutomationId equals childName. With an empty childName it returns
        /// the first T met. For example, findIndex 1 skips the first "tumblerBorder" and returns
        /// the second. It returns null when there is no such match.
        /// </summary>
        public static T FindChild<T>(this DependencyObject parent, string childName, int findIndex) where T : DependencyObject
        {
            int foundCount = 0;
            return FindChild<T>(parent, childName, findIndex, ref foundCount);
        }
        /// <summary>
        /// foundCount is passed by ref so that matches counted in one branch carry over while later
        /// siblings and their subtrees are searched.
        /// </summary>
        static T FindChild<T>(DependencyObject parent, string childName, int findIndex, ref int foundCount) where T : DependencyObject
        {
            if (parent == null)
                return null;

            T foundChild = null;
            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childrenCount; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                T childType = child as T;
                if (childType == null)
                {
                    // A child that is not a T is searched into, so T elements nested inside other
                    // elements are still reached.
                    foundChild = FindChild<T>(child, childName, findIndex, ref foundCount);
                    if (foundChild != null) break;
                }
                else if (!string.IsNullOrEmpty(childName))
                {
                    var frameworkElement = child as FrameworkElement;
                    if (frameworkElement != null && (frameworkElement.Name == childName || System.Windows.Automation.AutomationProperties.GetAutomationId(frameworkElement) == childName))
                    {
                        if (foundCount == findIndex)
                        {
                            foundChild = (T)child;
                            break;
                        }
                        // A matching T that is not the wanted one is counted but not searched
                        // into, so matches nested inside it are never visited.
                        foundCount++;
                    }
                    else
                    {
                        // A T whose name does not match is searched into, because the named
                        // element may sit below it.
                        foundChild = FindChild<T>(child, childName, findIndex, ref foundCount);
                        if (foundChild != null) break;
                    }
                }
                else
                {
                    // With no name given, the first T reached in this depth-first order wins.
                    foundChild = (T)child;
                    break;
                }
            }

            return foundChild;
        }
        /// <summary>
        /// Takes the pointer position relative to the element and checks it against the element's
        /// rendered bounds, with the edges counted as inside. Elements drawn on top are not
        /// considered.
        /// </summary>
        public static Boolean ContainsMouse(this FrameworkElement grid)
        {
            Point mousePoint = Mouse.GetPosition(grid);
            return mousePoint.X >= 0 && mousePoint.X <= grid.ActualWidth && mousePoint.Y >= 0 && mousePoint.Y <= grid.ActualHeight;
        }
    }

    /// <summary>
    /// A Grid with SelectedValue and SelectedValueIndex dependency properties, both registered
    /// without metadata, so no change callback runs when they are set.
    /// </summary>
    internal class GridExtend : Grid, INotifyPropertyChanged
    {
        public object SelectedValue
        {
            get { return GetValue(SelectedValueProperty); }
            set { SetValue(SelectedValueProperty, value); }
        }
        public int SelectedValueIndex
        {
            get { return (int)GetValue(SelectedValueIndexProperty); }
            set { SetValue(SelectedValueIndexProperty, value); }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        public static readonly DependencyProperty SelectedValueIndexProperty = DependencyProperty.Register("SelectedValueIndex", typeof(int), typeof(GridExtend));
        public static readonly DependencyProperty SelectedValueProperty = DependencyProperty.Register("SelectedValue", typeof(object), typeof(GridExtend));
    }

    public partial class DatePickerControl : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Invoked after every wheel step over a column and every mouse release that ends a drag,
        /// once the day lists have been recomputed.
        /// </summary>
        public Action ChangeAction;
        /// <summary>
        /// Receives the Name of the column's selected item on mouse release, taken before the
        /// release moves the selection to its new index.
        /// </summary>
        public Action<string> ClickItemAction;
        public event PropertyChangedEventHandler PropertyChanged;

        public DatePickerControl()
        {
            InitializeComponent();
        }

        #region 取值

        public List<object> SelectedValues
        {
            get
            {
                // Builds a new list on each read, one entry per column in Tumblers order.
                List<object> selectedValues = new List<object>();
                foreach (var tumbler in Tumblers)
                {
                    selectedValues.Add(tumbler.SelectedValue);
                }
                return selectedValues;
            }
            private set
            {
                // Pairs columns and values by position, and any extra on either side is ignored.
                // Each value is located with IndexOf in that column's Values, so a value that is
                // not found, or is not a DataEx, leaves that column unchanged.
                for (int i = 0; i < Tumblers.Count && i < value.Count; i++)
                {
                    int index = Tumblers[i].Values.ToList().IndexOf(value[i] as DataEx);
                    if (index >= 0)
                        Tumblers[i].SelectedValueIndex = index;
                }
                this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("SelectedValues"));
            }
        }

        #endregion

        #region 是否打开控件
        bool open;
        public bool IsOpen
        {
            // AlwaysOpen forces the getter to true whatever was stored.
            get { return open || AlwaysOpen; }
            set
            {
                // The stored flag also absorbs AlwaysOpen, and PropertyChanged is raised only when
                // the stored flag actually changes.
                bool newOpen = value || AlwaysOpen;
                if (open != newOpen)
                {
                    open = newOpen;
                    this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsOpen"));
                }
            }
        }
        #endregion

        #region TumblerDate元组
        public List<TumblerData> Tumblers { get { return (List<TumblerData>)GetValue(TumblersProperty); } set { SetValue(TumblersProperty, value); } }
        // Using a DependencyProperty as the backing store for Tumblers.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty TumblersProperty = DependencyProperty.Register("Tumblers", typeof(List<TumblerData>), typeof(DatePickerControl), new UIPropertyMetadata(null, OnTumblersPropertyChanged));
        /// <summary>
        /// Assigning a new Tumblers list calls TriggerUpdate on each of its columns.
        /// </summary>
        private static void OnTumblersPropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            foreach (TumblerData data in (source as DatePickerControl).Tumblers)
            {

                data.TriggerUpdate();
            }
        }
        #endregion

        #region AlwaysOpen
        /// <summary>
        /// When true the picker reports itself open at all times, and a mouse release also gives up
        /// the mouse capture.
        /// </summary>
        public bool AlwaysOpen { get { return (bool)GetValue(AlwaysOpenProperty); } set { SetValue(AlwaysOpenProperty, value); } }

        // Using a DependencyProperty as the backing store for AlwaysOpen.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty AlwaysOpenProperty = DependencyProperty.Register("AlwaysOpen", typeof(bool), typeof(DatePickerControl), new UIPropertyMetadata(false));
        #endregion
        /// <summary>
        /// Turns on UpdateDays, which rebuilds the month and day columns after a change to the year
        /// or month column.
        /// </summary>
        public bool TakeISBool { get { return (bool)GetValue(TakeISBoolProperty); } set { SetValue(TakeISBoolProperty, value); } }

        // Using a DependencyProperty as the backing store for TakeISBool.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty TakeISBoolProperty = DependencyProperty.Register("TakeISBool", typeof(bool), typeof(DatePickerControl), new UIPropertyMetadata(false));



        private void Tumbler_PreviewMouseWheel(Grid tumbler, MouseWheelEventArgs e)
        {
            if (tumbler != null)
            {
                TumblerData data = tumbler.Tag as TumblerData;
                // A positive Delta (wheel away from the user) steps to the previous item and a
                // negative one to the next. A step past either end is dropped; for example, index
                // 0 with Delta 120 gives -1, which is rejected.
                int target = data.SelectedValueIndex + (e.Delta > 0 ? -1 : 1);
                if (target >= 0 && target < data.Values.Count)
                    data.SelectedValueIndex = target;
                // The recompute chain runs even when the index did not change. Calc runs last so
                // that day visibility reflects any lists rebuilt before it.
                UpdateDays();
                UpdateDaysValueBySettlement();
                Calc();
                ChangeAction?.Invoke();
            }
        }

        private void mainGrid_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // The first press opens the picker and captures the mouse, so that a later press
            // outside mainGrid still arrives here and closes it. A press inside while captured
            // starts a new drag.
            if (!mainGrid.IsMouseCaptured)
            {
                IsOpen = true;
                mainGrid.CaptureMouse();
                StartDrag();
            }
            else if (mainGrid.ContainsMouse())
            {
                StartDrag();
            }
            else
            {
                mainGrid.ReleaseMouseCapture();
                IsOpen = false;
            }
        }
        Grid dragTumbler;
        /// <summary>
        /// Records the column under the pointer, the press position and the column's current
        /// Canvas.Top; the mouse-move handler then adds the vertical travel to that Top.
        /// </summary>
        void StartDrag()
        {
            dragTumbler = getTargetTumbler();
            dragPt = Mouse.GetPosition(mainGrid);
            if (dragTumbler != null)
                originalDragOffset = Canvas.GetTop(dragTumbler);
        }
        Point dragPt = new Point(0, 0);
        double originalDragOffset;
        private void mainGrid_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            Grid tumbler = getTargetTumbler();
            // Wheel input is ignored while the picker is closed or the pointer is not over a
            // column.
            if (tumbler != null && IsOpen)
                Tumbler_PreviewMouseWheel(tumbler, e);
        }

        private void mainGrid_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (dragTumbler != null)
            {
                // Canvas.Top is negated so that it counts how far the column has scrolled up.
                double currentOffset = -Canvas.GetTop(dragTumbler);
                Point pt = Mouse.GetPosition(mainGrid);
                // An unmoved pointer means a click, so its distance from mainGrid's vertical
                // centre is added and the clicked row becomes the target.
                if (pt.Equals(dragPt))
                    currentOffset += (pt.Y - mainGrid.ActualHeight / 2);
                TumblerData data = dragTumbler.Tag as TumblerData;
				if (data?.SelectedValue != null)
				{
                    ClickItemAction?.Invoke(((DataEx)data.SelectedValue)?.Name);
                }
                double itemHeight = dragTumbler.ActualHeight / data.Values.Count;
                // The +2 matches the converter, which places the selected item two rows below the
                // top. For example, with itemHeight 85 and Top -170, 170/85 + 2 gives index 4. A
                // click 87.5 px below the centre instead gives (170 + 87.5)/85 + 2, about 5.03,
                // which rounds to 5.
                int newSelectedValueIndex = (int)Math.Round(currentOffset / itemHeight + 2);
                // The result is clamped to 0 through Count-1, so a drag past either end selects
                // the first or last item.
                data.SelectedValueIndex = Math.Min(Math.Max(0, newSelectedValueIndex), data.Values.Count - 1);
                dragTumbler = null;
                UpdateDays();
                UpdateDaysValueBySettlement();
                Calc();
                ChangeAction?.Invoke();
            }
            // Without AlwaysOpen the capture is kept after release, so the next press outside the
            // grid closes the picker.
            if (mainGrid.IsMouseCaptured && AlwaysOpen)
                mainGrid.ReleaseMouseCapture();
        }

        private void mainGrid_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (Mouse.LeftButton == MouseButtonState.Pressed && dragTumbler != null)
            {
                Point pt = Mouse.GetPosition(mainGrid);
                double offset = pt.Y - dragPt.Y;
                // Clearing the animation that the offset converter started is required, because an
                // active animation would otherwise override the SetTop on the next line.
                dragTumbler.BeginAnimation(Canvas.TopProperty, null);
                Canvas.SetTop(dragTumbler, originalDragOffset + offset);
            }
        }

        /// <summary>
        /// Tests each "tumblerBorder" in visual order, one per column, and returns the "itemsGrid"
        /// inside the first one under the pointer, or null when none is.
        /// </summary>
        Grid getTargetTumbler()
        {
            Grid itemsGrid = null;
            for (int i = 0; i < Tumblers.Count; i++)
            {
                Border tumblerBorder = mainGrid.FindChild<Border>("tumblerBorder", i);
                if (tumblerBorder != null && tumblerBorder.ContainsMouse())
                {
                    itemsGrid = tumblerBorder.FindChild<Grid>("itemsGrid", 0);
                    break;
                }
            }
            return itemsGrid;
        }

        public string oldmonth = "";
        /// <summary>
        /// Numeric year and month last seen, without the 年/月 suffix. UpdateDays compares the
        /// current selection against these to decide whether to rebuild.
        /// </summary>
        public string oldselyear = "";
        public string oldselmonth = "";
        /// <summary>
        /// Year and month come from the arguments, or, when those are blank, from the selected
        /// names. The day count comes from the current UI culture's calendar. Days past that count
        /// are marked invisible. For example, 2023 with 02 gives 28, so 29 to 31 are hidden and a
        /// selected index of 30 becomes 27.
        /// </summary>
        public void Calc(string year = null, string month = null)
        {
            if (Tumblers != null && Tumblers.Count >= 3)
            {
                if (string.IsNullOrWhiteSpace(year))
                    year = (Tumblers[0].SelectedValue as DataEx)?.Name.Replace("年", "");
                if (string.IsNullOrWhiteSpace(month))
                    month = (Tumblers[1].SelectedValue as DataEx)?.Name.Replace("月", "");
                //判断当天那个月有31天否
                int day = Thread.CurrentThread.CurrentUICulture.Calendar.GetDaysInMonth(Convert.ToInt32(year), Convert.ToInt32(month));
                foreach (DataEx item in Tumblers[2].Values)
                {
                    if (int.Parse(item.Name.Replace("日", "")) > day)
                    {
                        item.IsVisual = false;
                        if (Tumblers[2].SelectedValueIndex > day - 1)
                        {
                            // day - 1 is the position of the last valid day only when the day list
                            // starts at 01.
                            Tumblers[2].SelectedValueIndex = day - 1;
                        }
                    }
                    else
                    {
                        item.IsVisual = true;
                    }
                }
            }
        }

       /// <summary>
       /// 更改日.简
       /// </summary>
        public void UpdateDays()
        {
            // Works out which column the pointer is over at the time of the call: column 0 marks a
            // year change, column 1 a month change, and any other column neither. The loop stops
            // at the first column under the pointer.
            if (TakeISBool)
            {
                bool isChangeMounth = false;
                bool isChangeYear = false;
                for (int i = 0; i < Tumblers.Count; i++)
                {
                    Border tumblerBorder = mainGrid.FindChild<Border>("tumblerBorder", i);
                    if (tumblerBorder != null && tumblerBorder.ContainsMouse())
                    {
                        if (i == 0)
                        {
                            isChangeYear = true;
                        }
                        else if (i == 1)
                        {
                            isChangeMounth = true;
                            break;
                        }
                        break;
                    }
                }
                string selmonthu = (Tumblers[1].SelectedValue as DataEx)?.Name.Replace("月", "");
                // Uses the year and month selected at entry. On a year change into January, this
                // count sizes the new day list.
                int day = DateTime.DaysInMonth(Convert.ToInt32((Tumblers[0].SelectedValue as DataEx)?.Name.Replace("年", "")), Convert.ToInt32(selmonthu));
                if (isChangeMounth)
                {
                    // Rebuilds the day list only when the selected month differs from the last one
                    // seen.
                    if (selmonthu != oldselmonth||selmonthu!= oldselmonth)
                    {
                        Tumblers[2].Values.Clear();
                        int sd = DateTime.Now.Day;
                        string sndmu = string.Format("{0:d2}", DateTime.Now.Month);
                        // Both strings are two-digit, for example "07", so the comparison works
                        // only when the month names are zero-padded.
                        if (selmonthu != sndmu)
                        {
                            int xh = 0;
                            for (int n = 1; n <= day; n++)
                            {
                                // When the selected month is the current month minus two, only
                                // today's day number and later are listed, re-indexed from 0. For
                                // example, on 15 July with 05 selected, the list is 15 to 31. Any
                                // other month lists every day.
                                if (n >= Convert.ToInt32(sd) || Convert.ToInt32(selmonthu) != Convert.ToInt32(sndmu) - 2)
                                {
                                    DataEx df = new DataEx()
                                    {
                                        Index = xh
                                    };
                                    df.Name = string.Format("{0:d2}", n) + "日";
                                    Tumblers[2].Values.Add(df);
                                    xh++;
                                }
                            }
                        }
                        else
                        {
                            // For the current month, the list stops at today's date.
                            for (int n = 1; n <= day; n++)
                            {
                                if (n > Convert.ToInt32(sd))
                                {
                                    break;
                                }
                                DataEx df = new DataEx()
                                {
                                    Index = n - 1
                                };
                                df.Name = string.Format("{0:d2}", n) + "日";
                                Tumblers[2].Values.Add(df);
                            }
                        }
                        Tumblers[2].SelectedValueIndex = 0;
                        oldselmonth = (Tumblers[1].SelectedValue as DataEx)?.Name.Replace("月", "");
                    }
                }
                if (isChangeYear)
                {
                    string selyear = (Tumblers[0].SelectedValue as DataEx)?.Name.Replace("年", "");
                    if (selyear != oldselyear|| selyear != oldselyear)
                    {
                        int now = DateTime.Now.Day;
                        Tumblers[1].Values.Clear();
                        Tumblers[2].Values.Clear();
                        // A year change reduces the month column to a single month. If 12 was
                        // selected, the month becomes 01 with days up to today. Otherwise the
                        // month becomes 12 with days from today through December of the selected
                        // year. For example, on the 15th, 03 becomes 12 with days 15 to 31.
                        if (selmonthu == "12")
                        {
                            DataEx df = new DataEx()
                            {
                                Index = 0
                            };
                            df.Name = string.Format("{0:d2}", 1) + "月";
                            Tumblers[1].Values.Add(df);
                            for (int n = 1; n <= day; n++)//天
                            {
                                if (n > Convert.ToInt32(now))
                                {
                                    break;
                                }

                                DataEx df1 = new DataEx()
                                {
                                    Index = n - 1
                                };
                                df1.Name = string.Format("{0:d2}", n) + "日";
                                Tumblers[2].Values.Add(df1);

                            }
                        }
                        else
                        {
                            DataEx df = new DataEx()
                            {
                                Index = 0
                            };
                            df.Name = string.Format("{0:d2}", 12) + "月";
                            Tumblers[1].Values.Add(df);
                            int xh = 0;
                            int decDays = DateTime.DaysInMonth(Convert.ToInt32(selyear), 12);
                            for (int n = 1; n <= decDays; n++)//天
                            {
                                if (n >= Convert.ToInt32(now))
                                {
                                    DataEx df1 = new DataEx()
                                    {
                                        Index = xh
                                    };
                                    df1.Name = string.Format("{0:d2}", n) + "日";
                                    Tumblers[2].Values.Add(df1);
                                    xh++;
                                }
                            }
                        }
                        // Both columns reset to their first item. The remembered month then
                        // becomes that single remaining month.
                        Tumblers[2].SelectedValueIndex = 0;
                        Tumblers[1].SelectedValueIndex = 0;
                        oldselyear = (Tumblers[0].SelectedValue as DataEx)?.Name.Replace("年", "");
                        oldselmonth = (Tumblers[1].SelectedValue as DataEx)?.Name.Replace("月", "");
                    }
                }
            }
        }

        /// <summary>
        /// Only the exact value "Settlement" turns on UpdateDaysValueBySettlement.
        /// </summary>
        public string typeStr = string.Empty;

        /// <summary>
        /// Replaced by a fresh copy of the month and day values on each settlement run. The
        /// previous list is cleared first, so holders of the old reference see it empty.
        /// </summary>
        public IList<DataEx> months = new List<DataEx>();
        public IList<DataEx> days = new List<DataEx>();
        /// <summary>
        /// 通过类型为（Settlement）更改日期
        /// </summary>
        public void UpdateDaysValueBySettlement()
        {
            // Limits the month and day columns so that no date after today can be picked, and
            // restores the previous selection where it still fits.
            if (typeStr != "Settlement")
            {
                return;
            }
            if (Tumblers != null && Tumblers.Count >= 3)
            {
               
                string yeardf = (Tumblers[0].SelectedValue as DataEx)?.Name.Replace("年", "");
                string monthdf = (Tumblers[1].SelectedValue as DataEx)?.Name.Replace("月", "");
                string daydf = (Tumblers[2].SelectedValue as DataEx)?.Name.Replace("日", "");
              

                int yearNum = 1;
                // A name that fails to parse yields 0, because TryParse overwrites the out value.
                Int32.TryParse(yeardf, out yearNum);

                int monthNum = 1;
                Int32.TryParse(monthdf, out monthNum);
                int dayNum = 1;
              
                Int32.TryParse(daydf, out dayNum);
                //若果是今年就只要最大月到当月
                if (yearNum == DateTime.Now.Year)
                {
                    // For the current year the months run 01 to the current month. The list is
                    // rebuilt only when its count differs, and the selection is clamped. For
                    // example, in July with 09 selected, the index becomes 6, which is 07.
                    if (Tumblers[1].Values.Count != DateTime.Now.Month)
                    {
                        Tumblers[1].Values.Clear();
                        for (int n = 1; n <= DateTime.Now.Month; n++)
                        {
                            Tumblers[1].Values.Add(new DataEx() { Index = n - 1, Name = string.Format("{0:d2}", n) + "月" });
                        }
                        // SelType tells the offset converter to size the column by its item count.
                        Tumblers[1].SelType = "月";
                        if (monthNum > DateTime.Now.Month)
                        {
                            Tumblers[1].SelectedValueIndex = DateTime.Now.Month - 1;
                        }
                        else
                        {
                            Tumblers[1].SelectedValueIndex = monthNum - 1;
                        }
                    }
                }
                else
                {
                    if (yearNum != DateTime.Now.Year)
                    {
                        // Other years get all twelve months, and the previous month index is kept.
                        if (Tumblers[1].Values.Count != 12)
                        {
                            Tumblers[1].Values.Clear();
                            for (int n = 1; n <= 12; n++)
                            {
                                Tumblers[1].Values.Add(new DataEx() { Index = n - 1, Name = string.Format("{0:d2}", n) + "月" });
                            }
                            Tumblers[1].SelType ="月"; ;
                            Tumblers[1].SelectedValueIndex = monthNum - 1;
                        }
                    }

                }
                months.Clear();
                months = Tumblers[1].Values.ToList();

                //若是今年的当月只能到当前的天，否则为31天
                if (monthNum == DateTime.Now.Month && yearNum == DateTime.Now.Year)
                {
                    // In the current month of the current year, the days run 01 to today, and a
                    // selected day beyond today moves back to today.
                    int now = DateTime.Now.Day;
                    Tumblers[2].Values.Clear();
                    for (int n = 1; n <= 31; n++)//天
                    {
                        if (n > now)
                        {
                            if (dayNum > now)
                            {
                                Tumblers[2].SelType = "日";
                                Tumblers[2].SelectedValueIndex = now - 1;
                            }

                            break;
                        }
                        else
                        {
                            Tumblers[2].Values.Add(new DataEx() { Index = n - 1, Name = string.Format("{0:d2}", n) + "日" });
                        }
                    }
                }
                else
                {
                  
                    if (Tumblers[2].Values.Count != 30|| Tumblers[2].Values.Count != 31)
                    {
                        // Otherwise the days are rebuilt as 01 to 31, and Calc, which runs next in
                        // the handlers, hides those past the real month length.
                        Tumblers[2].Values.Clear();
                        for (int n = 1; n <= 31; n++)//天
                        {
                            Tumblers[2].Values.Add(new DataEx() { Index = n - 1, Name = string.Format("{0:d2}", n) + "日" });
                        }
                        // The previous day is restored only when the month number is below the
                        // current month's.
                        if (monthNum < DateTime.Now.Month)
                        {
                            Tumblers[2].SelType ="日";
                            Tumblers[2].SelectedValueIndex = dayNum - 1;
                        }
                    }
                }
                days.Clear();
                days = Tumblers[2].Values.ToList();
            }
        }

        private void thisCtrl_Loaded(object sender, RoutedEventArgs e)
        {

            // Sets IsOpen from AlwaysOpen and seeds the remembered year and month, so that the
            // first UpdateDays compares against the initial selection rather than empty strings.
            IsOpen = AlwaysOpen;
            oldselyear = (Tumblers[0].SelectedValue as DataEx)?.Name.Replace("年", "");
            oldselmonth = (Tumblers[1].SelectedValue as DataEx)?.Name.Replace("月", "");
            foreach (var data in Tumblers)
            {
                data.TriggerUpdate();
            }
           

        }
    }
}
