/*
 * Combines folder filters to decide which folders get scanned. Include filters supply root paths,
 * and GetFilteredFolders walks each root recursively through the file system wrapper. At every
 * folder it asks GetFiltersResult, where any Ignore wins and otherwise IncludeWithoutSubFolders
 * outranks IncludeWithSubFolders. Filters must be filled before the scan methods run, since each
 * call reads the list afresh.
 */
using System.Collections.Generic;
using System.Linq;
using WELTERIX.FastDup.Impl.FileSystem;
using WELTERIX.FastDup.Interfaces.FolderFilters;

namespace WELTERIX.FastDup.Impl.FolderFilters
{
    public class EFFolderFilterGroup
    {
        /// <summary>
        /// Used both to list subfolders and to build each returned EFFolderInfo.
        /// </summary>
        private readonly IEFFileSystem mFileSystem;

        #region Construction

        public EFFolderFilterGroup(IEFFileSystem fileSystem)
        {
            this.mFileSystem = fileSystem;
            this.Filters = new List<IEFFolderFilter>();
        }

        #endregion

        #region Filters

        /// <summary>
        /// The setter is private, so callers add filters to this list itself.
        /// </summary>
        public List<IEFFolderFilter> Filters { get; private set; }

        #endregion

        #region Scan Folder

        public List<EFFolderInfo> GetRootFolders()
        {
            // Keeps only include roots that every filter yields IncludeWithSubFolders for.
            return
                this.Filters.Select(f => f.GetRootFolder())
                    .Where(r => r != null)
                    .Where(r => !this.Filters.Any(f => f.FilterFolder(r) != EFFolderFilterResult.IncludeWithSubFolders))
                    .Select(r => new EFFolderInfo(this.mFileSystem, r))
                    .ToList();
        }

        public List<EFFolderInfo> GetFilteredFolders()
        {
            // A root is dropped only when some filter ignores it. Repeated include paths are not
            // merged, so the same subtree is collected once per duplicate.
            var rootFolders =
                this.Filters.Select(f => f.GetRootFolder())
                    .Where(r => r != null)
                    .Where(r => !this.Filters.Any(f => f.FilterFolder(r) == EFFolderFilterResult.Ignore))
                    .ToList();

            var ret = new List<EFFolderInfo>();
            if (rootFolders.Count == 0)
                return ret;

            rootFolders.ForEach(r => this.Collect(r, ret));
            return ret;
        }

        private void Collect(string parentPath, List<EFFolderInfo> ret)
        {
            EFFolderFilterResult result;
            List<string> subfolders;

            result = this.GetFiltersResult(parentPath);
            // Ignore prunes the whole subtree: subfolders are not visited.
            if (result == EFFolderFilterResult.Ignore)
                return;

            // IncludeWithoutSubFolders skips only this folder while its children are still walked.
            // For example, an exclude filter on A without subfolders leaves A out but still adds
            // A\B.
            if (result != EFFolderFilterResult.IncludeWithoutSubFolders)
                ret.Add(new EFFolderInfo(this.mFileSystem, parentPath));

            // Null means no subfolders to visit; recursion depth equals folder nesting depth.
            subfolders = this.mFileSystem.GetDirectSubfolders(parentPath);
            if (subfolders != null)
                subfolders.ForEach(p =>
                {
                    this.Collect(p, ret);
                });
        }

        #endregion

        #region Filters Evaluation

        /// <summary>
        /// With no filters the result is IncludeWithSubFolders. For example, with filters [include
        /// R, exclude R\X with subfolders], the path R\X\Y gets IncludeWithSubFolders from the
        /// first and Ignore from the second, so it is ignored.
        /// </summary>
        public EFFolderFilterResult GetFiltersResult(string path)
        {
            var ret = EFFolderFilterResult.IncludeWithSubFolders;
            EFFolderFilterResult result;

            foreach (var filter in this.Filters)
            {
                result = filter.FilterFolder(path);
                if (result == EFFolderFilterResult.Ignore)
                    return result;
                if (result == EFFolderFilterResult.IncludeWithoutSubFolders)
                    ret = EFFolderFilterResult.IncludeWithoutSubFolders;
            }
            return ret;
        }

        #endregion
    }
}
