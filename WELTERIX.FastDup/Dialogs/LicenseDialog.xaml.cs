/*
 * Displays a modal dialog with a single OK button that closes it with DialogResult true; SetOwner
 * and ForceClose serve the window service.
 */
using System.Windows;
using WELTERIX.Common.Servicies.Interface.WindowService;

// ReSharper disable once CheckNamespace

namespace WELTERIX.FastDup.Dialogs
{
    /// <summary>
    /// Interaction logic for LicenseDialog.xaml
    /// </summary>
    public partial class LicenseDialog: IDialogWindow
    {
        public LicenseDialog()
        {
            InitializeComponent();
        }

        public object Result { get; set; }

        public void SetOwner(IWindow owner)
        {
            // Any owner that is not a WPF Window becomes null through this cast.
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
    }
}
