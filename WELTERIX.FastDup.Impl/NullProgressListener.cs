/*
 * Progress listener whose seven callbacks all do nothing, for use wherever a listener is required
 * but no progress should be reported. Each call returns at once and keeps no state.
 */
using WELTERIX.FastDup.Interfaces;
using WELTERIX.FastDup.Interfaces.FileSystem;

/////////////////////////////////////////////////////////////////////////

sealed class NullProgressListener : IEFDupProgressListener
{
    /////////////////////////////////////////////////////////////////////////

    public void StartSearch()
    {
    }

    public void EndSearch()
    {
    }

    public void StartScaningFolder(string folderPath)
    {
    }

    public void StartProcessingFile(string filePath)
    {
    }

    public void CompleteProcessingFile(IEFFileInfo fileInfo)
    {
    }

    public void DuplicateFileFound(string filePath, long groupId)
    {
    }

    public void FilteredFileFound()
    {
    }

    /////////////////////////////////////////////////////////////////////////
}
