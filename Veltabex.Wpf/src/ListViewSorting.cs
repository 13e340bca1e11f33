using Veltabex.Wpf.Adorners;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Veltabex.Wpf
  {
  /// <summary>
  /// Sorts a ListView's default collection view by the Tag of a GridView column header, and marks
  /// the sorted header with an adorner.
  /// </summary>
  public class ListViewSorting
    {
    private ListViewHeaderAdorner     _adorner;
    private int                       _sortedColIx;

    public ListView                   ListView { get; }
    public int                        SortDirection { get; set; }

    /// <summary>
    /// Sorts on clicks of the GridView's column headers, and again whenever ItemsSource changes.
    /// </summary>
    public ListViewSorting( ListView listView )
      {
      ListView = listView ?? throw new ArgumentNullException( nameof( listView ) );

      if( ListView.View is GridView gv )
        foreach( GridViewColumnHeader hdr in gv.Columns.Select( x => x.Header ).OfType<GridViewColumnHeader>() )
          hdr.Click += hdr_Click;

      DependencyPropertyDescriptor.FromProperty( ItemsControl.ItemsSourceProperty, typeof( ListView ) )
        .AddValueChanged( ListView, OnItemsSourceChanged );
      }

    private void OnItemsSourceChanged( object sender, EventArgs e )
      {
      // Re-applies the sort when a new source is set. A null source is skipped.
      if( ListView.ItemsSource != null )
        {
        // SortBy flips the direction of the header already sorted, so it is flipped here first
        // to keep it.
        if( _adorner != null )
          SortDirection = -SortDirection;
        SortBy( _sortedColIx );
        }
      }

    private void hdr_Click( object sender, RoutedEventArgs e )
      {
      SortBy( sender as GridViewColumnHeader );
      }

    public void SortBy( int columnIx )
      {
      if( columnIx < 0 )
        return;

      if( ListView.View is GridView gv )
        {
        // Only headers that are GridViewColumnHeader count, so columnIx indexes among those rather
        // than among all columns.
        GridViewColumnHeader  header = gv.Columns.Select( x => x.Header ).OfType<GridViewColumnHeader>().Skip( columnIx ).FirstOrDefault();
        if( header != null )
          SortBy( header );
        }
      }

    public void SortBy( GridViewColumnHeader  header )
      {
      if( ( header == null ) || ( ListView.ItemsSource == null ) )
        return;

      // Clicking the already-sorted header flips the direction. A different header restarts
      // ascending and moves the adorner.
      if( _adorner?.AdornedElement == header )
        {
        // Toggle Asc/Desc
        SortDirection = -SortDirection;
        _adorner.SortDirection = SortDirection;
        // The glyph is drawn only in OnRender, so it is redrawn for the new direction.
        _adorner.InvalidateVisual();
        }
      else
        {
        if( _adorner != null )
          _adorner.Hide();

        _adorner = new ListViewHeaderAdorner( header, SortDirection = 1 );
        _adorner.Show();
        }

      // Kept so a new ItemsSource is sorted by the same column.
      if( ListView.View is GridView gv )
        _sortedColIx = gv.Columns.Select( x => x.Header ).OfType<GridViewColumnHeader>().ToList().IndexOf( header );

      ICollectionView view = CollectionViewSource.GetDefaultView( ListView.ItemsSource );
      if( view != null )
        {
        view.SortDescriptions.Clear();

        // The header Tag holds the property path. Without a string Tag, no primary sort is added.
        string                    sortBy = header.Tag as string;
        ListSortDirection direction = ( SortDirection < 0 ) ? ListSortDirection.Descending : ListSortDirection.Ascending;
        if( sortBy != null )
          {
          view.SortDescriptions.Add( new SortDescription( sortBy, direction ) );
          }

        // The other columns follow as tie-breakers in column order, all in the same direction.
        // A Header that is no GridViewColumnHeader (plain text) counts as one without a Tag.
        foreach( string str in ( ( GridView )ListView.View ).Columns.Select( x => ( x.Header as GridViewColumnHeader )?.Tag as string ) )
          {
          if( str != sortBy )
            view.SortDescriptions.Add( new SortDescription( str, direction ) );
          }
        }
      }
    }
  }
