/*
 * Builds one search result of two name groups and drives ResultVM over it: its statistics, its
 * folder-based selection commands and its keep-one-per-group commands. The selection is read back
 * as sorted relative paths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using WELTERIX.FastDup.VM;
using Xunit;

public class ResultTests : IDisposable
{
    private readonly Workspace _ws = new Workspace();
    private readonly ResultVM _result;

    public ResultTests()
    {
        // Two groups by name: "one" (3 and 5 bytes), "two" (4, 6 and 2 bytes).
        _ws.Write("a/one.txt", "aaa", new DateTime(2010, 1, 1));
        _ws.Write("b/one.txt", "bbbbb", new DateTime(2012, 1, 1));
        _ws.Write("a/two.txt", "aaaa", new DateTime(2011, 1, 1));
        _ws.Write("a/sub/two.txt", "aaaaaa", new DateTime(2009, 1, 1));
        _ws.Write("b/two.txt", "bb", new DateTime(2013, 1, 1));
        _result = new ResultVM(_ws.Container);
        _result.SetResult(_ws.Search());
    }

    public void Dispose()
    {
        _ws.Dispose();
    }

    [Fact]
    public void StatisticsCountGroupsCopiesAndSpace()
    {
        // Two groups and three duplicates: five files, less the one kept in each group.
        Assert.Equal("2 / 3", _result.StatsOriginalDuplicates);
        // 20 bytes in all; the smallest of each group (3 and 2 bytes) is kept.
        Assert.Equal("15 B", _result.StatsReclaimableSpace);
        Assert.Equal("0 / 0 B", _result.StatsSelectedFiles);
        // Nothing is selected at first, so all five files and their 3+5+4+6+2 = 20 bytes count as
        // not selected.
        Assert.Equal("5 / 20 B", _result.StatsNotSelectedFiles);

        File("a/one.txt").Selected = true;
        Assert.Equal("1 / 3 B", _result.StatsSelectedFiles);
        // Selecting the 3-byte a/one.txt moves it across: 5 − 1 = 4 files and 20 − 3 = 17 bytes
        // stay unselected.
        Assert.Equal("4 / 17 B", _result.StatsNotSelectedFiles);
    }

    [Fact]
    public void FolderCommandsSelectAndUnselectByTheCurrentFolder()
    {
        // A sibling folder whose name starts like "a" lies outside it.
        _ws.Write("a2/one.txt", "c");
        _result.SetResult(_ws.Search());
        var notices = new List<string>();
        _result.PropertyChanged += (sender, args) => notices.Add(args.PropertyName);
        Assert.False(_result.SelectFolderCommand.CanExecute(null));

        Run(_result.SelectFolderCommand, "a/one.txt");
        // Only files directly in a are selected; a/sub/two.txt and a2/one.txt are not.
        Assert.Equal("a/one.txt|a/two.txt", Selected());
        Assert.Contains("OnSelectedFilesChanged", notices);
        Assert.Equal("2 / 7 B", _result.StatsSelectedFiles);

        Run(_result.SelectFolderWithSubfoldersCommand, "a/one.txt");
        Assert.Equal("a/one.txt|a/sub/two.txt|a/two.txt", Selected());

        Run(_result.UnselectFolderCommand, "a/sub/two.txt");
        Assert.Equal("a/one.txt|a/two.txt", Selected());

        Run(_result.SelectFolderWithSubfoldersCommand, "a/one.txt");
        // The current file a/two.txt lies in a, so this clears a and a/sub together.
        Run(_result.UnselectFolderWithSubfoldersCommand, "a/two.txt");
        Assert.Equal("", Selected());
        Assert.False(_result.UnselectAllCommand.CanExecute(null));

        Run(_result.SelectOtherFoldersCommand, "b/one.txt");
        // Every file outside b is selected, including those in subfolders and in the sibling a2.
        Assert.Equal("a/one.txt|a/sub/two.txt|a/two.txt|a2/one.txt", Selected());
        Assert.True(_result.UnselectAllCommand.CanExecute(null));

        Run(_result.UnselectFolderWithSubfoldersCommand, "a/one.txt");
        Assert.Equal("a2/one.txt", Selected());

        _result.UnselectAllCommand.Execute(null);
        Assert.Equal("", Selected());
    }

    [Fact]
    public void LeaveCommandsKeepOneFilePerGroupAndReverseFlipsTheSelection()
    {
        // Group "one" keeps b/one.txt (2012) and group "two" keeps b/two.txt (2013), the newest
        // files; the rest are selected.
        _result.LeaveNewerFilesCommand.Execute(null);
        Assert.Equal("a/one.txt|a/sub/two.txt|a/two.txt", Selected());

        _result.LeaveOlderFilesCommand.Execute(null);
        // Each command replaces the selection. The oldest files, a/one.txt (2010) and
        // a/sub/two.txt (2009), are now kept, so a/one.txt is no longer selected.
        Assert.Equal("a/two.txt|b/one.txt|b/two.txt", Selected());

        _result.LeaveBiggerFilesCommand.Execute(null);
        Assert.Equal("a/one.txt|a/two.txt|b/two.txt", Selected());

        _result.LeaveSmallerFilesCommand.Execute(null);
        Assert.Equal("a/sub/two.txt|a/two.txt|b/one.txt", Selected());

        _result.ReverseSelectionCommand.Execute(null);
        // Reversing selects exactly the two files that were left out before.
        Assert.Equal("a/one.txt|b/two.txt", Selected());
    }

    private DupFileVM File(string relativePath)
    {
        return _result.DupFiles.Single(f => _ws.Relative(f.FileInfo) == relativePath);
    }

    private void Run(ICommand command, string current)
    {
        _result.SelectedItem = File(current);
        Assert.True(command.CanExecute(null));
        command.Execute(null);
    }

    private string Selected()
    {
        // Ordinal order puts "a/sub" between "a/one" and "a/two", and all of "a/" before "a2",
        // since '/' sorts before '2'. No selection gives "".
        return string.Join("|", _result.DupFiles.Where(f => f.Selected).Select(f => _ws.Relative(f.FileInfo)).OrderBy(p => p, StringComparer.Ordinal));
    }
}
