namespace WELTERIX.FastDup.VM.Windows
{
/// <summary>
  /// Windows type.
  /// </summary>
  public enum WindowType
  {
    /// <summary>
    /// Main windows
    /// </summary>
    MainWindow,
    /// <summary>
    /// Folder dialog
    /// </summary>
    FolderDialog,
    /// <summary>
    /// File group dialog
    /// </summary>
    FileGroupDialog,
    /// <summary>
    /// File group edit dialog
    /// </summary>
    FileGroupEditDialog,
    /// <summary>
    /// Confirm cancel and quit dialog
    /// </summary>
    ConfirmCancelAndQuit,
    /// <summary>
    /// Confirm delete dialog
    /// </summary>
    ConfirmDelete,
    /// <summary>
    /// File rename dialog
    /// </summary>
    RenameDialog,
    /// <summary>
    /// File move dialog
    /// </summary>
    MoveDialog,
    /// <summary>
    /// File rename and move dialog
    /// </summary>
    RenameMoveDialog,
    /// <summary>
    /// License dialog
    /// </summary>
    LicenseDialog,
    /// <summary>        
    /// About dialog
    /// </summary>
    AboutDialog,
    /// <summary>
    /// Expire Date dialog
    /// </summary>
    ExpireDialog
  }
}
