using System.Windows;
using System.Windows.Media;

namespace Veltabex.Wpf.Theming
	{
	public static class ColorHelper
		{
		//===================================================================
		public static Color White { get; private set; } = Colors.White;
		public static Color Black { get; private set; } = Colors.Black;


		//===================================================================
		static ColorHelper()
			{
			}//End of constructor ColorHelper


		//===================================================================
		// should lines be thicker or clearer
		public static bool IsDark(this Color color)
		{
		// Weighted sum green 5, red 2, blue 1, so the maximum is 2040. Colours at or below 1024,
		// about half, count as dark.
		return (color.G * 5) + (color.R * 2) + color.B <= 1024;
		}//End of method IsDark


		//===================================================================
		public static Color CloneWithAlpha(this Color color, byte alpha)
			{
			return Color.FromArgb(alpha, color.R, color.G, color.B);
			}


		//===================================================================
		public static Color CloneWithAlphaPercent(this Color color, byte percent)
		{
		if (percent > 100)
			percent = 100;

		// For example, 50% gives (255*50)/100 = 127. Values above 100 are clamped.
		return Color.FromArgb((byte)((255 * percent) / 100), color.R, color.G, color.B);
		}//End of method CloneWithAlphaPercent
		}//End of class ColorHelper
	}//End of namespace Veltabex.Wpf.Theming
