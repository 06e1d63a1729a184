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
using WELTERIX.FastDup.VM;
using Xunit;

public class SmokeTests
{
    [Fact]
    public void Search()
    {
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), "fdtest-cfg"));
        Console.WriteLine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
        Console.WriteLine(Environment.CurrentDirectory);
        var container = new UnityContainer();
        container.RegisterInstance(new ApplicationSettingsCollection());
        container.RegisterInstance<IUnityContainer>(container);
        new EFFastDupImplModule(container).Initialize();
        var finder = container.Resolve<IEFDupFinderConstructor>().CreateFinder();
        container.RegisterInstance(finder);
        var root = Path.Combine(Path.GetTempPath(), "fdtest-" + Guid.NewGuid());
        Directory.CreateDirectory(Path.Combine(root, "a"));
        Directory.CreateDirectory(Path.Combine(root, "b"));
        File.WriteAllText(Path.Combine(root, "a", "x.txt"), "1");
        File.WriteAllText(Path.Combine(root, "b", "x.txt"), "22");
        File.WriteAllText(Path.Combine(root, "b", "y.txt"), "22");
        var profile = new ProfileVM(container);
        profile.FolderFilterVM.IncludeFolders.Add(new ObservableString { Value = root });
        finder.SetFolderFilters(profile.GetFolderFilters());
        finder.SetFileFilters(profile.GetFileFilters());
        var group = container.Resolve<IEFExtensionGroup>();
        group.Type = EFExtensionGroupType.All;
        finder.SetCompareRules(group, profile.GetCompareRules());
        finder.Process(CancellationToken.None);
        var groups = finder.GetResult().DupGroups.ToList();
        Assert.Single(groups);
        Assert.Equal(2, groups[0].Files.Count());
    }
}
