/*
 * Lets a string in XAML produce a ThemeAccent: any string type is accepted, and the text and
 * culture are ignored, so each conversion returns a new default ThemeAccent.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using Veltabex.Wpf.MarkupExtensions;

namespace Veltabex.Wpf.Converters
{
	public class ThemeAccentConverter : TypeConverter
	{
		public ThemeAccentConverter() : base()
		{
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			return new ThemeAccent();
		}
	}
}
