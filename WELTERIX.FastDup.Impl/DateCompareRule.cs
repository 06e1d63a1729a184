/*
 * Compare rule that treats files as equal when their chosen dates fall in the same whole second.
 * ModDate and CreateDate pick which dates count, and by default only the modification date does.
 * CalculateHash gives the bucket key and Compare orders files inside a bucket. Both read the same
 * selected dates, so files that compare equal also hash alike.
 */
using System;
using WELTERIX.FastDup.Impl.Compare;
using WELTERIX.FastDup.Impl.CompareRules;
using WELTERIX.FastDup.Impl.FileSystem;
using WELTERIX.FastDup.Interfaces.CompareRules;

/////////////////////////////////////////////////////////////////////////

sealed class DateCompareRule : EFCompareRule, IEFCompareRuleDates
{
    private bool _modDate;
    private bool _createDate;

    /////////////////////////////////////////////////////////////////////////

    public DateCompareRule() : base(EFCompareRuleType.Date, (int)EFCompareRulesPriority.Dates)
    {
        ModDate = true;
        CreateDate = false;
    }

    /////////////////////////////////////////////////////////////////////////

    public bool ModDate
    {
        get { return _modDate; }
        set { _modDate = value; }
    }

    public bool CreateDate
    {
        get { return _createDate; }
        set { _createDate = value; }
    }

    /// <summary>
    /// Dates are matched in whole seconds, here and in Compare: 1.9 s and 2.1 s fall into different
    /// seconds and differ.
    /// </summary>
    public override int CalculateHash(EFFileInfo obj)
    {
        // With both dates on, the two second counts are XORed, so files whose values XOR alike
        // share a hash and are split only by Compare.
        if (this.ModDate && this.CreateDate)
        {
            // both 2 dates
            return ((obj.ModDate.Ticks / TimeSpan.TicksPerSecond) ^ (obj.CreateDate.Ticks / TimeSpan.TicksPerSecond)).GetHashCode();
        }
        if (this.CreateDate)
        {
            // only create
            return (obj.CreateDate.Ticks / TimeSpan.TicksPerSecond).GetHashCode();
        }
        if (this.ModDate)
        {
            // only mod
            return (obj.ModDate.Ticks / TimeSpan.TicksPerSecond).GetHashCode();
        }
        // With neither date selected every file hashes to 0 and Compare returns 0, so the rule
        // then matches all files.
        return 0;
    }

    public override int Compare(EFFileInfo obj1, EFFileInfo obj2)
    {
        // The creation date is checked before the modification date, so when both are on it
        // decides the order first. Example: creation at 5 s and 8 s gives -1 whatever the
        // modification dates are.
        if (this.CreateDate)
        {
            // Integer division drops the fraction, so 10.2 s and 10.9 s both count as 10 s and
            // give 0.
            long tmp = obj1.CreateDate.Ticks / TimeSpan.TicksPerSecond - obj2.CreateDate.Ticks / TimeSpan.TicksPerSecond;
            if (tmp < 0)
            {
                return -1;
            }
            if (tmp > 0)
            {
                return 1;
            }
        }
        if (this.ModDate)
        {
            long tmp = obj1.ModDate.Ticks / TimeSpan.TicksPerSecond - obj2.ModDate.Ticks / TimeSpan.TicksPerSecond;
            if (tmp < 0)
            {
                return -1;
            }
            if (tmp > 0)
            {
                return 1;
            }
        }
        return 0;
    }

    /////////////////////////////////////////////////////////////////////////
}
