using System;
using System.Windows;
using System.Windows.Threading;

using WELTERIX.FastDup.Interfaces;
using WELTERIX.FastDup.Interfaces.FileSystem;

namespace WELTERIX.FastDup.VM.Progress
{
    /// <summary>
    /// A very chatty IEFDupProgressListener that dispatches the data directly to a Progress view model
    /// Not suitable for applications with large amounts of data (can cause app to become non-responsive),
    /// but pretty good for demo applications
    /// </summary>
    public class EFDupProgressListenerDisp :
        IEFDupProgressListener
    {
        private readonly Dispatcher _dispatcher;

        private readonly ProgressVM _vm;

        public EFDupProgressListenerDisp(Dispatcher dispatcher, ProgressVM vm)
        {
            _dispatcher = dispatcher;
            _vm = vm;
        }

        public void StartSearch()
        {
            // Invoke blocks the search thread until the UI thread has reset the view model, so the
            // counters updated below start from zero.
            _dispatcher.Invoke(new Action(() =>
                                          {
                                              _vm.Clear();
                                              _vm.IsStarted = true;
                                          }));
        }

        public void EndSearch()
        {
            // Runs synchronously on the UI thread so the completion step and final refresh happen
            // before the search thread returns from EndSearch.
            _dispatcher.Invoke(new Action(() => { _vm.IsComplete = true; }));
        }

        /// <summary>
        /// Call back to signal the processing of a folder node
        /// </summary>
        /// <param name="path">path of the folder</param>
        public void StartScaningFolder(string path)
        {
        }

        /// <summary>
        /// Call back to indicate when a file in a Folder is opened and being read
        /// </summary>
        /// <param name="file">file info</param>
        public void StartProcessingFile(string file)
        {
            // Counters are written directly from the search thread without raising
            // PropertyChanged; the view only sees them when the refresh timer calls
            // PropertyUpdate.
            _vm.FileCount += 1;
            _vm.FileName = file;
        }

        /// <summary>
        /// Call back to indicate when a file in a Folder has been processed
        /// </summary>
        /// <param name="file">File</param>
        public void CompleteProcessingFile(IEFFileInfo file)
        {
            // Adds the size of every processed file, so FileSize is the total bytes scanned, not
            // the size of the current file.
            _vm.FileSize += file.Size;
        }

        public void DuplicateFileFound(string file, long reclaimSizeDelta)
        {
            _vm.DuplicateFileCount += 1;
            // reclaimSizeDelta is accumulated as given; the view model applies no range check to
            // it.
            _vm.ReclaimableFileSize += reclaimSizeDelta;
        }

        public void FilteredFileFound()
        {
            _vm.FilteredFileCount += 1;
        }
    }
}
