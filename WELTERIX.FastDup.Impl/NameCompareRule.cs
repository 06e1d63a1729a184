/*
 * Compare rule that matches files by full name, base name or extension. SameName and SameExtension
 * pick the part to match. CaseSensetive picks between the exact properties and the ...Upper
 * properties for the hash, and between exact and case-ignoring comparison in Compare. Both methods
 * walk the same three cases in the same order, so a pair that compares equal is hashed from the
 * same property.
 */
using System;
using WELTERIX.FastDup.Impl.Compare;
using WELTERIX.FastDup.Impl.CompareRules;
using WELTERIX.FastDup.Impl.FileSystem;
using WELTERIX.FastDup.Interfaces.CompareRules;

/////////////////////////////////////////////////////////////////////////


sealed class NameCompareRule : EFCompareRule, IEFCompareRuleName
{
    private bool _sameExt;
    private bool _sameName;
    private int _nameSimilarity;
    private bool _caseSensetive;

    /////////////////////////////////////////////////////////////////////////

    public NameCompareRule() : base(EFCompareRuleType.Name, (int)EFCompareRulesPriority.Name)
    {
        // By default the whole name with its extension must match, ignoring case, and
        // NameSimilarity starts at 100.
        SameName = true;
        SameExtension = true;
        NameSimilarity = 100;
        CaseSensetive = false;
    }

    /////////////////////////////////////////////////////////////////////////

    public bool SameExtension
    {
        get { return _sameExt; }
        set { _sameExt = value; }
    }

    public bool SameName
    {
        get { return _sameName; }
        set { _sameName = value; }
    }

    public int NameSimilarity
    {
        get { return _nameSimilarity; }
        set { _nameSimilarity = value; }
    }

    public bool CaseSensetive
    {
        get { return _caseSensetive; }
        set { _caseSensetive = value; }
    }

    public override int CalculateHash(EFFileInfo obj)
    {
        // Name with extension uses Name, name alone uses NameOnly, and extension alone uses
        // Extension. Each is swapped for its ...Upper form when case is ignored. With both flags
        // off, every file hashes to 0 and Compare returns 0.
        if (SameName && SameExtension)
        {
            if (CaseSensetive)
            {
                return obj.Name.GetHashCode();
            }
            else
            {
                return obj.NameUpper.GetHashCode();
            }
        }
        else if (SameName)
        {
            if (CaseSensetive)
            {
                return obj.NameOnly.GetHashCode();
            }
            else
            {
                return obj.NameOnlyUpper.GetHashCode();
            }
        }
        else if (SameExtension)
        {
            if (CaseSensetive)
            {
                return obj.Extension.GetHashCode();
            }
            else
            {
                return obj.ExtensionUpper.GetHashCode();
            }
        }
        return 0;
    }

    public override int Compare(EFFileInfo obj1, EFFileInfo obj2)
    {
        if (SameName && SameExtension)
        {
            // String.Compare with ignoreCase true compares by the current culture without regard
            // to case, so "Report.TXT" and "report.txt" compare equal by default.
            return String.Compare(obj1.Name, obj2.Name, !CaseSensetive);
        }
        if (SameName)
        {
            return String.Compare(obj1.NameOnly, obj2.NameOnly, !CaseSensetive);
        }
        if (SameExtension)
        {
            return String.Compare(obj1.Extension, obj2.Extension, !CaseSensetive);
        }
        return 0;
    }

    /////////////////////////////////////////////////////////////////////////
}
