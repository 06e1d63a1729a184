/*
 * Shows the about box as a modal WPF dialog that the window service can own and close through
 * IDialogWindow. The OK button ends the dialog with a true result. The hyperlink handler passes
 * the clicked address to the operating system rather than navigating inside the window.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Navigation;
using WELTERIX.Common.Servicies.Interface.WindowService;
// ReSharper disable once CheckNamespace

namespace WELTERIX.FastDup.Dialogs
{
    /// <summary>
    /// Interaction logic for AboutDialog.xaml
    /// </summary>
    public partial class AboutDialog : IDialogWindow
    {
        #region Constructor -----------------------------------------------------------------------
        public AboutDialog()
        {
            InitializeComponent();
        }
        #endregion Constructor --------------------------------------------------------------------
        #region IDialogWindow implementation ------------------------------------------------------
        /// <summary>
        /// Required by IDialogWindow; nothing in this class assigns it, so it stays null unless a
        /// caller sets it.
        /// </summary>
        public object Result { get; set; }
        #endregion IDialogWindow implementation ---------------------------------------------------
        #region Public Methods --------------------------------------------------------------------
        public void SetOwner(IWindow owner)
        {
            // The cast yields null for an IWindow that is not a WPF Window, which leaves the
            // dialog without an owner.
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
            DialogResult = true;
            Close();
        }

        private void hplGalreNex_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Process.Start(e.Uri.ToString());
        }

        #endregion Event Handlers -----------------------------------------------------------------
    }
}
