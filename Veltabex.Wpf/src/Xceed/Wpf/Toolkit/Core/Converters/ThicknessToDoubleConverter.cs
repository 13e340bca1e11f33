/*
 * Maps a Thickness to its Top value, and a double back to a uniform Thickness with that value on
 * every side.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Xceed.Wpf.Toolkit.Core.Converters
  {
  public class ThicknessToDoubleConverter : IValueConverter
    {

      #region IValueConverter Members

      public object Convert( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
      {
        // Null falls back to 1.0 in both directions, not 0.
        double returnedValue = 1.0;
        if( value != null )
          {
          returnedValue = ( ( Thickness )value ).Top;
          }

        return returnedValue;
      }

      public object ConvertBack( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
      {
        double backValue = 1.0;
        if( value != null )
          {
          backValue = ( double )value;
          }

        // For example, Thickness(2,5,2,5) converts to 5 and comes back as Thickness(5).
        return new Thickness( backValue );
      }

      #endregion
    }
  }
