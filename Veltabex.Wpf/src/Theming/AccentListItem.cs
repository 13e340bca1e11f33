/*
 * One entry of the accent list that ThemeManager reads from AccentList.xaml, with brushes made
 * lazily from its colors.
 */
using System.Windows.Media;

namespace Veltabex.Wpf.Theming
	{
	public class AccentListItem
		{
		//===================================================================
		public int OrderId { get; set; }
		public Color BgColor { get; set; }
		public Color FgColor { get; set; }
		public string Id { get; set; }
		public string Name { get; set; }
		public bool IsBase { get; set; }


		//===================================================================
		private SolidColorBrush _fgBrush;
		/// <summary>
		/// Created and frozen on first read from FgColor; later changes to FgColor do not reach the
		/// cached brush.
		/// </summary>
		public SolidColorBrush FgBrush
			{
			get
				{
				if(_fgBrush == null)
				    {
					_fgBrush = new SolidColorBrush(FgColor);
					_fgBrush.Freeze();
					}

				return _fgBrush;
				}
			}


		//===================================================================
		private SolidColorBrush _bgBrush;
		/// <summary>
		/// Same lazy, frozen caching as FgBrush, but from BgColor.
		/// </summary>
		public SolidColorBrush BgBrush
			{
			get
				{
				if(_bgBrush==null)
				    {
					_bgBrush = new SolidColorBrush(BgColor);
					_bgBrush.Freeze();
					}

				return _bgBrush;
				}
			}


		//===================================================================
		}//End of class AccentListItem
	}//End of namespace Veltabex.Wpf.Theming
