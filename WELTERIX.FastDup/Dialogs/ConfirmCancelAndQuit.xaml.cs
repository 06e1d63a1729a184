/*
 * Asks the user to confirm cancelling and quitting in a modal Yes/No dialog hosted through
 * IDialogWindow. Yes ends the dialog with DialogResult true and No with false, and that is the
 * value ShowDialog hands back to the caller. Result is set to false once when the window
 * initializes, and neither button changes it.
 */
using System;
using System.Windows;
using WELTERIX.Common.Servicies.Interface.WindowService;

// ReSharper disable once CheckNamespace
namespace WELTERIX.FastDup.Dialogs
{
    /// <summary>
    /// Interaction logic for ConfirmCancelAndQuit.xaml
    /// </summary>
    public partial class ConfirmCancelAndQuit : IDialogWindow
    {
        #region Constructor -----------------------------------------------------------------------
        public ConfirmCancelAndQuit()
        {
            InitializeComponent();
        }
        #endregion Constructor --------------------------------------------------------------------

        #region IDialogWindow implementation ------------------------------------------------------
        public object Result { get; set; }
        #endregion IDialogWindow implementation

        #region Public Methods --------------------------------------------------------------------
        public void SetOwner(IWindow owner)
        {
            // A non-Window owner becomes null through the cast, so the dialog then opens unowned.
            Owner = owner as Window;
        }

        public void ForceClose()
        {
            Close();
        }
        #endregion Public Methods -----------------------------------------------------------------

        #region Event Handlers --------------------------------------------------------------------
        private void btnYes_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void btnNo_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void dlgConfirmCancelAndQuit_Initialized(object sender, EventArgs e)
        {
            // Runs during initialization, before the window is shown, so Result reads false even
            // if the dialog is closed without pressing a button.
            Result = false;
        }
        #endregion Event Handlers -----------------------------------------------------------------
    }
}
