/*
 * The main window's code-behind, with MainVM as its DataContext. It passes the selections in the
 * folder lists to the folder filter view model, and it keeps the visibility and order of the
 * result grid's columns in step with ResultVM, in both directions. On closing, it asks the view
 * model whether the window may close.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using WELTERIX.Common.Servicies.Interface.WindowService;
using WELTERIX.FastDup.VM;
using Unity;

namespace WELTERIX.FastDup
{
    /// <summary>
    /// The main window: the profile on the left, the duplicates found on the right.
    /// </summary>
    public partial class MainWindow : Window, IWindow
    {
        private readonly MainVM _vm;

        public MainWindow(IUnityContainer unity)
        {
            // The view model is created and set as the data context before InitializeComponent, so
            // the XAML bindings find it when they are built.
            DataContext = _vm = new MainVM(unity);
            InitializeComponent();
            _vm.Initialize();

            // The handler is added before the first ApplyColumnSettings, so later changes to
            // ResultVM's settings also reach the grid.
            _vm.ResultVM.PropertyChanged += ResultVM_PropertyChanged;
            ApplyColumnSettings();
        }

        public object Result { get; set; }

        private DataGridColumn[] ResultColumns
        {
            // The position of each column here matches the order array in ApplyColumnSettings and
            // the indices 0 to 6 in dgResult_ColumnReordered. A new array is built on every read.
            get { return new DataGridColumn[] { colGroup, colSelected, colName, colExtension, colPath, colSize, colCreateDate }; }
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // During a search a confirmed close cancels it; the window closes when it has ended.
            e.Cancel = !_vm.CanCloseApp();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Runs only after Closing was not cancelled.
            _vm.OnApplicationClosing();
        }

        private void lbIncludeFolders_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Passes every selected item each time, not only the newly added ones, so the view
            // model always gets the full selection.
            _vm.ProfileVM.FolderFilterVM.SelectIncludeFolder(SelectedFolders(lbIncludeFolders));
        }

        private void lbExcludeFolders_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _vm.ProfileVM.FolderFilterVM.SelectExcludeFolder(SelectedFolders(lbExcludeFolders));
        }

        private static List<string> SelectedFolders(ListBox listBox)
        {
            // Cast throws InvalidCastException if an item is not an ObservableString.
            return listBox.SelectedItems.Cast<ObservableString>().Select(x => x.Value).ToList();
        }

        private void ResultVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Bulk selection raises no per-file notices, only this one, so every row is refreshed.
            if (e.PropertyName == "OnSelectedFilesChanged")
            {
                foreach (var file in _vm.ResultVM.DupFiles)
                    file.RefreshBindings();
            }
            else if (e.PropertyName.StartsWith("Show") || e.PropertyName.EndsWith("ColumnOrder"))
            {
                // Only the visibility flags and the column orders affect the grid.
                ApplyColumnSettings();
            }
        }

        private void ApplyColumnSettings()
        {
            var result = _vm.ResultVM;
            // Only four columns can be hidden; the group, selected and name columns always stay
            // visible.
            colExtension.Visibility = result.ShowExtensionColumn ? Visibility.Visible : Visibility.Collapsed;
            colPath.Visibility = result.ShowPathColumn ? Visibility.Visible : Visibility.Collapsed;
            colSize.Visibility = result.ShowSizeColumn ? Visibility.Visible : Visibility.Collapsed;
            colCreateDate.Visibility = result.ShowCreateDateColumn ? Visibility.Visible : Visibility.Collapsed;

            // For example, with Group at 1, Selected at 0 and the rest at 2 to 6, Selected is
            // placed first at 0 and Group next at 1. An order of 9 is clamped to 6.
            var orders = new[] { result.GroupColumnOrder, result.SelectedColumnOrder, result.FileNameColumnOrder, result.ExtensionColumnOrder, result.PathColumnOrder, result.SizeColumnOrder, result.CreateDateColumnOrder };
            var columns = ResultColumns;
            // Placed from the first position on, so each column lands at its own index.
            foreach (var i in Enumerable.Range(0, columns.Length).OrderBy(i => orders[i]))
                columns[i].DisplayIndex = Math.Max(0, Math.Min(orders[i], columns.Length - 1));
        }

        /// <summary>
        /// Runs after the user drags a column to a new place.
        /// </summary>
        private void dgResult_ColumnReordered(object sender, DataGridColumnEventArgs e)
        {
            // Read first: each order set below re-applies the orders to the columns.
            var orders = ResultColumns.Select(c => c.DisplayIndex).ToArray();
            // Index i of orders belongs to ResultColumns[i]: 0 is Group and 6 is CreateDate.
            var result = _vm.ResultVM;
            result.GroupColumnOrder = orders[0];
            result.SelectedColumnOrder = orders[1];
            result.FileNameColumnOrder = orders[2];
            result.ExtensionColumnOrder = orders[3];
            result.PathColumnOrder = orders[4];
            result.SizeColumnOrder = orders[5];
            result.CreateDateColumnOrder = orders[6];
        }
    }
}
