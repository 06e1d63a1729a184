// Stand-in for Prism's Unity bootstrapper (Microsoft.Practices.Prism.UnityExtensions), its
// CommonServiceLocator adapter (Microsoft.Practices.Prism.Unity) and TryResolve
// (Microsoft.Practices.Prism), which no registry serves. It runs on the real Unity 5 container.
using System;
using System.Collections.Generic;
using System.Windows;
using CommonServiceLocator;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Unity;
using Unity;

namespace Microsoft.Practices.Prism.UnityExtensions
{
    public abstract class UnityBootstrapper
    {
        public IUnityContainer Container { get; private set; }

        protected DependencyObject Shell { get; set; }

        protected ModuleCatalog ModuleCatalog { get; private set; }

        /// <summary>
        /// Creates the container and the service locator over it, fills the module catalog,
        /// creates the shell and initializes the modules, in that order.
        /// </summary>
        public void Run()
        {
            Container = new UnityContainer();
            var locator = new UnityServiceLocatorAdapter(Container);
            ServiceLocator.SetLocatorProvider(() => locator);

            ModuleCatalog = new ModuleCatalog();
            ConfigureModuleCatalog();
            Shell = CreateShell();
            InitializeModules();
        }

        protected abstract DependencyObject CreateShell();

        protected virtual void ConfigureModuleCatalog()
        {
        }

        /// <summary>
        /// Resolves each catalogued module through the container and initializes it.
        /// </summary>
        protected virtual void InitializeModules()
        {
            foreach (var moduleInfo in ModuleCatalog.Modules)
            {
                var module = (IModule)Container.Resolve(Type.GetType(moduleInfo.ModuleType, true));
                module.Initialize();
            }
        }
    }
}

namespace Microsoft.Practices.Prism.Unity
{
    public class UnityServiceLocatorAdapter : ServiceLocatorImplBase
    {
        private readonly IUnityContainer _container;

        public UnityServiceLocatorAdapter(IUnityContainer container)
        {
            _container = container;
        }

        protected override object DoGetInstance(Type serviceType, string key)
        {
            return _container.Resolve(serviceType, key);
        }

        protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
        {
            return _container.ResolveAll(serviceType);
        }
    }
}

namespace Microsoft.Practices.Prism
{
    public static class ServiceLocatorExtensions
    {
        /// <summary>
        /// The instance, or default(T) when the locator cannot resolve it.
        /// </summary>
        public static T TryResolve<T>(this IServiceLocator locator)
        {
            try
            {
                return locator.GetInstance<T>();
            }
            catch (ActivationException)
            {
                return default(T);
            }
        }
    }
}
