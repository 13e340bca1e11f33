using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Collections.Specialized;

namespace Veltabex.Wpf.ViewModels
	{
	/// <summary>
	/// Holds the modules shown as tabs in one pane and the one currently selected.
	/// </summary>
	public class LayoutPaneViewModel : INotifyPropertyChanged
		{
		//===================================================================
		public ObservableCollection<ModuleItem> Modules { get; set; }
		
		//===================================================================
		private ModuleItem _currentModule;
		public ModuleItem CurrentModule
		    {
		    get
		        {
		        return _currentModule;
		        }

		    set
		        {
		        if (_currentModule != value)
		            {
		            _currentModule = value;

		            // if current module is null, let the control undisplay
		            // (not necessarily if no module in list)
		            if(value != null && !Modules.Contains(value))
                        Modules.Add(value);
                    
		            OnPropertyChanged(nameof(CurrentModule));
		            }
		        }
		    }//End of property CurrentModule


		//===================================================================
		public LayoutPaneViewModel()
		    {
		    Modules = new ObservableCollection<ModuleItem>();
		    Modules.CollectionChanged += Modules_CollectionChanged;

            }//End of constructor LayoutPaneViewModel


		//===================================================================
		private void Modules_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
		// Removing the selected module moves the selection to the first remaining one, or null
		// when the list is empty; a Reset (Clear) carries no old items.
		if ((e.OldItems != null && e.OldItems.Contains(CurrentModule)) || e.Action == NotifyCollectionChangedAction.Reset)
			CurrentModule = Modules.FirstOrDefault();

		// Tabs are shown only when there is more than one module.
		HasTabs = Modules.Count > 1;
		}//End of method Modules_CollectionChanged

		//===================================================================
		#region INotifyPropertyChanged
		public event PropertyChangedEventHandler PropertyChanged;

		public void OnPropertyChanged(string propertyName)
			{
			var eh = PropertyChanged;

			if (eh != null)
				eh(this, new PropertyChangedEventArgs(propertyName));
			}
		#endregion INotifyPropertyChanged

		//===================================================================
		private bool _hasTabs;
		public bool HasTabs
			{
			get => _hasTabs;
			protected set
				{
				if (_hasTabs != value)
					{
					_hasTabs = value;
					OnPropertyChanged(nameof(HasTabs));
					}
				}
			}//End of property HasTabs


		}//End of class LayoutPaneViewModel
	}//End of namespace Veltabex.Wpf.ViewModels
