/*
 * Presents a modal Yes/No confirmation before a delete, following the same IDialogWindow pattern
 * as the other dialogs. The choice travels back through DialogResult, true for Yes and false for
 * No, while Result is only preset to false during initialization. The window service can attach an
 * owner with SetOwner and end the dialog early with ForceClose.
 */
using System;
using System.Windows;
using WELTERIX.Common.Servicies.Interface.WindowService;

// ReSharper disable once CheckNamespace

namespace WELTERIX.FastDup.Dialogs
{
    /// <summary>
    /// Interaction logic for ConfirmDelete.xaml
    /// </summary>
    public partial class ConfirmDelete : IDialogWindow
    {
        #region Constructor -----------------------------------------------------------------------
        public ConfirmDelete()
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
            // On a window opened with ShowDialog, assigning DialogResult also closes it and
            // becomes the return value of ShowDialog.
            DialogResult = true;
            Close();
        }

        private void btnNo_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void dlgConfirmDelete_Initialized(object sender, EventArgs e)
        {
            // A false default keeps Result meaningful when the dialog is dismissed by ForceClose
            // or the title bar.
            Result = false;
        }
        #endregion Event Handlers -----------------------------------------------------------------
    }
}
