/*
 * Returns the highlight brush for a label whose item is its column's selected item, and the normal
 * text brush otherwise.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace K.Controls.Controls.DatePicker
{
    public class LabelForgroundConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Expects values as [item DataEx, column TumblerData, selected index]. Matching is by
            // Name. A null, an index of -1, or an index past the end falls back to the normal
            // brush, and both brushes are looked up by key in the application resources.
            if (values[0] != null && values[1] != null && values[2] != null && (int)values[2] != -1 && (values[1] as TumblerData).Values.Count> (int)values[2] && (values[0] as DataEx).Name == (values[1] as TumblerData).Values[(int)values[2]].Name)
            {
                return (Brush)Application.Current.Resources["MainStressForBrush"];
            }
            return (Brush)Application.Current.Resources["MainTextForBrush"];
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
