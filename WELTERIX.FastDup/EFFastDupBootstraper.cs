/*
 * Starts the application through Prism's Unity bootstrapper. The module catalog gets the
 * implementation module, and after base module initialization the container receives the settings,
 * object storage and window services, the named dialog registrations and the duplicate finder.
 * Only after that is the main window resolved, made the application's main window, shown, and
 * stored in the object storage service under the MainWindow name. Because CreateShell yields
 * nothing, shell creation happens at the end of InitializeModules instead.
 */
using Microsoft.Practices.Prism.UnityExtensions;
using System.Windows;
using Microsoft.Practices.Prism.Modularity;
using WELTERIX.FastDup.Impl;
using WELTERIX.Common.Servicies;
using CommonServiceLocator;
using Unity;
using WELTERIX.Common.Servicies.Interface.ObjectStorage;
using WELTERIX.Common.Servicies.ObjectServiceLocator;
using WELTERIX.Common.Servicies.WindowService;
using WELTERIX.Common.Configuration;
using WELTERIX.FastDup.Dialogs;
using WELTERIX.Common.Servicies.Interface.WindowService;
using WELTERIX.FastDup.VM;
using WELTERIX.FastDup.VM.Windows;
using WELTERIX.FastDup.Interfaces;


namespace WELTERIX.FastDup
{
    class EFFastDupBootstraper : UnityBootstrapper
    {
        /// <summary>
        /// Returns no shell, so the base run creates none; the window is built at the end of
        /// InitializeModules instead.
        /// </summary>
        protected override DependencyObject CreateShell()
        {
            return null;
        }

        protected override void InitializeModules()
        {
            // Runs module initialization first, so the registrations below come after it and
            // anything resolved while modules initialize cannot see them.
            base.InitializeModules();
            Container.RegisterInstance(new ApplicationSettingsCollection());
            // Registers the container as an instance of its own interface, which is what MoveVM
            // receives through its constructor.
            Container.RegisterInstance(Container);
            Container.RegisterInstance( (IObjectStorageService)new ObjectStorageService());
            Container.RegisterInstance((IWindowService)new WindowService());

            // Each dialog is registered under its WindowType name as a string. Callers must
            // resolve with the same string, as MoveVM does for FolderDialog.
            Container.RegisterType<IDialogWindow, AddFolderDialog>($"{WindowType.FolderDialog}");
            Container.RegisterType<IDialogWindow, FileGroupDialog>($"{WindowType.FileGroupDialog}");
            Container.RegisterType<IDialogWindow, FileGroupEditDialog>($"{WindowType.FileGroupEditDialog}");
            Container.RegisterType<IDialogWindow, ConfirmCancelAndQuit>($"{WindowType.ConfirmCancelAndQuit}");
            Container.RegisterType<IDialogWindow, ConfirmDelete>($"{WindowType.ConfirmDelete}");
            Container.RegisterType<IDialogWindow, RenameDialog>($"{WindowType.RenameDialog}");
            Container.RegisterType<IDialogWindow, MoveDialog>($"{WindowType.MoveDialog}");
            Container.RegisterType<IDialogWindow, RenameMoveDialog>($"{WindowType.RenameMoveDialog}");
            Container.RegisterType<IDialogWindow, LicenseDialog>($"{WindowType.LicenseDialog}");
            Container.RegisterType<IDialogWindow, AboutDialog>($"{WindowType.AboutDialog}");
            Container.RegisterType<IDialogWindow, ExpireDialog>($"{WindowType.ExpireDialog}");

            InitDupFinder();

            // Resolved only after InitDupFinder, so the finder instance is already registered for
            // anything in the window's resolution that needs it.
            Shell = ServiceLocator.Current.GetInstance<MainWindow>();
            System.Windows.Application.Current.MainWindow = (Window)Shell;
            System.Windows.Application.Current.MainWindow.Show();

            var objectStorageService = Container.Resolve<IObjectStorageService>();
            // The shell must be a Window and also implement IWindow, or one of these casts throws.
            objectStorageService.AddInstance($"{WindowType.MainWindow}", (IWindow)Shell);
        }

        protected override void ConfigureModuleCatalog()
        {
            var type = typeof(EFFastDupImplModule);
            ModuleCatalog.AddModule(new ModuleInfo(type.Name, type.AssemblyQualifiedName));
        }

        private void InitDupFinder()
        {
            var dupFinder = Container.Resolve<IEFDupFinderConstructor>().CreateFinder();
            Container.RegisterInstance(dupFinder);
            dupFinder.Initialize();
            dupFinder.LoadDefaultConfiguration();
        }
    }
}
