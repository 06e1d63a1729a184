/*
 * Bundles three view models into one profile and forwards filter and rule requests to them.
 * Compare rules come only from BasicCompareRulesVM. Folder filters and file filters both come from
 * FolderFilterVM. The constructor passes the same container to the first two, and building
 * FolderFilterVM loads its saved settings at once.
 */
using System.Collections.Generic;
using Unity;
using WELTERIX.FastDup.Interfaces.CompareRules;
using WELTERIX.FastDup.Interfaces.FileFilters;
using WELTERIX.FastDup.Interfaces.FolderFilters;
using WELTERIX.FastDup.VM.CompareRules;
using WELTERIX.FastDup.VM.FileFolderFilters;

namespace WELTERIX.FastDup.VM
{
	public class ProfileVM
	{
		private readonly IUnityContainer _container;

		public BasicCompareRulesVM BasicCompareRulesVM { get; private set; }
		
		public FolderFilterVM FolderFilterVM { get; private set; }

		public ExpertCompareRulesVM ExpertCompareRulesVM { get; private set; }

		public ProfileVM(IUnityContainer container)
		{
			_container = container;
			BasicCompareRulesVM = new BasicCompareRulesVM(_container);
			FolderFilterVM = new FolderFilterVM(_container);
			// This model is created without the container, and no method here reads from it.
			ExpertCompareRulesVM = new ExpertCompareRulesVM();
		}

		public void CreateDefaultProfile()
		{
		}

		public List<IEFCompareRule> GetCompareRules()
		{
			return BasicCompareRulesVM.GetCompareRules();
		}

		public List<IEFFolderFilter> GetFolderFilters()
		{
			return FolderFilterVM.GetFolderFilters();
		}

		public List<IEFFileFilter> GetFileFilters()
		{
			return FolderFilterVM.GetFileFilters();
		}
	}
}
