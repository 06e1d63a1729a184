/*
 * Tests how extension groups turn typed text into extensions, and how the group list view model
 * selects, edits, saves and resets groups against the repository. xUnit builds a new class
 * instance for each test, so each test gets its own Workspace, which Dispose releases afterwards.
 */
using System;
using System.Linq;
using WELTERIX.FastDup.Impl.Extensions;
using WELTERIX.FastDup.Impl.Repositories;
using WELTERIX.FastDup.Interfaces.Extensions;
using WELTERIX.FastDup.VM;
using Xunit;

public class ExtensionGroupTests : IDisposable
{
    private readonly Workspace _ws = new Workspace();

    public void Dispose()
    {
        _ws.Dispose();
    }

    [Fact]
    public void SetExtensionsTakesEachExtensionOfTheText()
    {
        var group = new EFExtensionGroup();
        // Commas, semicolons and runs of spaces all separate entries. "*" is dropped and a dot
        // added, so "gif" becomes ".gif". ".JPG" is left out as a repeat of ".jpg", whose first
        // spelling is kept.
        group.SetExtensions("*.jpg, .PNG; gif  .JPG");
        Assert.Equal(new[] { ".jpg", ".PNG", ".gif" }, group.Extensions.ToArray());
        // The lookup ignores case: ".png" matches the stored ".PNG".
        Assert.True(group.Contains(".png"));

        // Text made only of blanks leaves no extensions.
        group.SetExtensions(" ");
        Assert.Empty(group.Extensions);
    }

    [Fact]
    public void GroupListSelectsAndGivesTheExtensionsOfContainedGroups()
    {
        var list = new ExtensionGroupListVM(_ws.Container);
        Assert.Equal(new[] { "Images", "Music", "Video", "Documents" }, list.ExtensionGroups.Select(g => g.Name).ToArray());

        var wanted = new EFExtensionGroup();
        wanted.SetExtensions(".mp3 .wav .wma .flac .ogg .m4a .txt");
        list.SelectExtensions(wanted);
        // Only Music ends up selected, though ".txt" is among the wanted extensions too.
        Assert.Equal(new[] { "Music" }, list.ExtensionGroups.Where(g => g.IsSelected).Select(g => g.Name).ToArray());
        Assert.Equal(".mp3", list.GetExtensions().First());
        // Only the selected group's extensions are given: six, not the seven asked for.
        Assert.Equal(6, list.GetExtensions().Count);
    }

    [Fact]
    public void SavedGroupsAreReadBackAndResetRestoresTheDefaults()
    {
        var list = new ExtensionGroupListVM(_ws.Container);
        // Nothing is selected yet, so there is nothing to delete.
        Assert.False(list.DeleteGroupCommand.CanExecute(null));
        list.SelectedItemIndex = 1;
        list.DeleteGroupCommand.Execute(null);
        // Text without dots is stored as ".jpg" and ".raw", as the repository read below shows.
        list.ExtensionGroups[0].Extensions = "jpg, raw";
        list.SaveModifications();

        IEFExtensionRepository repository = new EFExtensionRepository();
        var groups = repository.GetExtensionGroups().ToList();
        Assert.Equal(new[] { "Images", "Video", "Documents" }, groups.Select(g => g.Name).ToArray());
        Assert.Equal(new[] { ".jpg", ".raw" }, groups[0].Extensions.ToArray());

        list = new ExtensionGroupListVM(_ws.Container);
        list.ResetGroupsCommand.Execute(null);
        Assert.Equal(4, list.ExtensionGroups.Count);
        repository = new EFExtensionRepository();
        // The reset is stored too, since a new repository reads all four groups back.
        Assert.Equal(4, repository.GetExtensionGroups().Count());
    }
}
