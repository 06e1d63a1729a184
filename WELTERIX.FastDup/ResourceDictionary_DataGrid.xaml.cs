/*
 * Holds the code-behind for a DataGrid resource dictionary, so that one left click on an editable
 * cell focuses it and selects it. Selection is by cell or by row depending on the grid's
 * SelectionUnit. A helper walks the visual tree upward to find the enclosing grid and row.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace WELTERIX.FastDup
{
	/// <summary>
	/// Логика взаимодействия для ResourceDictionary_DataGrid.xaml
	/// </summary>
	public partial class ResourceDictionary_DataGrid : ResourceDictionary
	{
		public ResourceDictionary_DataGrid()
		{
			InitializeComponent();
		}

		public void DataGridCell_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			var cell = sender as DataGridCell;
			// Cells that are already editing or read-only keep the default mouse handling.
			if (cell == null || cell.IsEditing || cell.IsReadOnly)
			{
				return;
			}
			if (!cell.IsFocused)
			{
				cell.Focus();
			}
			var dataGrid = FindVisualParent<DataGrid>(cell);
			if (dataGrid == null)
			{
				return;
			}
			// Cell and CellOrRowHeader modes select the single cell and commit any pending edit.
			// FullRow mode selects the whole containing row instead.
			if (dataGrid.SelectionUnit != DataGridSelectionUnit.FullRow)
			{
				if (!cell.IsSelected)
				{
					cell.IsSelected = true;
					dataGrid.CommitEdit();
				}
			}
			else
			{
				var row = FindVisualParent<DataGridRow>(cell);
				if (row != null && !row.IsSelected)
				{
					row.IsSelected = true;
				}
			}
		}
		private static T FindVisualParent<T>(UIElement element) where T : UIElement
		{
			// The search starts at the element itself, so a DataGridCell asked for a DataGridCell
			// returns itself.
			var parent = element;
			while (parent != null)
			{
				var correctlyTyped = parent as T;
				if (correctlyTyped != null)
				{
					return correctlyTyped;
				}

				// A parent that is not a UIElement turns into null here and ends the walk, which
				// then returns null.
				parent = VisualTreeHelper.GetParent(parent) as UIElement;
			}
			return null;
		}
	}
}
