/*
 * Builds an isolated temporary folder tree and a dependency container wired like the application,
 * then runs duplicate searches over it. The constructor creates the folders, points the per-user
 * store and working directory at their places, registers the module, settings, the container and
 * one finder, and adds the files folder to the profile's include list. Write helpers put files
 * under that folder. Search configures the registered finder from the profile and listener,
 * SearchGroups turns its result into sorted strings, and Dispose removes the tree.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Unity;
using WELTERIX.Common.Configuration;
using WELTERIX.FastDup.Impl;
using WELTERIX.FastDup.Interfaces;
using WELTERIX.FastDup.Interfaces.Extensions;
using WELTERIX.FastDup.Interfaces.FileSystem;
using WELTERIX.FastDup.VM;
using Xunit;

// Each test points the per-user store at its own folder through a process-wide variable.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A temporary folder tree with its own per-user store, and a container set up as the
/// bootstrapper sets it up. Search joins the finder as MainVM.Search does.
/// </summary>
public sealed class Workspace : IDisposable
{
    private IEFExtensionGroup _allFilesGroup;

    public Workspace()
    {
        // A fresh GUID folder for each instance keeps tests from seeing each other's files; the
        // "N" format gives 32 hex digits without hyphens.
        Root = Path.Combine(Path.GetTempPath(), "fastdup-tests", Guid.NewGuid().ToString("N"));
        Files = Path.Combine(Root, "files");
        Directory.CreateDirectory(Files);
        // Mono takes the application data folder from XDG_CONFIG_HOME.
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Directory.CreateDirectory(Path.Combine(Root, "config")).FullName);
        // The default extension groups file is read from the working directory.
        Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;

        Container = new UnityContainer();
        new EFFastDupImplModule(Container).Initialize();
        Container.RegisterInstance(new ApplicationSettingsCollection());
        // Registering the container as an instance lets resolved types take the container itself
        // as a dependency.
        Container.RegisterInstance(Container);
        // The finder is created once and registered as an instance, so each Search call resolves
        // and reconfigures this same finder.
        var finder = Container.Resolve<IEFDupFinderConstructor>().CreateFinder();
        Container.RegisterInstance(finder);

        Profile = new ProfileVM(Container);
        Profile.FolderFilterVM.IncludeFolders.Add(new ObservableString { Value = Files });
        Listener = new RecordingListener();
    }

    public string Root { get; private set; }
    public string Files { get; private set; }
    public IUnityContainer Container { get; private set; }
    public ProfileVM Profile { get; private set; }
    public RecordingListener Listener { get; private set; }

    public string Write(string relativePath, string content, DateTime? created = null)
    {
        // ASCII encoding turns any character outside that range into a '?' byte.
        return Write(relativePath, System.Text.Encoding.ASCII.GetBytes(content), created);
    }

    public string Write(string relativePath, byte[] content, DateTime? created = null)
    {
        var path = Path.Combine(Files, relativePath);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, content);
        if (created.HasValue)
        {
            // Mono reports the earlier of the change and write times as the creation time.
            File.SetCreationTime(path, created.Value);
            // With both times set to the same value, the earlier of the two is the requested
            // creation time.
            File.SetLastWriteTime(path, created.Value);
        }
        return path;
    }

    public string Relative(IEFFileInfo file)
    {
        // Cuts the Files prefix and one separator, then normalizes separators, so Files +
        // "\a\b.txt" becomes "a/b.txt". The path must lie under Files.
        return file.Path.Substring(Files.Length + 1).Replace('\\', '/');
    }

    public IEFDupResult Search(CancellationToken token = default(CancellationToken))
    {
        var finder = Container.Resolve<IEFDupFinder>();
        finder.SetListener(Listener);
        finder.SetFolderFilters(Profile.GetFolderFilters());
        finder.SetFileFilters(Profile.GetFileFilters());
        // The all-files extension group is resolved once and then reused for later searches.
        if (_allFilesGroup == null)
        {
            _allFilesGroup = Container.Resolve<IEFExtensionGroup>();
            _allFilesGroup.Type = EFExtensionGroupType.All;
        }
        finder.SetCompareRules(_allFilesGroup, Profile.GetCompareRules());
        finder.Process(token);
        return finder.GetResult();
    }

    /// <summary>
    /// The groups found, each as its sorted relative paths joined by '|'.
    /// </summary>
    public string[] SearchGroups(CancellationToken token = default(CancellationToken))
    {
        // Sorting paths within each group and the groups themselves with ordinal comparison makes
        // the output independent of the finder's order, so groups {b, a} and {c} give ["a|b",
        // "c"].
        return Search(token).DupGroups
            .Select(g => string.Join("|", g.Files.Select(Relative).OrderBy(p => p, StringComparer.Ordinal)))
            .OrderBy(g => g, StringComparer.Ordinal)
            .ToArray();
    }

    public void Dispose()
    {
        try
        {
            // The whole tree is deleted recursively. An IOException is ignored so a failed cleanup
            // doesn't fail the test, but other exceptions still propagate.
            Directory.Delete(Root, true);
        }
        catch (IOException)
        {
        }
    }
}

/// <summary>
/// Counts and records each progress callback so tests can assert on what the finder reported.
/// </summary>
public sealed class RecordingListener : IEFDupProgressListener
{
    public int Started, Ended, Filtered;
    public long Reclaimable;
    public readonly List<string> Processed = new List<string>();
    public readonly List<string> Completed = new List<string>();
    public readonly List<string> Duplicates = new List<string>();
    public Action OnDuplicate = () => { };

    public void StartSearch() { Started++; }
    public void EndSearch() { Ended++; }
    public void StartScaningFolder(string folderPath) { }
    public void StartProcessingFile(string filePath) { Processed.Add(filePath); }
    public void CompleteProcessingFile(IEFFileInfo fileInfo) { Completed.Add(fileInfo.Path); }
    public void FilteredFileFound() { Filtered++; }

    public void DuplicateFileFound(string filePath, long reclaimSizeDelta)
    {
        Duplicates.Add(filePath);
        // Reclaimable is the sum of every reported delta.
        Reclaimable += reclaimSizeDelta;
        // The hook runs inside the callback after the path and delta are recorded, and it does
        // nothing unless a test replaces it.
        OnDuplicate();
    }
}
