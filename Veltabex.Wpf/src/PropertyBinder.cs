/*
 * Resolves a public property of an object by name once, then reads its value by reflection and can
 * attach PropertyChanged handlers filtered to that property through the weak
 * PropertyChangedEventManager. When no property matches, GetValue returns null and AddHandler does
 * nothing.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

using Windows = System.Windows;

namespace Veltabex.Wpf
  {
  public class PropertyBinder
    {
    private PropertyInfo    _propertyInfo;
    private object          _instance;

    public object GetValue()
      {
      if( _propertyInfo == null )
        return null;

      return _propertyInfo.GetValue( _instance );
      }

    public PropertyBinder(
        string                       propertyName,
        object                       instance,
        EventHandler<PropertyChangedEventArgs>     handler = null )
      {
      if( ( propertyName == null ) || ( instance == null ) )
        throw new ArgumentNullException();

      _instance = instance;
      // The name match is exact and case-sensitive over public properties, and the first match
      // wins.
      _propertyInfo = instance.GetType().GetProperties().FirstOrDefault( x => x.Name == propertyName );
      if( handler != null )
        AddHandler( handler );
      }

    public void AddHandler(
        EventHandler<PropertyChangedEventArgs>    handler )
      {
      INotifyPropertyChanged  c = _instance as INotifyPropertyChanged;
      // An instance without INotifyPropertyChanged gets no handler and no error.
      if( ( c != null ) && ( _propertyInfo != null ) )
        {
        PropertyChangedEventManager.AddHandler( c, handler, _propertyInfo.Name );
        }
      }
    }
  }
