/*
 * A CheckBox that exposes a path geometry and three brushes for its template to draw the check
 * mark with. The class only stores these values; how they are used depends on the default style
 * keyed to PathCheckBox.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;

namespace Veltabex.Wpf.Controls
{
	public class PathCheckBox : CheckBox
	{
		/// <summary>
		/// An empty PropertyMetadata gives a null default and no change callback.
		/// </summary>
		public static readonly DependencyProperty GeometryProperty = DependencyProperty.Register("Geometry", typeof(PathGeometry), typeof(PathCheckBox), new PropertyMetadata());
		
		public PathGeometry Geometry
		{
			get { return (PathGeometry)GetValue(GeometryProperty); }
			set { SetValue(GeometryProperty, value); }
		}

		/// <summary>
		/// Brush the template can use behind the check mark area; it stays null unless set.
		/// </summary>
		public static readonly DependencyProperty CheckBackgroundProperty = DependencyProperty.Register("CheckBackground",
			typeof(Brush), 
			typeof(PathCheckBox), 
			new PropertyMetadata());

		public Brush CheckBackground
		{
			get { return (Brush)GetValue(CheckBackgroundProperty); }
			set { SetValue(CheckBackgroundProperty, value); }
		}

		/// <summary>
		/// Brush the template can use for the drawn geometry.
		/// </summary>
		public static readonly DependencyProperty CheckForegroundProperty = DependencyProperty.Register("CheckForeground",
			typeof(Brush), 
			typeof(PathCheckBox), 
			new PropertyMetadata());

		public Brush CheckForeground
		{
			get { return (Brush)GetValue(CheckForegroundProperty); }
			set { SetValue(CheckForegroundProperty, value); }
		}

		/// <summary>
		/// Brush the template can use for the outline around the check mark area.
		/// </summary>
		public static readonly DependencyProperty CheckBorderBrushProperty = DependencyProperty.Register("CheckBorderBrush",
			typeof(Brush), 
			typeof(PathCheckBox), 
			new PropertyMetadata());

		public Brush CheckBorderBrush
		{
			get { return (Brush)GetValue(CheckBorderBrushProperty); }
			set { SetValue(CheckBorderBrushProperty, value); }
		}

		static PathCheckBox()
		{
			//This OverrideMetadata call tells the system that this element wants to provide a style that is different than its base class.
			//This style is defined in themes\generic.xaml
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(PathCheckBox), new FrameworkPropertyMetadata(typeof(PathCheckBox)));
		}

		public PathCheckBox() : base()
		{
			
		}
	}
}
