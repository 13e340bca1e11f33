using System;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Data;

namespace Veltabex.Wpf.MarkupExtensions
	{
	/// <summary>
	/// Maps null to NullValue and anything else to NotNullValue. NotNullValue defaults to Visible,
	/// the first enum value.
	/// </summary>
	public class NullToVisibilityConverter : IValueConverter
		{
		//===================================================================

		/// <summary>
		/// Visibility set if Null (by default Visibility.Collapsed)
		/// </summary>
		/// <value>The null value.</value>
		public Visibility NullValue { get; set; } = Visibility.Collapsed;

		/// <summary>
		///  Visibility set if not Null (by default Visibility.Visible)
		/// </summary>
		/// <value>The not null value.</value>
		public Visibility NotNullValue { get; set; }

		//===================================================================
		public object Convert(object value, Type targetType, object parameter,System.Globalization.CultureInfo culture)
			{
			return (value == null) ? NullValue : NotNullValue;
			}//End of method Convert

		//===================================================================
		public object ConvertBack(object value, Type targetType, object parameter,System.Globalization.CultureInfo culture)
			{
			throw new NotImplementedException();
			}//End of method ConvertBack
		}//End of class NullToVisibilityConverter
	}//End of namespace Veltabex.Wpf.MarkupExtensions
