/*
 * Edits whatever object is bound as the DataContext in a modal OK/Cancel dialog and returns that
 * object through Result when it closes.
 */
using System.Windows;
using WELTERIX.Common.Servicies.Interface.WindowService;

// ReSharper disable once CheckNamespace

namespace WELTERIX.FastDup.Dialogs
{
    /// <summary>
    /// Interaction logic for FileGroupEditDialog.xaml
    /// </summary>
    public partial class FileGroupEditDialog : IDialogWindow
    {
        public object Result { get; set; }

        public FileGroupEditDialog()
        {
            InitializeComponent();
        }

        public void SetOwner(IWindow owner)
        {
            Owner = owner as Window;
        }

        public void ForceClose()
        {
            // Copied on every close, including Cancel, so Result holds the DataContext either way
            // and only DialogResult tells whether the edit was accepted.
            Result = DataContext;
            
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
