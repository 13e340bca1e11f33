/*
 * An ICommand that forwards Execute and CanExecute to delegates given at construction, and the
 * one-argument constructor makes the command always executable. CanExecuteChanged is raised only
 * when OnCanExecuteChanged is called, so callers must invoke it after the condition changes.
 */
using System;
using System.Windows.Input;

namespace Veltabex.Wpf
  {
  public class RelayCommand : ICommand
    {
    private Action<object>      _action;
    private Predicate<object>   _canExecute;

    public RelayCommand(
        Action<object>      action )
      {
      _action = action;
      _canExecute = ( param => true );
      }

    public RelayCommand(
        Action<object>      action,
        Predicate<object>   canExecute )
      {
      _action = action;
      _canExecute = canExecute;
      }

    public bool CanExecute( object parameter )
      {
      return _canExecute( parameter );
      }

    public event EventHandler CanExecuteChanged;

    public void Execute( object parameter )
      {
      _action( parameter );
      }

    public void OnCanExecuteChanged()
      {
      if( this.CanExecuteChanged != null )
        this.CanExecuteChanged( this, EventArgs.Empty );
      }
    }
  }
