/*
 * Modal window that gathers rename and move settings in one step, for a window service using the
 * IDialogWindow and IWindow interfaces. The container-taking constructor builds a RenameMoveVM,
 * whose RenameVM and MoveVM parts hold the prefix, postfix and target folder. Result packs those
 * three values into one array. Explicit interface members forward to the Window's own members and
 * events.
 */
using System;
using System.Windows;

using WELTERIX.FastDup.VM;
using Unity;

namespace WELTERIX.FastDup.Dialogs
{
    /// <summary>
    /// Логика взаимодействия для RenameMoveDialog.xaml
    /// </summary>
    public partial class RenameMoveDialog: Window, WELTERIX.Common.Servicies.Interface.WindowService.IDialogWindow, WELTERIX.Common.Servicies.Interface.WindowService.IWindow
    {
        private readonly RenameMoveVM _vm;
        public RenameMoveDialog()
        {
            InitializeComponent();
        }

        public RenameMoveDialog(IUnityContainer unity)
        {
            // The view model must be the data context before InitializeComponent so bindings in
            // the XAML attach to it.
            this.DataContext = _vm = new RenameMoveVM(unity);
            InitializeComponent();
        }

        public Object Result
        {
            // Order is fixed: index 0 prefix, 1 postfix, 2 folder; for prefix "a_", postfix "" and
            // folder "out", callers get {"a_", "", "out"}. A new array is built on each read.
            get { return new string[]{_vm.RenameVM.Prefix, _vm.RenameVM.Postfix, _vm.MoveVM.Folder};}
            set
            {
            }
        }

        public void SetOwner(WELTERIX.Common.Servicies.Interface.WindowService.IWindow owner)
        {
            // If owner is not a Window, the cast yields null and the dialog is shown unowned.
            Owner = owner as Window;
        }

        public void ForceClose()
        {
            Close();
        }
        #region System.Windows.Window functions
        Nullable<bool> WELTERIX.Common.Servicies.Interface.WindowService.IDialogWindow.ShowDialog()
        {
            return base.ShowDialog();
        }

        Nullable<bool> WELTERIX.Common.Servicies.Interface.WindowService.IDialogWindow.DialogResult
        {
            get
            {
                return base.DialogResult;
            }
            set
            {
                DialogResult = value;
            }
        }

        void WELTERIX.Common.Servicies.Interface.WindowService.IWindow.Close()
        {
            Close();
        }

        object WELTERIX.Common.Servicies.Interface.WindowService.IWindow.DataContext
        {
            get
            {
                return base.DataContext;
            }
            set
            {
                base.DataContext = value;
            }
        }

        bool WELTERIX.Common.Servicies.Interface.WindowService.IWindow.IsLoaded
        {
            get { return base.IsLoaded; }
        }

        event EventHandler WELTERIX.Common.Servicies.Interface.WindowService.IWindow.Closed
        {
            add
            {
                // Subscribers added through the interface land on the Window's own Closed event,
                // so they fire when the window really closes.
                this.Closed += value;
            }
            remove
            {
                this.Closed -= value;
            }
        }

        event RoutedEventHandler WELTERIX.Common.Servicies.Interface.WindowService.IWindow.Loaded
        {
            add
            {
                this.Loaded += value;
            }
            remove
            {
                this.Loaded -= value;
            }
        }

        #endregion

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }
    }
}
