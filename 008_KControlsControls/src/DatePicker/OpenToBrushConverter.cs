/*
 * Maps the open flag to a black brush when true and a transparent brush when false; ConvertBack is
 * not supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace K.Controls.Controls.DatePicker
{
	public class OpenToBrushConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if ((bool)value == false)
			{
                return Brushes.Transparent;
            }
			return Brushes.Black;
		}
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
