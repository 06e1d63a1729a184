/*
 * Writes real WAV and GIF files and tags them with TagLib. It then checks that the song-title and
 * image-date-taken rules group them, and that EFFileSystem reads those tags or falls back to empty
 * values.
 */
using System;
using System.IO;
using WELTERIX.FastDup.Impl.FileSystem;
using Xunit;

public class MediaTagTests : IDisposable
{
    // A 1x1 GIF image.
    private static readonly byte[] Gif = Convert.FromBase64String("R0lGODlhAQABAIAAAP///wAAACH5BAEAAAAALAAAAAABAAEAAAICRAEAOw==");

    private readonly Workspace _ws = new Workspace();

    public void Dispose()
    {
        _ws.Dispose();
    }

    [Fact]
    public void MusicTitleRuleGroupsSongsWithOneTitle()
    {
        // The name rule is turned off so that only the tag rule decides the groups.
        _ws.Profile.BasicCompareRulesVM.NameRule = false;
        _ws.Profile.BasicCompareRulesVM.MusicSongTitle = true;
        // Scanned first (the root's files come before its folders'): TagLib cannot read this type,
        // so it has no title, and that is no error.
        var text = _ws.Write("notes.txt", "plain text");
        WriteSong("a/one.wav", "Summer Song");
        WriteSong("a/sub/two.wav", "SUMMER SONG");
        WriteSong("b/three.wav", "Winter Song");

        // Titles that differ only in case land in one group; "Winter Song" stays alone and is not
        // reported.
        Assert.Equal(new[] { "a/one.wav|a/sub/two.wav" }, _ws.SearchGroups());

        var info = new EFFileSystem().GetFileInfo(text);
        // A file with no readable tags gives null, DateTime.MinValue and 0.
        Assert.Null(info.Title);
        Assert.Equal(DateTime.MinValue, info.DateTaken);
        Assert.Equal(0, info.Width);
    }

    [Fact]
    public void ImageDateTakenRuleGroupsImagesTakenAtOneTime()
    {
        _ws.Profile.BasicCompareRulesVM.NameRule = false;
        _ws.Profile.BasicCompareRulesVM.ImageDateTaken = true;
        WriteImage("a.gif", new DateTime(2020, 1, 2, 3, 4, 5));
        WriteImage("b/b.gif", new DateTime(2020, 1, 2, 3, 4, 5));
        WriteImage("c.gif", new DateTime(2021, 1, 2, 3, 4, 5));

        Assert.Equal(new[] { "a.gif|b/b.gif" }, _ws.SearchGroups());
        // Width is read from the image itself: 1 pixel for this GIF.
        Assert.Equal(1, new EFFileSystem().GetFileInfo(Path.Combine(_ws.Files, "c.gif")).Width);
    }

    private void WriteSong(string name, string title)
    {
        // A mono 8-bit WAV file holding 800 samples of silence.
        var stream = new MemoryStream();
        // Disposing the writer closes the stream, but MemoryStream.ToArray still works on a closed
        // stream, so the bytes are taken after the using block.
        using (var writer = new BinaryWriter(stream))
        {
            writer.Write("RIFF".ToCharArray());
            // RIFF chunk size: the 36 header bytes after this field plus the 800 data bytes.
            writer.Write(36 + 800);
            writer.Write("WAVEfmt ".ToCharArray());
            // A 16-byte fmt chunk: format 1 (PCM), 1 channel, 8000 samples a second, 8000 bytes a
            // second (8000 × 1 channel × 1 byte), 1-byte blocks and 8 bits a sample.
            writer.Write(16);
            writer.Write((short)1);
            writer.Write((short)1);
            writer.Write(8000);
            writer.Write(8000);
            writer.Write((short)1);
            writer.Write((short)8);
            writer.Write("data".ToCharArray());
            writer.Write(800);
            writer.Write(new byte[800]);
        }
        var path = _ws.Write(name, stream.ToArray());
        // TagLib opens the file by its .wav name and writes the title back into it.
        using (var file = TagLib.File.Create(path))
        {
            file.Tag.Title = title;
            file.Save();
        }
    }

    private void WriteImage(string name, DateTime taken)
    {
        var path = _ws.Write(name, Gif);
        using (var file = (TagLib.Image.File)TagLib.File.Create(path))
        {
            // GetTag with create set to true adds an XMP tag when none is there, giving ImageTag a
            // place to hold the date.
            file.GetTag(TagLib.TagTypes.XMP, true);
            file.ImageTag.DateTime = taken;
            file.Save();
        }
    }
}
