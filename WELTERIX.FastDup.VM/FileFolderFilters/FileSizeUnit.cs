namespace WELTERIX.FastDup.VM.FileFolderFilters
{
/// <summary>
  /// File and folder filter File Size Unit
  /// </summary>
  public enum FileSizeUnit
  {
    /// <summary>
    /// File Size Unit KB
    /// </summary>
    KB,
    /// <summary>
    /// File Size Unit MB
    /// </summary>
    MB,
    /// <summary>
    /// File Size Unit GB
    /// </summary>
    GB
  }
}
