/*
 * Maps a CornerRadius to the double of its top-left corner, and a double back to a CornerRadius
 * with all four corners equal to it.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Xceed.Wpf.Toolkit.Core.Converters
  {
  public class CornerRadiusToDoubleConverter : IValueConverter
    {

      #region IValueConverter Members

      public object Convert( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
      {
        // Null gives 0 here and in ConvertBack.
        double returnedValue = 0.0;
        if( value != null )
          {
          returnedValue = ( ( CornerRadius )value ).TopLeft;
          }

        return returnedValue;
      }

      public object ConvertBack( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
      {
        double backValue = 0.0;
        if( value != null )
          {
          backValue = ( double )value;
          }

        // The other three corners of the original are not kept, so a round trip of
        // CornerRadius(4,0,0,0) returns CornerRadius(4).
        return new CornerRadius( backValue );
      }

      #endregion
    }
  }
