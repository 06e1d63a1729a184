/*
 * Checks three things: that profile and result-grid settings survive a save into the
 * ApplicationSettingsCollection held by the container, that a reset restores the defaults and
 * notifies bound views, and what fresh view models show when nothing was stored. Registering a new
 * collection in the container plays the part of a restart, and the view models built after it must
 * show stored values.
 */
using System;
using System.Collections.Generic;
using Unity;
using WELTERIX.Common.Configuration;
using WELTERIX.FastDup.VM;
using WELTERIX.FastDup.VM.CompareRules;
using WELTERIX.FastDup.VM.FileFolderFilters;
using Xunit;

public class SettingsTests : IDisposable
{
    private readonly Workspace _ws = new Workspace();

    public void Dispose()
    {
        _ws.Dispose();
    }

    [Fact]
    public void SavedProfileIsReadBackByNewViewModels()
    {
        ChangeProfile(_ws.Profile);
        var result = new ResultVM(_ws.Container);
        result.ShowPathColumn = false;
        result.SizeColumnOrder = 2;
        // One Save on the shared collection stores both the profile and the grid settings.
        _ws.Container.Resolve<ApplicationSettingsCollection>().Save();

        // A new start: a new collection and new view models.
        _ws.Container.RegisterInstance(new ApplicationSettingsCollection());
        var profile = new ProfileVM(_ws.Container);
        // The name rule, which is on by default, comes back off, so this value was read from
        // storage.
        Assert.False(profile.BasicCompareRulesVM.NameRule);
        Assert.True(profile.BasicCompareRulesVM.ContentRule);
        Assert.True(profile.BasicCompareRulesVM.MusicSongTitle);
        var filters = profile.FolderFilterVM;
        // ChangeProfile adds no include folder, so the one read back was already in the profile
        // before the change.
        Assert.Equal(_ws.Files, Assert.Single(filters.IncludeFolders).Value);
        Assert.Equal("/skipped", Assert.Single(filters.ExcludeFolders).Value);
        // "jpg; *.png" comes back with dots added, the star dropped and ", " between the entries.
        Assert.Equal(".jpg, .png", filters.IncludeFileExtensions);
        Assert.Equal(new DateTime(2011, 5, 6), filters.CreateDateFrom);
        // CreateDateTo was never set, so it is still null.
        Assert.Null(filters.CreateDateTo);
        Assert.Equal(3, filters.FileSizeTo);
        Assert.Equal(2, filters.FileSizeUnitIndexTo);
        Assert.True(filters.Hidden);
        result = new ResultVM(_ws.Container);
        Assert.False(result.ShowPathColumn);
        Assert.Equal(2, result.SizeColumnOrder);
    }

    [Fact]
    public void ResetGivesTheDefaultsBack()
    {
        var result = new ResultVM(_ws.Container);
        result.ShowSizeColumn = false;
        result.FileNameColumnOrder = 6;
        ChangeProfile(_ws.Profile);
        var collection = _ws.Container.Resolve<ApplicationSettingsCollection>();
        // Bound views follow the reset only through the view models' notices.
        var notices = new List<string>();
        // The handlers are attached before Reset so that they record each property it raises.
        _ws.Profile.BasicCompareRulesVM.PropertyChanged += (sender, args) => notices.Add(args.PropertyName);
        _ws.Profile.FolderFilterVM.PropertyChanged += (sender, args) => notices.Add(args.PropertyName);

        collection.Reset();
        // Reset puts the defaults back on these same view model instances, not only on new ones.
        AssertDefaults(_ws.Profile.BasicCompareRulesVM, _ws.Profile.FolderFilterVM);
        foreach (var name in new[] { "NameRule", "SizeRule", "CreateDateRule", "ImageDateTaken", "MusicSongTitle",
                                     "FileSizeFrom", "FileSizeTo", "FileSizeUnitIndexFrom", "FileSizeUnitIndexTo" })
            Assert.Contains(name, notices);
        // The expert rules' defaults come in a new list, which bound views are told of.
        _ws.Profile.ExpertCompareRulesVM.PropertyChanged += (sender, args) => notices.Add(args.PropertyName);
        _ws.Profile.ExpertCompareRulesVM.LoadDefaultSettings();
        Assert.Contains("ExtensionGroups", notices);
        Assert.True(result.ShowSizeColumn);
        // The ResultVM made before the reset follows it too: the size column shows again and the
        // file name column goes back to position 2.
        Assert.Equal(2, result.FileNameColumnOrder);

        // The grid's own reset restores the columns and stores them at once.
        result.ShowExtensionColumn = false;
        result.ResetGridCommand.Execute(null);
        Assert.True(result.ShowExtensionColumn);
        _ws.Container.RegisterInstance(new ApplicationSettingsCollection());
        Assert.True(new ResultVM(_ws.Container).ShowExtensionColumn);
    }

    [Fact]
    public void NothingStoredGivesTheDefaultValues()
    {
        // Fresh view models on the workspace's container, with nothing changed or saved.
        AssertDefaults(new BasicCompareRulesVM(_ws.Container), new FolderFilterVM(_ws.Container));
    }

    private void ChangeProfile(ProfileVM profile)
    {
        profile.BasicCompareRulesVM.NameRule = false;
        profile.BasicCompareRulesVM.ContentRule = true;
        profile.BasicCompareRulesVM.MusicSongTitle = true;
        profile.BasicCompareRulesVM.SizeRule = true;
        profile.BasicCompareRulesVM.CreateDateRule = true;
        profile.BasicCompareRulesVM.ImageDateTaken = true;
        var filters = profile.FolderFilterVM;
        filters.ExcludeFolders.Add(new ObservableString { Value = "/skipped" });
        // Typed with a semicolon, a missing dot and a star, to check how the text is normalized.
        filters.IncludeFileExtensions = "jpg; *.png";
        filters.CreateDateFrom = new DateTime(2011, 5, 6);
        filters.FileSizeFrom = 1;
        filters.FileSizeUnitIndexFrom = 1;
        filters.FileSizeTo = 3;
        filters.FileSizeUnitIndexTo = 2;
        filters.Hidden = true;
    }

    private static void AssertDefaults(BasicCompareRulesVM rules, FolderFilterVM filters)
    {
        Assert.True(rules.NameRule);
        Assert.False(rules.ContentRule);
        Assert.False(rules.MusicSongTitle);
        Assert.Empty(filters.IncludeFolders);
        Assert.Empty(filters.ExcludeFolders);
        // An empty text, not null, when nothing is stored.
        Assert.Equal(string.Empty, filters.IncludeFileExtensions);
        Assert.Null(filters.CreateDateFrom);
        // An unset bound is null, while its unit index defaults to 0.
        Assert.Null(filters.FileSizeTo);
        Assert.Equal(0, filters.FileSizeUnitIndexTo);
        Assert.False(filters.Hidden);
    }
}
