/*
 * Offers two ways out of a modal dialog. OK first starts the process for a fixed web address and
 * then ends the dialog with DialogResult true. Cancel ends it with false without opening anything.
 * The hyperlink in the window opens its own target the same way, and SetOwner and ForceClose let
 * the window service attach and dismiss the dialog.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Navigation;
using WELTERIX.Common.Servicies.Interface.WindowService;
// ReSharper disable once CheckNamespace

namespace WELTERIX.FastDup.Dialogs
{
    /// <summary>
    /// Interaction logic for ExpireDialog.xaml
    /// </summary>
    public partial class ExpireDialog : IDialogWindow
    {
        #region Constructor -----------------------------------------------------------------------
        public ExpireDialog()
        {
            InitializeComponent();
        }
        #endregion Constructor --------------------------------------------------------------------
        #region IDialogWindow implementation ------------------------------------------------------
        public object Result { get; set; }
        #endregion IDialogWindow implementation ---------------------------------------------------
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
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Process.Start runs before DialogResult is set, so if launching the address throws,
            // the dialog stays open with no result.
            Process.Start("http://www.vendor.example/site");
            DialogResult = true;
            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void hplGalreNex_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // The address comes from the hyperlink's NavigateUri, converted to a string for the
            // shell.
            Process.Start(e.Uri.ToString());
        }

        #endregion Event Handlers -----------------------------------------------------------------
    }
}
