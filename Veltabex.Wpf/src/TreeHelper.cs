using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Veltabex.Wpf
  {
  /// <summary>
  /// Static helpers that walk the visual tree.
  /// </summary>
  public class TreeHelper
    {
    /// <remarks>
    /// Useful for interactions with the visual tree after instantiation of a template.
    /// <code><![CDATA[
    /// Visual tree (common template used with ControlTemplate of TreeViewItem:):
    ///
    /// TreeViewItem []
    ///    Grid []
    ///      Rectangle []   -- hover mark
    ///      Rectangle []   -- sep.line
    ///      ToggleButton []
    ///
    ///      ContentPresenter []   -- header
    ///         ... ...     Content = "Page B" [string]
    ///            TextBlock []
    ///
    ///      StackPanel [] (IsItemsHost="true") -- panel to hold subitems
    ///        TreeViewItem []
    ///        TreeViewItem []
    ///        TreeViewItem []
    /// ]]></code>
    /// Useful functions:<list>
    /// <item><description><see cref="TreeHelper.FindVisualChild{T}" /> -
    /// e.g. <code><![CDATA[TreeViewItem  ti;
    /// ti.ApplyTemplate();     // force instantiation
    /// var t = TreeHelper.FindVisualChild<ToggleButton>( ti );       // find toggle inside tree item
    /// ]]></code>
    /// </description></item></list>
    /// </remarks>

    public static T FindVisualChild<T>(
        DependencyObject    obj,
        bool                self=false  )
      where T : class
      {
      if( obj == null )
        return default(T);

      // The object itself is tested only when self is true. A null obj gives null.
      if( self && ( obj is T ) )
        return obj as T;

      // Depth-first, with each child tested before its own descendants, so the first match in
      // child order wins, not the shallowest one. Children of a control whose template is not
      // applied yet are not found.
      int  n = VisualTreeHelper.GetChildrenCount( obj );
      for( int i = 0; i < n; i++ )
        {
        DependencyObject  child = VisualTreeHelper.GetChild( obj, i );

        if( ( child != null ) && ( child is T ) )
          return child as T;

        // The recursion passes self=false because this child was already tested above.
        T  o = FindVisualChild<T>( child );
        if( o != null )
          return o;
        }

      return default(T);
      }

    /// <remarks>
    /// usage: <code>
    /// TreeHelper.FindVisualParent&lt;ListView&gt;( dependencyObj )
    /// </code></remarks>

    public static T FindVisualParent<T>( DependencyObject obj )
      where T : class
      {
      // The object itself is tested first, so it is returned when it already is a T.
      while( obj != null )
        {
        T  a = obj as T;
        if( a != null )
          return a;

        // Every object on the way must be a Visual or Visual3D, because GetParent throws for
        // others, such as content elements.
        obj = VisualTreeHelper.GetParent( obj );
        }
      return default(T);
      }
    /// <remarks>
    /// Like <see cref="FindVisualParent{T}" />, but continues from a <see cref="ContextMenu" /> to its placement target
    /// and falls back to the logical parent where the visual tree ends (e.g. for menu items inside a popup).
    /// </remarks>

    public static T FindVisualParentEx<T>( DependencyObject obj )
      where T : class
      {
      while( obj != null )
        {
        T  a = obj as T;
        if( a != null )
          return a;

        // A context menu lives in its own popup tree, so the walk jumps to the element it was
        // opened for.
        if( obj is ContextMenu )
          obj = ( ( ContextMenu )obj ).PlacementTarget;
        else
          {
          DependencyObject  o = obj;
          obj = VisualTreeHelper.GetParent( obj );
          // Where the visual tree ends, a FrameworkElement continues through its logical parent.
          // Other types end the walk.
          if( obj == null )
            {
            FrameworkElement  b = o as FrameworkElement;
            if( b != null )
              obj = b.Parent;
            }
          }
        }
      return default(T);
      }


    /// <summary>
    /// Lazily yields obj itself first, then each visual ancestor up to the root.
    /// </summary>
    public static IEnumerable<object> GetVisualParents( DependencyObject obj )
      {
      while( obj != null )
        {
        yield return obj;
        obj = VisualTreeHelper.GetParent( obj );
        }
      }

    /// <summary>
    /// Like <see cref="FindVisualParent{T}" />, but the object itself is skipped.
    /// </summary>

    public static T FindVisualParentSelfOmit<T>( DependencyObject obj )
      where T : class
      {
      while( obj != null )
        {
        // The parent is fetched before the type test, so obj itself is never returned. Reaching
        // the root yields null.
        obj = VisualTreeHelper.GetParent( obj );
        T  a = obj as T;
        if( a != null )
          return a;
        }
      return default(T);
      }
    }
  }
