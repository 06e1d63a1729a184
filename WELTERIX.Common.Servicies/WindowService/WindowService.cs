/*
 * Shows a modal dialog after binding the view model and any load or close callbacks to the view;
 * the shorter overload forwards with no callbacks.
 */
using WELTERIX.Common.Servicies.Interface.WindowService;
using System;

namespace WELTERIX.Common.Servicies.WindowService
{
    public class WindowService : IWindowService
    {
        public WindowService() { }

        public void ShowDialog<TViewModel>(IDialogWindow view, TViewModel viewModel, Action<TViewModel> onDialogLoaded, Action<TViewModel> onDialogClose, IWindow owner = null)
        {
            if (viewModel != null)
            {
                view.DataContext = viewModel;
            }

            if (onDialogLoaded != null)
            {
                // Each callback gets the same viewModel that was passed in, even when it is null
                // and DataContext was left unset.
                view.Loaded += (s, e) => onDialogLoaded(viewModel);
            }

            if (onDialogClose != null)
            {
                view.Closed += (_, __) => onDialogClose(viewModel);
            }

            view.SetOwner(owner);
            view.ShowDialog();
        }

        public void ShowDialog<TViewModel>(IDialogWindow view, TViewModel viewModel = default(TViewModel), IWindow owner = null)
        {
            this.ShowDialog(view, viewModel, null, null, owner);
        }
    }
}
