/*
 * Keeps one GridView column stretched so the columns together fill the list's visible width. Each
 * item change schedules at most one deferred Update pass on the current SynchronizationContext,
 * and repeated changes before it runs share that pass. Update re-applies every column width,
 * resets the auto column to MinAutoColumnWidth, forces a layout pass, and then adds any leftover
 * ScrollViewer width to that column. The two dependency properties are copied into plain fields by
 * their change callbacks, and Update reads only those fields.
 */
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Threading;

namespace Veltabex.Wpf.Controls
{
	/// <summary>
	/// A ListView control which automatically adjusts the size of a certain column.
	/// </summary>
	public class AutoAdjustListView : ListView
	{
		/// <summary>
		/// Identifies the AutoColumnId dependency property.
		/// </summary>
		public static readonly DependencyProperty AutoColumnIdProperty = DependencyProperty.Register("AutoColumnId", typeof(int), typeof(AutoAdjustListView), new PropertyMetadata(0, OnAutoColumnIdChanged));

		/// <summary>
		/// Set when an Update pass is queued and cleared when it starts, so a burst of collection
		/// changes posts one pass.
		/// </summary>
		private bool _itemsChanged;
		/// <summary>
		/// Mirror of AutoColumnId that Update reads; it is written by the constructor and by the
		/// property-changed callback.
		/// </summary>
		private int _autoColumnId;

		/// <summary>
		/// Identifies the column in the GridView with auto-width.
		/// </summary>
		public int AutoColumnId
		{
			get { return (int)GetValue(AutoColumnIdProperty); }
			set { SetValue(AutoColumnIdProperty, value); }
		}

		private static void OnAutoColumnIdChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			AutoAdjustListView obj = (AutoAdjustListView)d;

			obj._autoColumnId = (int)e.NewValue;

			// Re-runs layout right away, but column widths are only recalculated on the next item
			// change.
			obj.UpdateLayout();
		}

		/// <summary>
		/// Identifies the MinAutoColumnWidth dependency property.
		/// </summary>
		public static readonly DependencyProperty MinAutoColumnWidthProperty = DependencyProperty.Register("MinAutoColumnWidth", typeof(double), typeof(AutoAdjustListView), new PropertyMetadata(50.0, OnMinAutoColumnWidthChanged));

		private double _minAutoColumnWidth;

		/// <summary>
		/// The minimum width of the auto-width column.
		/// </summary>
		public double MinAutoColumnWidth
		{
			get { return (double)GetValue(MinAutoColumnWidthProperty); }
			set { SetValue(MinAutoColumnWidthProperty, value); }
		}

		private static void OnMinAutoColumnWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			AutoAdjustListView obj = (AutoAdjustListView)d;

			obj._minAutoColumnWidth = (double)e.NewValue;
		}

		/// <summary>
		/// Initializes a new AutoAdjustListView.
		/// </summary>
		public AutoAdjustListView() : base()
		{
			// Change callbacks do not fire for registered defaults, so the mirror fields start
			// from those defaults here.
			this._autoColumnId = (int)AutoColumnIdProperty.DefaultMetadata.DefaultValue;
			this._minAutoColumnWidth = (double)MinAutoColumnWidthProperty.DefaultMetadata.DefaultValue;
		}

		protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
		{
			base.OnItemsChanged(e);

			if (!_itemsChanged)
			{
				_itemsChanged = true;
				// Posting defers the width pass until the current collection change has finished.
				SynchronizationContext.Current?.Post(delegate { Update(); }, null);
			}
		}

		private void Update()
		{
			// Cleared first so an item change made during this pass can queue another one.
			_itemsChanged = false;

			GridView gridView = View as GridView;

			// Nothing happens when View is not a GridView or when there are no more columns than
			// AutoColumnId.
			if (gridView != null && gridView.Columns.Count > _autoColumnId)
			{
				for (int i = 0; i < gridView.Columns.Count; i++)
				{
					var column = gridView.Columns[i];

					if (i == _autoColumnId)
					{
						// Writing 0 first makes the next assignment a real value change, so the
						// width is applied again even if it already held that value.
						column.Width = 0;
						column.Width = _minAutoColumnWidth;
					}
					else
					{
						double width = column.Width;
						column.Width = 0;
						column.Width = width;
					}
				}

				// Forces measurement so the ScrollViewer's DesiredSize reflects the widths just
				// set.
				UpdateLayout();

				if (VisualTreeHelper.GetChildrenCount(this) > 0)
				{
					// Expects the template's first visual child to be a Decorator wrapping the
					// ScrollViewer; any other shape skips the stretch.
					var border = VisualTreeHelper.GetChild(this, 0) as Decorator;

					if (border != null && border.Child is ScrollViewer)
					{
						ScrollViewer scrollViewer = border.Child as ScrollViewer;

						double scrollWidth = scrollViewer.DesiredSize.Width;
						double viewerWidth = scrollViewer.ActualWidth;

						// The column only grows; for example, ActualWidth 500 and
						// DesiredSize.Width 380 add 120, so a 50 column becomes 170. If content is
						// already wider, the column stays at its minimum.
						if (scrollWidth < viewerWidth)
						{
							viewerWidth -= scrollWidth;
							gridView.Columns[_autoColumnId].Width += viewerWidth;
						}
					}
				}
			}
		}

		protected override System.Windows.Size ArrangeOverride(System.Windows.Size arrangeBounds)
		{
			return base.ArrangeOverride(arrangeBounds);
		}

		protected override System.Windows.Size MeasureOverride(System.Windows.Size constraint)
		{
			return base.MeasureOverride(constraint);
		}

	}
}
