using System;
using System.Windows.Markup;
using System.Windows.Data;

namespace Veltabex.Wpf.MarkupExtensions
	{
	public class MatchConverter : IValueConverter
		{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
			{
			// Compares string forms, so a value of 3 matches the parameter "3". Two nulls also
			// match.
			return value?.ToString() == parameter?.ToString();
			}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
			{
            // Returns the parameter whatever the value, so it fits a checked radio button, and
            // throws when the parameter is null.
            return parameter.ToString();
			}
		}
	}
