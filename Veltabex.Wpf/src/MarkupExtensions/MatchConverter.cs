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
            // Returns the parameter only for a checked radio button, and then throws when the
            // parameter is null; an unchecked one leaves the source as it is.
            return (value as bool?) == true ? parameter.ToString() : Binding.DoNothing;
			}
		}
	}
