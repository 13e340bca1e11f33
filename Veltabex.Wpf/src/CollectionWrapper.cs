/*
 * Mirrors a source collection as an observable list of items made by a creator delegate, copying
 * the source once and then following its change notifications if it raises any. Removals are
 * matched through the getter, which must return the source element a wrapper was made from;
 * additions are appended, and a Reset rebuilds everything from the sender.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace Veltabex.Wpf
  {
  public class CollectionWrapper<T> : ObservableCollection<T>
    {
    private Func<object,T>    _itemCreator;
    private Func<T,object>    _getter;

    public CollectionWrapper(
        IEnumerable        collection,
        Func<object,T>     itemCreator,
        Func<T,object>     getter )
      {
      _getter = getter;
      if( ( collection == null ) || ( itemCreator == null ) )
        throw new ArgumentNullException();

      INotifyCollectionChanged c = collection as INotifyCollectionChanged;
      if( c != null )
        {
        // The weak event manager keeps the source from holding this wrapper alive.
        CollectionChangedEventManager.AddHandler( c, collection_CollectionChanged );
        }

      _itemCreator = itemCreator;
      foreach( object item in collection )
        {
        this.Add( itemCreator.Invoke( item ) );
        }
      }

    private void collection_CollectionChanged( object sender, NotifyCollectionChangedEventArgs e )
      {
      if( e.OldItems != null )
        {
        foreach( object oldItem in e.OldItems )
          {
          // This is a reference comparison on object, and only the first matching wrapper is
          // removed per old item, so a Move drops the item and re-creates it at the end.
          T item = this.FirstOrDefault( x => _getter( x ) == oldItem );
          if( item != null )
            this.Remove( item );
          }
        }

      // A Reset (the source cleared) carries neither list, so the items are created afresh from
      // the source.
      if( e.Action == NotifyCollectionChangedAction.Reset )
        {
        this.Clear();
        foreach( object item in ( IEnumerable )sender )
          this.Add( _itemCreator( item ) );
        }

      // New items are appended at the end, whatever their source index.
      if( e.NewItems != null )
        {
        foreach( object newItem in e.NewItems )
          {
          this.Add( _itemCreator( newItem ) );
          }
        }
      }
    }
  }
