/*
 * Shows every item while the picker is open. When it is closed, only the item whose index equals
 * the column's selected index is shown.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace K.Controls.Controls.DatePicker
{
	public class OpenOrSelectedToVisibilityConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			TumblerData tumblerData = values[0] as TumblerData;
			bool isOpen = (bool)values[1];
			// Expects values as [TumblerData, open flag, item index]; the casts throw if those two
			// slots are not a bool and an int.
			int selectedIndex = (int)values[2];

			if (isOpen || (tumblerData != null && selectedIndex == tumblerData.SelectedValueIndex))
			{
                return Visibility.Visible;
            }
			return Visibility.Hidden;
		}
		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
