/*
 * Maps a 0 to 1 progress fraction to a sweep angle in degrees for WPF bindings, so 0.25 gives 90.
 * ConvertBack divides by 360 again.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace K.Updater.Convert
{
    /// <summary>
    /// 转换为360度进度值
    /// </summary>
    public class ProgressBar360Converter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var progress = (double)value;
            // Values at or above this threshold snap to a full 360 degrees.
            if (progress >= 0.9998999834060669)
            {
                return 360.0;
            }
            return 360 * progress;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (double)value / 360;
        }
    }
}
