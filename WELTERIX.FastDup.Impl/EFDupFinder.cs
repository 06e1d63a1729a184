/*
 * Runs a duplicate search as a front end over a file scanner and a DuplicateSearch store. Callers
 * set the listener, filters and per-extension rule groups, then call Process, and finally call
 * GetResult to collect the groups found. Process pulls files from the scanner one at a time and
 * routes each into the store. The listener reaches the scanner and store only when Process starts,
 * and a NullProgressListener is used until SetListener is called.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using WELTERIX.FastDup.Impl.CompareRules;
using WELTERIX.FastDup.Impl.Extensions;
using WELTERIX.FastDup.Impl.FileFilters;
using WELTERIX.FastDup.Impl.FileSystem;
using WELTERIX.FastDup.Impl.FolderFilters;
using WELTERIX.FastDup.Interfaces;
using WELTERIX.FastDup.Interfaces.CompareRules;
using WELTERIX.FastDup.Interfaces.Extensions;
using WELTERIX.FastDup.Interfaces.FileFilters;
using WELTERIX.FastDup.Interfaces.FileSystem;
using WELTERIX.FastDup.Interfaces.FolderFilters;

namespace WELTERIX.FastDup.Impl
{
    public class EFDupFinder : IEFDupFinder
    {
        private readonly IEFExtensionRepository _extensionRepository;
        private readonly IEFFileScaner _filescaner;
        private readonly DuplicateSearch _fileStorage;

        private IEFDupProgressListener _listener;

        public EFDupFinder(IEFExtensionRepository extensionRepository, IEFFileScaner filescaner)
        {
            _extensionRepository = extensionRepository;
            _filescaner = filescaner;

            _fileStorage = new DuplicateSearch();

            _listener = new NullProgressListener();
        }

        public void Initialize()
        {
        }

        public IEnumerable<IEFExtensionGroup> ExtensionGroupsRep
        {
            get { return _extensionRepository.GetExtensionGroups(); }
        }

        public void SetListener(IEFDupProgressListener listener)
        {
            _listener = listener;
        }

        public void LoadDefaultConfiguration()
        {
            LoadDefaultConfigurationPrivate();
            LoadDefaultRulesConfiguration();
        }

        /// <summary>
        /// param is an object so that this method can serve as a thread start routine. It must hold
        /// a boxed CancellationToken, or the cast throws.
        /// </summary>
        public void Process(object param)
        {
            _filescaner.SetListener(_listener);
            _fileStorage.SetProgressListener(_listener);

            var cancelToken = (CancellationToken)param;

            ProcessPrivate(cancelToken);
        }

        /// <summary>
        /// Each call builds a new result from the store's current groups.
        /// </summary>
        public IEFDupResult GetResult()
        {
            EFDupResult result = new EFDupResult();
            result.DupGroups = _fileStorage.CollectDupGroups();
            return result;
        }

        /// <summary>
        /// Primary scanning/comparing process
        /// </summary>
        /// <param name="cancelToken"></param>
        private void ProcessPrivate(CancellationToken cancelToken)
        {
            _listener.StartSearch();
            _filescaner.StartScaning();
            EFFileInfo fileInfo = _filescaner.GetNextFile();
            while (fileInfo != null)
            {
                // Cancellation is checked before each file, and EndSearch still runs after a
                // cancelled loop.
                if (cancelToken.IsCancellationRequested)
                    break;
                _listener.StartProcessingFile(fileInfo.Path);

                // A failing file is skipped but still reported as completed, so one bad file does
                // not stop the scan. Errors from the scanner or the listener are not caught.
                try
                {
                    _fileStorage.RouteFile(fileInfo);
                }
                catch
                {
                    //soft failover behavior
                }

                _listener.CompleteProcessingFile(fileInfo);
                fileInfo = _filescaner.GetNextFile();
            }
            _listener.EndSearch();
        }

        private void LoadDefaultConfigurationPrivate()
        {
        }

        private void LoadDefaultRulesConfiguration()
        {
        }

        /// <summary>
        /// Select is lazy, so each filter is cast to its concrete class only when the scanner
        /// enumerates it, and an implementation of another class throws at that point.
        /// </summary>
        public void SetFileFilters(IEnumerable<IEFFileFilter> filters)
        {
            _filescaner.SetFileFilters(filters.Select(f => (EFFileFilter)f));
        }

        public void SetFolderFilters(IEnumerable<IEFFolderFilter> filters)
        {
            _filescaner.SetFolderFilters(filters.Select(f => (EFFolderFilter)f));
        }

        /// <summary>
        /// The rules are cast the same way and stored as a group for the given extensions.
        /// </summary>
        public void SetCompareRules(IEFExtensionGroup extensionGroup, IEnumerable<IEFCompareRule> rules)
        {
            _fileStorage.AddRuleGroup((EFExtensionGroup)extensionGroup, rules.Select(r => (EFCompareRule)r));
        }
    }

    public class EFDupResult : IEFDupResult
    {
        private IEnumerable<IEFFileDupGroup> _dupGroups;

        public IEnumerable<IEFFileDupGroup> DupGroups
        {
            get { return _dupGroups; }
            set { _dupGroups = value; }
        }
    }
}
