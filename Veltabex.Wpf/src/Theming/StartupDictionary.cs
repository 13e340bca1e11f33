using System.Windows;

namespace Veltabex.Wpf.Theming
	{
	/// <summary>
	/// Declaring this dictionary in application XAML initializes the theme once Startup fires.
	/// Application.Current must exist when it is constructed.
	/// </summary>
	public class StartupDictionary : ResourceDictionary
		{
		public StartupDictionary()
            {
		    Application.Current.Startup += Application_OnStartup;
		    }


		//===================================================================
        void Application_OnStartup(object sender, StartupEventArgs e)
			{
			ThemeManager.Instance.Init();
			}//End of method Application_OnStartup


		//===================================================================
		}//End of class StartupDictionary
	}//End of namespace Veltabex.Wpf.Theming
