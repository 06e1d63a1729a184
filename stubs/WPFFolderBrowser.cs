// Stand-in for WPFFolderBrowser's WPFFolderBrowserDialog, which no registry serves: a folder
// picker over Windows Forms' FolderBrowserDialog.
using System;
using System.Windows;
using System.Windows.Interop;

namespace WPFFolderBrowser
{
    public class WPFFolderBrowserDialog
    {
        /// <summary>
        /// The folder picked.
        /// </summary>
        public string FileName { get; set; }

        public bool? ShowDialog(Window owner)
        {
            using (var dialog = new System.Windows.Forms.FolderBrowserDialog())
            {
                var result = owner == null
                    ? dialog.ShowDialog()
                    : dialog.ShowDialog(new OwnerWindow(new WindowInteropHelper(owner).Handle));
                if (result != System.Windows.Forms.DialogResult.OK)
                    return false;

                FileName = dialog.SelectedPath;
                return true;
            }
        }

        private sealed class OwnerWindow : System.Windows.Forms.IWin32Window
        {
            public OwnerWindow(IntPtr handle)
            {
                Handle = handle;
            }

            public IntPtr Handle { get; private set; }
        }
    }
}
