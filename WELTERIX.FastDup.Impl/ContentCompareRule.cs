/*
 * Compare rule that matches files by their bytes and builds hash compare nodes. CalculateHash
 * gives a cheap bucket key from CalculateCRC and caches it in each file's CustomProperties.
 * Compare decides exact equality, by size first and then by the streams' contents. Files no larger
 * than FileCache.HeaderSize are read through the rule's file cache, and larger ones are opened
 * from their paths.
 */
using WELTERIX.Common.Utils.Objects;
using WELTERIX.FastDup.Impl.Compare;
using WELTERIX.FastDup.Impl.CompareRules;
using WELTERIX.FastDup.Impl.FileSystem;
using WELTERIX.FastDup.Interfaces;
using WELTERIX.FastDup.Interfaces.CompareRules;

/////////////////////////////////////////////////////////////////////////////

sealed partial class ContentCompareRule : EFCompareRule, IEFCompareRuleContent
{
    /////////////////////////////////////////////////////////////////////////

    private readonly byte[] _buffer1 = new byte[4096];
    private readonly byte[] _buffer2 = new byte[4096];

    /////////////////////////////////////////////////////////////////////////

    public ContentCompareRule()
        : base(EFCompareRuleType.FileBytes, (int)EFCompareRulesPriority.Content)
    {
    }

    /////////////////////////////////////////////////////////////////////////

    public override EFCompareNode CreateCompareNode()
    {
        return new EFCompareNodeHash(this);
    }

    public override int CalculateHash(EFFileInfo obj)
    {
        // Empty files all share hash 0 and skip the CRC, so no file is read for them.
        if (obj.Size == 0)
        {
            return 0;
        }

        object res;
        // The CRC is stored under the resolved key on first use, so later calls for the same file
        // reuse it. The id passed here differs from the one HashCompareRule passes.
        if (obj.CustomProperties.TryGetValue(EncodedStringTable.ResolveString(1609287497), out res))
        {
            return (int) res;
        }
        int crc = CalculateCRC(obj);
        obj.CustomProperties.Add(EncodedStringTable.ResolveString(1609287497), crc);
        return crc;
    }

    public override int Compare(EFFileInfo obj1, EFFileInfo obj2)
    {
        if (obj1.Size < obj2.Size)
            return -1;
        if (obj1.Size > obj2.Size)
            return 1;
        // Different sizes have already ordered the files, so both sizes are equal from here on and
        // testing obj1 alone covers both files.
        if (obj1.Size == 0)
        {
            return 0;
        }
        // Both files fit within the header size, so their cached headers are compared instead of
        // the opened files.
        if (obj1.Size <= FileCache.HeaderSize)
        {
            return CompareStreams(FileCache.LoadFileHeader(obj1), FileCache.LoadFileHeader(obj2));
        }
        using (var fs1 = System.IO.File.OpenRead(obj1.Path))
        {
            using (var fs2 = System.IO.File.OpenRead(obj2.Path))
            {
                return CompareStreams(fs1, fs2);
            }
        }
    }

    /////////////////////////////////////////////////////////////////////////
}
