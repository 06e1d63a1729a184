/*
 * Runs whole searches through the Workspace helper, one compare rule or filter at a time, and
 * checks the groups and the listener's counts. It also tests compare rules, the small-file cache,
 * folder filters, rule chains and the progress view model directly.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using WELTERIX.FastDup.Impl.CompareRules;
using WELTERIX.FastDup.Impl.Extensions;
using WELTERIX.FastDup.Impl.FolderFilters;
using WELTERIX.FastDup.Impl.FileSystem;
using WELTERIX.FastDup.Interfaces.CompareRules;
using WELTERIX.FastDup.Interfaces.Extensions;
using WELTERIX.FastDup.Interfaces.FileSystem;
using WELTERIX.FastDup.Interfaces.FolderFilters;
using WELTERIX.FastDup.VM;
using WELTERIX.FastDup.VM.Progress;
using Unity;
using Xunit;

public class SearchTests : IDisposable
{
    private readonly Workspace _ws = new Workspace();

    public void Dispose()
    {
        _ws.Dispose();
    }

    [Fact]
    public void NameRuleGroupsFilesWithTheSameNameAndReportsProgress()
    {
        _ws.Write("a/x.txt", "1");
        _ws.Write("b/X.TXT", "22");
        _ws.Write("b/y.txt", "1");

        // The name rule ignores case: x.txt and X.TXT group despite their different sizes, and
        // y.txt stays alone.
        Assert.Equal(new[] { "a/x.txt|b/X.TXT" }, _ws.SearchGroups());

        var listener = _ws.Listener;
        Assert.Equal(1, listener.Started);
        Assert.Equal(1, listener.Ended);
        // Each scanned file is reported both as processed and as completed, three of each.
        Assert.Equal(3, listener.Processed.Count);
        Assert.Equal(3, listener.Completed.Count);
        Assert.Single(listener.Duplicates);
        // The group keeps its smallest file (1 byte), so 2 of its 3 bytes can be reclaimed.
        Assert.Equal(2, listener.Reclaimable);
    }

    [Fact]
    public void SizeRuleGroupsFilesOfTheSameSize()
    {
        _ws.Profile.BasicCompareRulesVM.NameRule = false;
        _ws.Profile.BasicCompareRulesVM.SizeRule = true;
        _ws.Write("1.txt", "abc");
        _ws.Write("sub/2.log", "xyz");
        _ws.Write("3.txt", "ab");

        // Name, extension and folder don't matter: both files hold 3 bytes, and the 2-byte 3.txt
        // stays out.
        Assert.Equal(new[] { "1.txt|sub/2.log" }, _ws.SearchGroups());
    }

    [Fact]
    public void ContentRuleGroupsEqualBytesOnly()
    {
        _ws.Profile.BasicCompareRulesVM.NameRule = false;
        _ws.Profile.BasicCompareRulesVM.ContentRule = true;
        // 10000 bytes whose values wrap around, i * 7 mod 256.
        var big = Enumerable.Range(0, 10000).Select(i => (byte)(i * 7)).ToArray();
        _ws.Write("big1.bin", big);
        _ws.Write("sub/big2.dat", big);
        // Same size and the same first bytes (so the same header checksum), one byte apart at the end.
        var bigOther = (byte[])big.Clone();
        bigOther[9999]++;
        _ws.Write("big3.bin", bigOther);
        _ws.Write("small1.txt", "same small content");
        _ws.Write("small2.txt", "same small content");
        // This one differs from the other two only in the case of its first letter, which a byte
        // comparison does not ignore.
        _ws.Write("small3.txt", "Same small content");

        // big3.bin is left out, so files whose headers match are still compared up to their last
        // byte.
        Assert.Equal(new[] { "big1.bin|sub/big2.dat", "small1.txt|small2.txt" }, _ws.SearchGroups());

        // A file that shrinks after its size was read gives the bytes it still has.
        var shrunk = new EFFileInfo(new EFFileSystem(), _ws.Write("shrunk.bin", big));
        // The size is read while the file still holds all 10000 bytes.
        Assert.Equal(10000, shrunk.Size);
        File.WriteAllBytes(shrunk.Path, big.Take(100).ToArray());
        Assert.Equal(big.Take(100), new EFSmallFileCache().LoadFileHeader(shrunk).Take(100));
    }

    [Fact]
    public void CreateDateRuleGroupsFilesCreatedInTheSameSecond()
    {
        _ws.Profile.BasicCompareRulesVM.NameRule = false;
        _ws.Profile.BasicCompareRulesVM.CreateDateRule = true;
        _ws.Write("a.txt", "a", new DateTime(2010, 1, 1, 10, 0, 0));
        // Names, extensions and contents differ; only the creation time matches.
        _ws.Write("b.log", "bbb", new DateTime(2010, 1, 1, 10, 0, 0));
        _ws.Write("c.txt", "a", new DateTime(2012, 1, 1, 10, 0, 0));

        Assert.Equal(new[] { "a.txt|b.log" }, _ws.SearchGroups());

        // Dates compare in the whole seconds they hash to: 0.9 s and 1.1 s past are a second apart.
        var rule = (EFCompareRule)_ws.Container.Resolve<IEFCompareRuleDates>();
        var system = new EFFileSystem();
        var before = new EFFileInfo(system, _ws.Write("d.txt", "d", new DateTime(2010, 1, 1, 10, 0, 0, 900)));
        var after = new EFFileInfo(system, _ws.Write("e.txt", "e", new DateTime(2010, 1, 1, 10, 0, 1, 100)));
        Assert.NotEqual(0, rule.Compare(before, after));
    }

    [Fact]
    public void NothingInsideAnExcludedFolderIsScanned()
    {
        _ws.Write("a/x.txt", "1");
        _ws.Write("skip/x.txt", "1");
        _ws.Write("skip/sub/y.txt", "1");
        _ws.Write("a/y.txt", "1");
        _ws.Write("b/z.txt", "1");
        _ws.Write("c/z.txt", "1");
        _ws.Profile.FolderFilterVM.ExcludeFolders.Add(new ObservableString { Value = Path.Combine(_ws.Files, "skip") });

        // a/x.txt and a/y.txt have no partners left once skip/x.txt and skip/sub/y.txt go
        // unscanned.
        Assert.Equal(new[] { "b/z.txt|c/z.txt" }, _ws.SearchGroups());
        // Four files are processed: the three under skip and skip/sub are never listed at all.
        Assert.Equal(4, _ws.Listener.Processed.Count);
    }

    [Fact]
    public void FileFiltersDropFilesByExtensionSizeDateAndAttributes()
    {
        var date = new DateTime(2010, 6, 1);
        var kb2 = new string('k', 2048);
        foreach (var folder in new[] { "a", "b" })
        {
            _ws.Write(folder + "/keep.txt", kb2, date);
            _ws.Write(folder + "/note.log", kb2, date);
            _ws.Write(folder + "/pic.jpg", kb2, date);
            _ws.Write(folder + "/small.txt", "tiny", date);
            _ws.Write(folder + "/big.txt", new string('b', 1536 * 1024), date);
            _ws.Write(folder + "/old.txt", kb2, new DateTime(1999, 1, 1));
            var hidden = _ws.Write(folder + "/.hidden.txt", kb2, date);
            File.SetAttributes(hidden, File.GetAttributes(hidden) | FileAttributes.Hidden);
        }
        var filters = _ws.Profile.FolderFilterVM;
        // Typed as text, as in the include and exclude fields.
        filters.IncludeFileExtensions = "*.txt, .log";
        // An exclude written without a dot still takes out .log, overriding the include.
        filters.ExcludeFileExtensions = "log";
        // The test expects 1 at unit index 0 up to 1 at unit index 1 to take in the 2048-byte
        // files and leave out the 4-byte small.txt and the 1,572,864-byte big.txt.
        filters.FileSizeFrom = 1;
        filters.FileSizeUnitIndexFrom = 0;
        filters.FileSizeTo = 1;
        filters.FileSizeUnitIndexTo = 1;
        // old.txt, dated 1999, falls before this range.
        filters.CreateDateFrom = new DateTime(2005, 1, 1);
        filters.CreateDateTo = new DateTime(2020, 1, 1);

        Assert.Equal(new[] { "a/keep.txt|b/keep.txt" }, _ws.SearchGroups());
        // Of each folder's seven files only keep.txt passes. note.log goes by the excluded
        // extension, pic.jpg by the include list, small.txt and big.txt by size, old.txt by date
        // and .hidden.txt by its attribute: 6 × 2 = 12.
        Assert.Equal(12, _ws.Listener.Filtered);
        // Filtered files still count as processed: all 14 of them.
        Assert.Equal(14, _ws.Listener.Processed.Count);

        // Hidden files are scanned once they are allowed; the new search replaces the old result.
        filters.Hidden = true;
        Assert.Equal(new[] { "a/.hidden.txt|b/.hidden.txt", "a/keep.txt|b/keep.txt" }, _ws.SearchGroups());
    }

    [Fact]
    public void CancelKeepsTheGroupsFoundSoFarAndTheNextSearchStartsAfresh()
    {
        foreach (var name in new[] { "p.txt", "q.txt", "r.txt" })
        {
            _ws.Write("a/" + name, "1");
            _ws.Write("b/" + name, "1");
        }
        var source = new CancellationTokenSource();
        // Cancels from inside the search as soon as the first group is reported.
        _ws.Listener.OnDuplicate = source.Cancel;

        Assert.Single(_ws.SearchGroups(source.Token));
        // The canceled search still reports its end once, and stops before all six files are
        // processed.
        Assert.Equal(1, _ws.Listener.Ended);
        Assert.True(_ws.Listener.Processed.Count < 6);

        // The same finder searches again from its own roots only, so each file is listed once.
        _ws.Listener.OnDuplicate = () => { };
        Assert.Equal(new[] { "a/p.txt|b/p.txt", "a/q.txt|b/q.txt", "a/r.txt|b/r.txt" }, _ws.SearchGroups());

        // MainVM.CancelSearch sets Canceling; the end of the search then reports it canceled.
        var progress = new ProgressVM();
        progress.IsStarted = true;
        Assert.True(progress.IsStarted);
        progress.SetStep(ProgressVM.Step.Canceling);
        progress.IsComplete = true;
        Assert.Equal("Search canceled", progress.StatsOperationDescription);
        // Starting again clears the canceled step, so the next completion reads as complete.
        progress.IsStarted = true;
        progress.IsComplete = true;
        Assert.Equal("Search complete", progress.StatsOperationDescription);
    }

    [Fact]
    public void RuleGroupAddsMissingPrerequisitesInPriorityOrder()
    {
        var group = new EFExtensionGroup { Type = EFExtensionGroupType.All };
        var search = new DuplicateSearch();

        search.AddRuleGroup(group, new EFCompareRule[] { new HashCompareRule() });
        var rules = search.GetGroups().Single().GetRules().ToList();
        // Given only the hash rule, the group gets the size rule put ahead of it, and the size
        // rule's NextRule leads on to the hash rule.
        Assert.Equal(new[] { EFCompareRuleType.Size, EFCompareRuleType.FileCRC }, rules.Select(r => r.Type).ToArray());
        Assert.Same(rules[1], rules[0].NextRule);

        // A rule with no prerequisite adds none; the group's chain is replaced, not added.
        search.AddRuleGroup(group, new EFCompareRule[] { new NameCompareRule() });
        // GetGroups still gives a single group: adding rules for the same extension group does not
        // make a second one.
        Assert.Equal(new[] { EFCompareRuleType.Name }, search.GetGroups().Single().GetRules().Select(r => r.Type).ToArray());
    }

    [Fact]
    public void FolderFiltersIncludeExcludeAndSkipSubfolders()
    {
        var data = Path.Combine(_ws.Files, "data");
        var sub = Path.Combine(data, "sub");
        var sibling = Path.Combine(_ws.Files, "data2");
        var include = new EFFolderFilter(_ws.Files, EFFilterActionType.Include, true);
        var excludeTree = new EFFolderFilter(data, EFFilterActionType.Exclude, true);
        var excludeFolder = new EFFolderFilter(data, EFFilterActionType.Exclude, false);

        // The include covers all of _ws.Files with its subfolders, so data is taken with its
        // subfolders.
        Assert.Equal(EFFolderFilterResult.IncludeWithSubFolders, include.FilterFolder(data));
        Assert.Equal(EFFolderFilterResult.Ignore, excludeTree.FilterFolder(data));
        Assert.Equal(EFFolderFilterResult.Ignore, excludeTree.FilterFolder(sub));
        // data2 only starts with the same letters as data and is not inside it, so the exclusion
        // leaves it alone.
        Assert.Equal(EFFolderFilterResult.IncludeWithSubFolders, excludeTree.FilterFolder(sibling));
        Assert.Equal(EFFolderFilterResult.IncludeWithoutSubFolders, excludeFolder.FilterFolder(data));
        Assert.Equal(EFFolderFilterResult.IncludeWithSubFolders, excludeFolder.FilterFolder(sub));

        var filterGroup = new EFFolderFilterGroup(new EFFileSystem());
        filterGroup.Filters.AddRange(new[] { include, excludeFolder });
        // Combined here, the include and the folder-only exclusion give the narrower
        // IncludeWithoutSubFolders.
        Assert.Equal(EFFolderFilterResult.IncludeWithoutSubFolders, filterGroup.GetFiltersResult(data));
        filterGroup.Filters.Add(excludeTree);
        // Once the tree exclusion is added, Ignore outweighs both of the others.
        Assert.Equal(EFFolderFilterResult.Ignore, filterGroup.GetFiltersResult(data));
        // Only the include filter's folder becomes a root; the exclusions inside it add none.
        Assert.Equal(_ws.Files, filterGroup.GetRootFolders().Single().Path);

        // A root that is itself excluded is no root.
        filterGroup.Filters.Add(new EFFolderFilter(_ws.Files, EFFilterActionType.Exclude, true));
        Assert.Empty(filterGroup.GetRootFolders());
    }
}
