/*
 * Tests file associations written under HKEY_CLASSES_ROOT and the object storage, which is keyed
 * by both name and type.
 */
using System;
using Microsoft.Win32;
using WELTERIX.Common.Servicies.ObjectServiceLocator;
using WELTERIX.Common.Win32.FileSystem;
using Xunit;

public class LibraryTests
{
    [Fact]
    public void AssociatedFilesOpenWithTheirProgIdUntilUnassociated()
    {
        // A random eight-hex-digit suffix makes a clash with existing keys or with other runs
        // unlikely.
        var extension = ".fdt" + Guid.NewGuid().ToString("N").Substring(0, 8);
        var progId = "FastDupTests" + extension;
        try
        {
            FileAssociation.AssociateFiles(true, extension, "/opt/fastdup/fastdup.exe", progId);
            Assert.True(FileAssociation.IsFilesAssociated(extension, progId));
            // The association holds only for the ProgID that the extension was pointed at.
            Assert.False(FileAssociation.IsFilesAssociated(extension, "FastDupTests.Other"));
            // The shell starts the program from the ProgID's open command.
            using (var command = Registry.ClassesRoot.OpenSubKey(progId + @"\shell\open\command"))
                Assert.Equal("\"/opt/fastdup/fastdup.exe\" \"%1\"", command.GetValue(null));

            FileAssociation.AssociateFiles(false, extension, "/opt/fastdup/fastdup.exe", progId);
            Assert.False(FileAssociation.IsFilesAssociated(extension, progId));
            // Unassociating unlinks the ProgID but leaves the extension key itself in place.
            Assert.True(new FileAssociation(extension).Exists);
        }
        finally
        {
            // These run even when an assert fails; passing false skips keys that were never made.
            Registry.ClassesRoot.DeleteSubKeyTree(extension, false);
            Registry.ClassesRoot.DeleteSubKeyTree(progId, false);
        }
    }

    [Fact]
    public void ExtensionKeyIsCreatedAndDeleted()
    {
        var association = new FileAssociation(".fdt" + Guid.NewGuid().ToString("N").Substring(0, 8));
        Assert.False(association.Exists);
        association.Create();
        Assert.True(association.Exists);
        association.Delete();
        Assert.False(association.Exists);
    }

    [Fact]
    public void ObjectStorageKeepsOneObjectPerNameAndType()
    {
        var storage = new ObjectStorageService();
        storage.AddInstance("window", "main");
        // A second object of the same type under one name throws instead of replacing the first.
        Assert.Throws<ArgumentException>(() => storage.AddInstance("window", "other"));
        Assert.Equal("main", storage.GetInstance<string>("window"));
        // A different type under the same name is a separate entry; it is absent here, so it reads
        // as null.
        Assert.Null(storage.GetInstance<Uri>("window"));
        Assert.False(storage.HasInstance<Uri>("window"));

        // Removing the absent Uri entry leaves the string entry untouched.
        storage.RemoveInstance<Uri>("window");
        Assert.True(storage.HasInstance<string>("window"));
        storage.RemoveInstance("window");
        Assert.False(storage.HasInstance<string>("window"));
        // A missing value-type entry gives default(int), 0, not an error.
        Assert.Equal(0, storage.GetInstance<int>("window"));
    }
}
