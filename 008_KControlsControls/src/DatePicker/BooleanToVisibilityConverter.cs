/*
 * Converts a bool to a Visibility, where any non-null converter parameter inverts the test;
 * ConvertBack is not supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace K.Controls.Controls.DatePicker
{
    public class BooleanToVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// 如果是true，而且参数为null返回Visibility.Visible，否则返回Visibility.Hidden
        /// 如果是false，而且参数不为null返回Visibility.Visible，否则返回Visibility.Hidden
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // && binds tighter than ||, so the result is Visible for true with no parameter or for
            // false with any non-null parameter, and Hidden otherwise; a value that is not a boxed
            // bool makes the cast throw.
            return (bool)value && parameter == null|| !(bool)value&&parameter!=null ? Visibility.Visible : Visibility.Hidden;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
   
}
