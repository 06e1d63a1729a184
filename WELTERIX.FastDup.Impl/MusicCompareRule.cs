/*
 * Compare rule that matches audio files on their title, album and artist tags. Each tag is chosen
 * by a flag that is off by default. CalculateHash combines the chosen tags for bucketing, and
 * Compare checks them in the order title, album, artist. With no flag set, every file matches.
 */
using System;
using WELTERIX.FastDup.Impl.Compare;
using WELTERIX.FastDup.Impl.CompareRules;
using WELTERIX.FastDup.Impl.FileSystem;
using WELTERIX.FastDup.Interfaces.CompareRules;

/////////////////////////////////////////////////////////////////////////

sealed class MusicCompareRule : EFCompareRule, IEFCompareRuleMusic
{
    private bool _sameTitle;
    private bool _sameAlbum;
    private bool _sameArtist;

    /////////////////////////////////////////////////////////////////////////

    public MusicCompareRule() : base(EFCompareRuleType.Music, (int)EFCompareRulesPriority.Music)
    {
    }

    /////////////////////////////////////////////////////////////////////////

    public bool SameTitle
    {
        get { return _sameTitle; }
        set { _sameTitle = value; }
    }

    public bool SameAlbum
    {
        get { return _sameAlbum; }
        set { _sameAlbum = value; }
    }

    public bool SameArtist
    {
        get { return _sameArtist; }
        set { _sameArtist = value; }
    }

    /// <summary>
    /// The hashes are combined with XOR, so swapping a title and album value between two files
    /// gives the same hash. Compare still separates them. A missing tag hashes as an empty one.
    /// </summary>
    public override int CalculateHash(EFFileInfo obj)
    {
        int hash = 0;

        if (SameTitle)
        {
            // Example: with SameTitle and SameAlbum on and both tags holding the same string, the
            // two hashes cancel and the result is 0.
            hash = (obj.TitleUpper ?? string.Empty).GetHashCode();
        }

        if (SameAlbum)
        {
            hash ^= (obj.AlbumUpper ?? string.Empty).GetHashCode();
        }
        
        if (SameArtist)
        {
            hash ^= (obj.ArtistUpper ?? string.Empty).GetHashCode();
        }

        return hash;
    }

    public override int Compare(EFFileInfo obj1, EFFileInfo obj2)
    {
        if (SameTitle)
        {
            // CompareOrdinal compares by character code and puts null before any string. A missing
            // tag and an empty one therefore share a hash but still differ here.
            int res = String.CompareOrdinal(obj1.TitleUpper, obj2.TitleUpper);

            if (res != 0)
                return res;
        }

        if (SameAlbum)
        {
            int res = String.CompareOrdinal(obj1.AlbumUpper, obj2.AlbumUpper);

            if (res != 0)
                return res;
        }

        if (SameArtist)
        {
            int res = String.CompareOrdinal(obj1.ArtistUpper, obj2.ArtistUpper);

            if (res != 0)
                return res;
        }

        return 0;
    }

    /////////////////////////////////////////////////////////////////////////
}
