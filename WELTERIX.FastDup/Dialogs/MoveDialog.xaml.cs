/*
 * Modal folder-picking window that a window service can drive through the IDialogWindow and
 * IWindow interfaces. The container-taking constructor builds a MoveVM and makes it the data
 * context. After OK or Cancel sets DialogResult, callers read Result to get the view model's
 * Folder. Interface members are explicit and forward to the matching Window members, so the
 * service sees ordinary WPF window behavior.
 */
using System;
using System.Windows;


using WELTERIX.FastDup.VM;

using Microsoft.Practices.Prism.Unity;
using Unity;
using WELTERIX.Common.Servicies;

namespace WELTERIX.FastDup.Dialogs
{
    /// <summary>
    /// Логика взаимодействия для MoveDialog.xaml
    /// </summary>
    public partial class MoveDialog: Window, WELTERIX.Common.Servicies.Interface.WindowService.IDialogWindow, WELTERIX.Common.Servicies.Interface.WindowService.IWindow
    {
        private readonly IUnityContainer _unity;
        private readonly MoveVM _vm;
        /// <summary>
        /// Leaves _vm and DataContext unset; only the XAML content is built.
        /// </summary>
        public MoveDialog()
        {
            InitializeComponent();
        }

        public MoveDialog(IUnityContainer unity)
        {
            _unity = unity;
            // The view model goes into DataContext before InitializeComponent, so XAML bindings
            // find it from the moment they are created.
            this.DataContext = _vm = new MoveVM(_unity);
            InitializeComponent();
        }

        public Object Result
        {
            // Reads the view model's current Folder at call time; nothing is captured when OK is
            // pressed.
            get{return _vm.Folder;}
            set 
            {
            }
        }

        public void SetOwner(WELTERIX.Common.Servicies.Interface.WindowService.IWindow owner)
        {
            // An owner that is not a WPF Window becomes null, leaving the dialog without an owner.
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
            // Setting DialogResult is only allowed while the window was opened with ShowDialog;
            // WPF then ends the modal loop and ShowDialog returns true.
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
