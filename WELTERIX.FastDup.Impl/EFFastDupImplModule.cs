/*
 * Registers the duplicate finder's implementation classes with the Unity container when the Prism
 * module manager initializes the module. Each interface (comparison rules, file scanner, file
 * system, folder filter, extension groups and file filters) is mapped to its concrete class. No
 * registration here names a lifetime manager, so Unity builds a new instance on every resolve.
 */
using WELTERIX.FastDup.Impl.Extensions;
using WELTERIX.FastDup.Impl.FileFilters;
using WELTERIX.FastDup.Impl.FileSystem;
using WELTERIX.FastDup.Impl.FolderFilters;
using WELTERIX.FastDup.Impl.Repositories;
using WELTERIX.FastDup.Interfaces;
using WELTERIX.FastDup.Interfaces.CompareRules;
using WELTERIX.FastDup.Interfaces.Extensions;
using WELTERIX.FastDup.Interfaces.FileFilters;
using WELTERIX.FastDup.Interfaces.FileSystem;
using WELTERIX.FastDup.Interfaces.FolderFilters;
using Microsoft.Practices.Prism.Modularity;
using Unity;

namespace WELTERIX.FastDup.Impl
{
	public class EFFastDupImplModule : IModule
	{
		/// <summary>
		/// Container supplied through constructor injection; Initialize writes all registrations
		/// into it.
		/// </summary>
		private readonly IUnityContainer _container;

		public EFFastDupImplModule( IUnityContainer container )
		{
			_container = container;
		}

		public void Initialize()
		{
			_container.RegisterType<IEFDupFinderConstructor, DuplicateFinderFactory>();
			// Registers the concrete finder class with no interface, so it can be resolved by its
			// own type with its dependencies injected.
			_container.RegisterType<EFDupFinder>();

			_container.RegisterType<IEFCompareRuleContent, ContentCompareRule>();
			_container.RegisterType<IEFCompareRuleDates, DateCompareRule>();
			_container.RegisterType<IEFCompareRuleHash, HashCompareRule>();
			_container.RegisterType<IEFCompareRuleImage, ImageCompareRule>();
			_container.RegisterType<IEFCompareRuleMusic, MusicCompareRule>();
			_container.RegisterType<IEFCompareRuleName, NameCompareRule>();
			_container.RegisterType<IEFCompareRuleSize, SizeCompareRule>();

			_container.RegisterType<IEFFileScaner, EFFileScaner>();
			_container.RegisterType<IEFFileSystem, EFFileSystem>();

			_container.RegisterType<IEFFolderFilter, EFFolderFilter>();

			_container.RegisterType<IEFExtensionGroup, EFExtensionGroup>();
			_container.RegisterType<IEFExtensionRepository, EFExtensionRepository>();
			_container.RegisterType<IEFFileFilterSize, SizeFileFilter>();
			_container.RegisterType<IEFFileFilterExtension, ExtensionFileFilter>();
			_container.RegisterType<IEFFileFilterAttr, AttributeFileFilter>();
			_container.RegisterType<IEFFileFilterCreateDate, CreateDateFileFilter>();
		}
	}
}
