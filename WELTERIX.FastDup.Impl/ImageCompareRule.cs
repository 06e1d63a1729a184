/*
 * Compare rule that matches images on any mix of bit depth, resolution and date taken. Each is
 * chosen by a flag that is off by default. CalculateHash folds the chosen values into one int for
 * bucketing, and Compare orders files field by field. With no flag set, every file hashes to 0 and
 * compares equal.
 */
using System;
using WELTERIX.FastDup.Impl.Compare;
using WELTERIX.FastDup.Impl.CompareRules;
using WELTERIX.FastDup.Impl.FileSystem;
using WELTERIX.FastDup.Interfaces.CompareRules;

/////////////////////////////////////////////////////////////////////////

sealed class ImageCompareRule : EFCompareRule, IEFCompareRuleImage
{
    private bool _sameBitDepth;
    private bool _sameResolution;
    private bool _sameDateTaken;

    /////////////////////////////////////////////////////////////////////////

    public ImageCompareRule() : base(EFCompareRuleType.Image, (int)EFCompareRulesPriority.Image)
    {
    }

    /////////////////////////////////////////////////////////////////////////

    public bool SameBitDepth
    {
        get { return _sameBitDepth; }
        set { _sameBitDepth = value; }
    }

    public bool SameResolution
    {
        get { return _sameResolution; }
        set { _sameResolution = value; }
    }

    public bool SameDateTaken
    {
        get { return _sameDateTaken; }
        set { _sameDateTaken = value; }
    }

    public override int CalculateHash(EFFileInfo obj)
    {
        int hash = 0;

        if (SameBitDepth)
        {
            hash = obj.BitDepth;
        }
        
        if (SameResolution)
        {
            // Example: at 1920 x 1080, 1080 << 16 is 70778880, and XOR with 1920 gives 70780800.
            // With SameBitDepth on and a depth of 24, the sum is 70780824. Large heights lose high
            // bits in the shift, so resolutions can collide, and Compare still tells them apart.
            hash += (obj.Width ^ ((obj.Height) << 16));
        }
        
        if (SameDateTaken)
        {
            hash ^= (obj.DateTaken.Ticks / TimeSpan.TicksPerSecond).GetHashCode();
        }

        return hash;
    }

    public override int Compare(EFFileInfo obj1, EFFileInfo obj2)
    {
        // Fields are compared in the order bit depth, width, height, date taken, so the first
        // field that differs decides the sign.
        if (SameBitDepth)
        {
            if (obj1.BitDepth < obj2.BitDepth)
                return -1;
            if (obj1.BitDepth > obj2.BitDepth)
                return 1;
        }
        
        if (SameResolution)
        {
            if (obj1.Width < obj2.Width)
                return -1;
            if (obj1.Width > obj2.Width)
                return 1;
            if (obj1.Height < obj2.Height)
                return -1;
            if (obj1.Height > obj2.Height)
                return 1;
        }

        if (SameDateTaken)
        {
            // Dates are compared in whole seconds, as the hash takes them, so shots taken in the
            // same second compare equal.
            long tmp = obj1.DateTaken.Ticks / TimeSpan.TicksPerSecond - obj2.DateTaken.Ticks / TimeSpan.TicksPerSecond; // seconds

            if (tmp < 0)
                return -1;
            if (tmp > 0)
                return 1;
        }
       
        return 0;
    }

    /////////////////////////////////////////////////////////////////////////
}
