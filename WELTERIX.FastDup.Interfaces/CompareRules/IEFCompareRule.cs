/*
 * Describes the kinds of duplicate-compare rules and the options of each kind. The base interface
 * has no members, so a rule's kind shows in the sub-interface it implements.
 */
namespace WELTERIX.FastDup.Interfaces.CompareRules
{
    /// <summary>
    /// The kinds of compare rule; a rule's DependsOn names the kind it needs before it.
    /// </summary>
    public enum EFCompareRuleType
    {
        None,
        FileBytes,
        FileCRC,
        RegEx,
        Size,
        Date,
        Image,
        Music,
        Name
    }

    /// <summary>
    /// Has no members and is used only as a common type.
    /// </summary>
    public interface IEFCompareRule
    {
    }

    public interface IEFCompareRuleContent : IEFCompareRule
    {
    }

    public interface IEFCompareRuleHash : IEFCompareRule
    {
    }

    public interface IEFCompareRuleSize : IEFCompareRule
    {
    }

    public interface IEFCompareRuleName : IEFCompareRule
    {
    }

    public interface IEFCompareRuleDates : IEFCompareRule
    {
        /// <summary>
        /// Each flag adds a date that must match.
        /// </summary>
        bool ModDate { get; set; }
        bool CreateDate { get; set; }
    }

    public interface IEFCompareRuleImage : IEFCompareRule
    {
        /// <summary>
        /// Each flag adds an image property that must match: bit depth, resolution or date taken.
        /// </summary>
        bool SameBitDepth { get; set; }
        bool SameResolution { get; set; }
        bool SameDateTaken { get; set; }
    }

    public interface IEFCompareRuleMusic : IEFCompareRule
    {
        /// <summary>
        /// Each flag adds a music tag that must match.
        /// </summary>
        bool SameTitle { get; set; }
        bool SameAlbum { get; set; }
        bool SameArtist { get; set; }
    }
}
