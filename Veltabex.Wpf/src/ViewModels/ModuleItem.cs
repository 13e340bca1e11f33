/*
 * Wraps a module registration as a list item, creating the module instance on first use. Its
 * started and shown states stay coupled: showing a stopped item starts it first, and stopping a
 * shown item hides it first. Each change is forwarded to the instance when it implements IModule
 * and then raised through PropertyChanged. Title and TitleShort fall back to the registration's
 * names until they are set.
 */
using Veltabex.Wpf.Controls;
using System.ComponentModel;
using System.Diagnostics;

namespace Veltabex.Wpf.ViewModels
	{
	public class ModuleItem : INotifyPropertyChanged
		{
		#region props
		public IModuleRegistration ModuleRegistration { get; protected set; }

		#region IsStarted
		private bool _isStarted;
		public bool IsStarted
			{
			get => _isStarted;
			internal set
				{
				if (_isStarted != value)
					{
					// Hiding first means an IModule sees OnIsShownChanged(false) before OnStopped.
					if (!value && IsShown)
						IsShown = false;

					_isStarted = value;
					// Reading Instance here creates the module if it does not exist yet.
					var module = Instance as IModule;
					if (module != null)
						{
						if (_isStarted)
							module.OnStarted();
						else
							module.OnStopped();
						}
					OnPropertyChanged(nameof(IsStarted));
					}
				}
			}
		#endregion IsStarted
		#region IsShown
		private bool _isShown;
		public bool IsShown
			{
			get => _isShown;
			set
				{
				if (_isShown != value)
					{
					// Starting first means OnStarted runs before OnIsShownChanged(true).
					if (value && !IsStarted)
						IsStarted = true;

					_isShown = value;
					var module = Instance as IModule;
					if (module != null)
						module.OnIsShownChanged(value);
					OnPropertyChanged(nameof(IsShown));
					}
				}
			}
		#endregion IsShown
		protected object _instance;
		public object Instance
			{
			get
				{
				if (_instance == null)
					_instance = ModuleRegistration.CreateInstance();
				return _instance;
				}
			}
		protected string _title;
		public string Title
			{
			get
				{
				// Assigning null returns the title to the registration's name.
				if (_title != null)
					return _title;
				return ModuleRegistration.Name;
				}
			set
				{
				if (_title != value)
					{
					_title = value;
					OnPropertyChanged(nameof(Title));
					}
				}
			}//End of property Title

		protected string _titleShort;
		public string TitleShort
			{
			get
				{
				if (_titleShort != null)
					return _titleShort;

				return ModuleRegistration.ShortName;
				}
			set
				{
				if (_titleShort != value)
					{
					_titleShort = value;
					OnPropertyChanged(nameof(TitleShort));
					}
				}
			}//End of property TitleShort
		#endregion props

		#region ctor
		public ModuleItem(IModuleRegistration moduleRegistration)
			{
			// The assertion runs only in debug builds; otherwise a null registration is stored and
			// fails later in Instance or Title.
			Debug.Assert(moduleRegistration != null, "Contract assertion not met: module != null");
			ModuleRegistration = moduleRegistration;
			}
		#endregion ctor

		#region INotifyPropertyChanged
		public event PropertyChangedEventHandler PropertyChanged;

		public void OnPropertyChanged(string propertyName)
			{
			var eh = PropertyChanged;

			if (eh != null)
				eh(this, new PropertyChangedEventArgs(propertyName));
			}
		#endregion INotifyPropertyChanged

		public override string ToString()
			{
			return Title;
			}//End of method ToString()
		}//End of class ModuleItem
	}//End of namespace Veltabex.Wpf.ViewModels
