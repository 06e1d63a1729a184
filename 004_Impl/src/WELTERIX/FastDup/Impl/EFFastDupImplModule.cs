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
using Microsoft.Practices.Unity;

namespace WELTERIX.FastDup.Impl
{
	public class EFFastDupImplModule : IModule
	{
		private readonly IUnityContainer _container;

		public EFFastDupImplModule( IUnityContainer container )
		{
			_container = container;
		}

		/// <summary>
		/// Registers each interface with Unity's default transient lifetime, so every resolve
		/// builds a new instance and no scanner, filter or repository is shared between callers.
		/// </summary>
		public void Initialize()
		{
			_container.RegisterType<IEFDupFinderConstructor, DupFinderConstructor>();
			// Registered by concrete type only, so consumers resolve EFDupFinder directly rather
			// than through an interface.
			_container.RegisterType<EFDupFinder>();

			_container.RegisterType<IEFCompareRuleContent, ContentRule>();
			_container.RegisterType<IEFCompareRuleDates, DatesRule>();
			_container.RegisterType<IEFCompareRuleHash, HashRule>();
			_container.RegisterType<IEFCompareRuleImage, ImageRule>();
			_container.RegisterType<IEFCompareRuleMusic, MusicRule>();
			_container.RegisterType<IEFCompareRuleName, NameRule>();
			_container.RegisterType<IEFCompareRuleSize, SizeRule>();

			// EFFileScaner's constructor takes an EFFolderFilterGroup, which Unity builds as a
			// concrete type when it resolves the scanner.
			_container.RegisterType<IEFFileScaner, EFFileScaner>();
			_container.RegisterType<IEFFileSystem, EFFileSystem>();

			_container.RegisterType<IEFFolderFilter, EFFolderFilter>();

			_container.RegisterType<IEFExtensionGroup, EFExtensionGroup>();
			_container.RegisterType<IEFExtensionRepository, EFExtensionRepository>();
			_container.RegisterType<IEFFileFilterSize, SizeFileFilter>();
			_container.RegisterType<IEFFileFilterExtension, ExtensionFileFilter>();
			_container.RegisterType<IEFFileFilterAttr, AttrFileFilter>();
			_container.RegisterType<IEFFileFilterCreateDate, CreateDateFileFilter>();
		}
	}
}
