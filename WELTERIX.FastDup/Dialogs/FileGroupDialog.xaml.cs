/*
 * Hosts a modal OK/Cancel dialog whose buttons set DialogResult and then close through ForceClose,
 * so the window service and the buttons share one closing path.
 */
using System.Windows;
using WELTERIX.Common.Servicies.Interface.WindowService;

namespace WELTERIX.FastDup.Dialogs
{
    /// <summary>
    /// Interaction logic for FileGroupDialog.xaml
    /// </summary>
    public partial class FileGroupDialog : IDialogWindow
    {
        public FileGroupDialog()
        {
            InitializeComponent();
        }
        /// <summary>
        /// No code here assigns Result; the caller reads the outcome from DialogResult.
        /// </summary>
        public object Result { get; set; }

        public void SetOwner(IWindow owner)
        {
            Owner = owner as Window;
        }

        public void ForceClose()
        {
            Close();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            ForceClose();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            ForceClose();
        }
    }
}
