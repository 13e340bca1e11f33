using System;
using System.Collections.Generic;
using System.Windows;

namespace Veltabex.Wpf
  {
  /// <summary>
  /// Converts between physical screen pixels and layout units. The ratios are measured from one
  /// window once, in the constructor, and are not updated later.
  /// </summary>
  public class DpiHelper
    {
    private double _rx;
    private double _ry;

    /// <summary>
    /// Process-wide, and null until InitScaling runs.
    /// </summary>
    public static double? Scaling { get; protected set; }

    public DpiHelper(
        Window    window )
      {
      if( window == null )
        throw new ArgumentNullException( "window" );

      Point  a = window.PointToScreen( new Point( 0, 0 ) );
      Point  b = window.PointToScreen( new Point( window.ActualWidth, window.ActualHeight ) );
      Vector c = b - a;

      // Layout units per screen pixel. For example, 800 units spanning 1000 pixels gives 0.8. The
      // ratio falls back to 1 when the span is zero, so the divisions below never divide by zero.
      _rx = ( c.X > 0 ) ? window.ActualWidth / c.X : 1;
      _ry = ( c.Y > 0 ) ? window.ActualHeight / c.Y : 1;
      }
    /// <summary>
    /// Convert the X- or Width-component of the DPI-specific point to the platform-independent value
    /// </summary>
    public double FromScreenX(
        double    x )
      {
      return x * _rx;
      }
    /// <summary>
    /// Convert the Y- or Height-component of the DPI-specific point to the platform-independent value
    /// </summary>
    public double FromScreenY(
        double    y )
      {
      return y * _ry;
      }

    /// <summary>
    /// Convert the X- or Width-component of the platform-independent point to the DPI-specific value
    /// </summary>
    public double ToScreenX(
        double    x )
      {
      return x / _rx;
      }
    /// <summary>
    /// Convert the Y- or Height-component of the platform-independent point to the DPI-specific value
    /// </summary>
    public double ToScreenY(
        double    y )
      {
      return y / _ry;
      }

    /// <summary>
    /// Convert the DPI-specific point to the platform-independent value
    /// </summary>
    public Point FromScreen(
        Point   pt )
      {
      return new Point( pt.X * _rx, pt.Y * _ry );
      }
    /// <summary>
    /// Convert the platform-independent point to the DPI-specific value
    /// </summary>
    public Point ToScreen(
        Point   pt )
      {
      return new Point( pt.X / _rx, pt.Y / _ry );
      }

    /// <remarks>
    /// Determines the DPI scaling factor once
    /// (e.g. 1.0 at 100 % scale; 1.25 at 125 % scale).
    /// </remarks>

    public static void InitScaling(
        Window      wnd )
      {
      if( !Scaling.HasValue )
        {
        Point  a = wnd.PointToScreen( new Point( 0, 0 ) );
        Point  b = wnd.PointToScreen( new Point( 1000, 1000 ) );
        // Screen pixels per layout unit, which is the inverse of the instance ratios. For example,
        // 1250 pixels for 1000 units gives 1.25. Only the X axis is measured, and later calls keep
        // the first result.
        Scaling = ( b.X - a.X ) / 1000d;
        }
      }

    public static int ScaleIconSize(
        int     iconSize )
      {
      if( !Scaling.HasValue )
        return iconSize;

      // Rounds up so a scaled icon is never too small. For example, 30 at 1.25 gives 37.5, which
      // becomes 38. Before InitScaling, the size is returned unchanged.
      return ( int )Math.Ceiling( iconSize * Scaling.Value );
      }

    public static IEnumerable<int> GetRequiredIconSizes()
      {
      yield return 16;
      yield return 20;
      yield return 24;
      yield return 30;
      yield return 32;
      yield return 36;
      yield return 40;
      yield return 48;
      yield return 60;
      yield return 64;
      yield return 72;
      yield return 80;
      yield return 96;
      yield return 256;
      }
    }
  }
