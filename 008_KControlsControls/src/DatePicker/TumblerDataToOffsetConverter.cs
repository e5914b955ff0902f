/*
 * A multi-binding converter used for its side effects. It sizes a column's items grid and animates
 * the grid's Canvas.Top so the selected item sits two rows below the top, then passes values[2]
 * through unchanged. The drag handler's snap formula assumes this same two-row placement.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Animation;

namespace K.Controls.Controls.DatePicker
{
    public class TumblerDataToOffsetConverter : IMultiValueConverter
    {
       

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            Grid itemsGrid = values[0] as Grid;
            TumblerData data = itemsGrid.Tag as TumblerData;
            if (data != null)
            {
                // Month and day columns get 85 px per item, up to 12 and 31 rows. With more items
                // than that, the existing Height is kept.
                if (data.SelType == "月" && data.Values.Count == 12)
                {
                    itemsGrid.Height = 12 * 85;
                }
                else if (data.SelType == "月" && data.Values.Count < 12) {
                    itemsGrid.Height = data.Values.Count * 85;

                }
                
                if (data.SelType == "日" && data.Values.Count == 31)
                {
                    itemsGrid.Height = 31 * 85;
                }
                else if (data.SelType == "日" && data.Values.Count < 31)
                {
                    itemsGrid.Height = data.Values.Count * 85;
                }

                double itemHeight = itemsGrid.ActualHeight / data.Values.Count;

                // ActualHeight still holds the old size until layout runs again, so month and day
                // columns use the Height just set.
                if (itemsGrid.Height != itemsGrid.ActualHeight)
                {
                    if (data.SelType == "月" || data.SelType == "日")
                    {
                        itemHeight = itemsGrid.Height / data.Values.Count;
                    }
                }
                double offset = 0;
                if (string.IsNullOrEmpty(data.Seperator))
                {
                    // For example, index 5 with 85 px rows gives -255, and index 0 gives +170, the
                    // same value the formula produces for 0.
                    offset = data.SelectedValueIndex > 0 ? -(data.SelectedValueIndex - 2) * itemHeight : itemHeight * 2;
                }
                else {
                    // With a separator set, rows are fixed at 85 px, and 170 is two such rows.
                    offset = data.SelectedValueIndex > 0 ? -(data.SelectedValueIndex - 2) * 85 : 170;
                }
               

                DoubleAnimation animation = new DoubleAnimation();

                // Starts from the current Top, which may have been set by a drag, and animates to
                // the target over 100 ms.
                animation.From = Canvas.GetTop(itemsGrid);
                animation.To = offset;
                animation.Duration = new Duration(TimeSpan.FromMilliseconds(100));

                itemsGrid.BeginAnimation(Canvas.TopProperty, animation);
            }

            return values[2];
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        
    }
}
