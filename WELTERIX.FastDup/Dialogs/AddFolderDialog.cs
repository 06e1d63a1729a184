/*
 * Wraps a folder browser as a dialog window, returning the chosen folder from ShowDialog as a
 * one-item list in Result.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using WELTERIX.Common.Servicies.Interface.WindowService;
using WPFFolderBrowser;

namespace WELTERIX.FastDup.Dialogs
{
    internal class AddFolderDialog : IDialogWindow
    {
        private IWindow _owner;

        public event EventHandler Closed;
        public event RoutedEventHandler Loaded;

        public object DataContext { get; set; }
        public bool? DialogResult { get; set; }
        public object Result { get; set; }

        public bool IsLoaded => false;

        public bool? ShowDialog()
        {
            // Loaded and Closed fire with null event args around the browser call.
            Loaded?.Invoke(this, null);
            var wfd = new WPFFolderBrowserDialog();
            // An owner that is not a WPF Window is cast to null.
            DialogResult = wfd.ShowDialog(_owner as Window);

            // Cancel or a null result leaves Result null.
            Result = DialogResult == true ? new List<string> { wfd.FileName } : null;

            Closed?.Invoke(this, null);
            return DialogResult;
        }

        public void SetOwner(IWindow owner)
        {
            _owner = owner;
        }

        public void Close()
        {
        }

        public void ForceClose()
        {
        }
    }
}
