/*
 * Shows a dialog that collects a prefix and a postfix, bound through a RenameVM created in the
 * constructor. OK and Cancel set DialogResult before closing, and the caller reads the two strings
 * from Result.
 */
using System;
using System.Windows;
using WELTERIX.Common.Servicies.Interface.WindowService;
using WELTERIX.FastDup.VM;

namespace WELTERIX.FastDup.Dialogs
{
	/// <summary>
	/// Логика взаимодействия для RenameDialog.xaml
	/// </summary>
	public partial class RenameDialog : Window, IDialogWindow
	{
		private readonly RenameVM _vm;
		public RenameDialog()
		{
			// The view model is assigned before InitializeComponent so bindings in the XAML find
			// it when they are built.
			DataContext = _vm = new RenameVM();
			InitializeComponent();
		}
		#region IDialog Components
		public object Result
		{
			// Returns a new two-element array with Prefix at index 0 and Postfix at index 1.
			get { return new[] { _vm.Prefix, _vm.Postfix }; }
			set { throw new NotSupportedException(); }
		}
		public void SetOwner(IWindow owner)
		{
			// An owner that is not a WPF Window becomes null here.
			Owner = owner as Window;
		}
		public void ForceClose()
		{
			Close();
		}

		private void btnOK_Click(object sender, RoutedEventArgs e)
		{
			DialogResult = true;
			Close();
		}
		private void btnCancel_Click(object sender, RoutedEventArgs e)
		{
			DialogResult = false;
			Close();
		}
		#endregion
	}
}
