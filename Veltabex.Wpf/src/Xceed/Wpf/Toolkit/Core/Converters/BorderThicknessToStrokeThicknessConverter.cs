/*
 * Converts a Thickness to the mean of its four sides and a number back to a uniform Thickness,
 * e.g. left 1, top 2, right 3, bottom 2 gives 8 / 4 = 2.0.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Xceed.Wpf.Toolkit.Core.Converters
  {
  public class BorderThicknessToStrokeThicknessConverter : IValueConverter
    {
    public object Convert( object value, Type targetType, object parameter, CultureInfo culture )
    {
      Thickness thickness = ( Thickness )value;
      return ( ( thickness.Bottom + thickness.Left + thickness.Right + thickness.Top ) / 4 );
    }

    public object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture )
    {
      int? size = ( int? )value;
      // ConvertBack expects a boxed int or null, and null yields a zero Thickness.
      int order = ( size.HasValue ? size.Value : 0 );

      return new Thickness( order, order, order, order );
    }
    }
  }
