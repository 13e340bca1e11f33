using System.ComponentModel;
using Veltabex.Wpf.Converters;

namespace Veltabex.Wpf.MarkupExtensions
	{
	/// <summary>
	/// Written as a string in XAML; ThemeAccentConverter turns it into an instance.
	/// </summary>
	[TypeConverter(typeof(ThemeAccentConverter))]
	public class ThemeAccent
		{
		}
	}
