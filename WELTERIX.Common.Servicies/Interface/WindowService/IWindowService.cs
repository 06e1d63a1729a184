/*
 * Interfaces that let a view model open and close windows and modal dialogs through a service
 * instead of through concrete window classes. IWindowService.ShowDialog takes the dialog view, its
 * view model and an optional owner, and some overloads take callbacks that receive that view
 * model.
 */
using System;
using System.Windows;

namespace WELTERIX.Common.Servicies.Interface.WindowService
{
    public interface IWindow
    {
        object DataContext { get; set; }
        bool IsLoaded { get; }
        object Result { get; set; }

        event EventHandler Closed;
        event RoutedEventHandler Loaded;

        void Close();
    }

    public interface IDialogWindow : IWindow
    {
        bool? DialogResult { get; set; }

        bool? ShowDialog();
        /// <summary>
        /// Sets another IWindow as this dialog's owner.
        /// </summary>
        void SetOwner(IWindow owner);
        void ForceClose();
    }

    public interface IWindowService
    {
        /// <summary>
        /// The callbacks receive the same view model instance that is passed in.
        /// </summary>
        void ShowDialog<TViewModel>(IDialogWindow view, TViewModel viewModel, Action<TViewModel> onDialogLoaded, Action<TViewModel> onDialogClose, IWindow owner = null);
        void ShowDialog<TViewModel>(IDialogWindow view, TViewModel viewModel = default(TViewModel), IWindow owner = null);
    }
}
