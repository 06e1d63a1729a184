/*
 * Sorts files into duplicate groups, with one rule chain per extension group. AddRuleGroup builds
 * or replaces the chain for a group. It adds any prerequisite rules and gives every rule the
 * shared small-file cache and the current progress listener. RouteFile then hands each scanned
 * file to the first chain whose extension group claims it. CollectDupGroups gathers the duplicate
 * groups from every chain's compare-node tree. Rules must be configured before files are routed,
 * because setting a chain's rules drops the files it already holds. The progress listener may be
 * set before or after, since both paths reach every rule.
 */
using System.Collections.Generic;
using System.Linq;
using WELTERIX.FastDup.Impl.Compare;
using WELTERIX.FastDup.Impl.CompareRules;
using WELTERIX.FastDup.Impl.Extensions;
using WELTERIX.FastDup.Impl.FileSystem;
using WELTERIX.FastDup.Interfaces;
using WELTERIX.FastDup.Interfaces.CompareRules;

/////////////////////////////////////////////////////////////////////////

sealed class DuplicateSearch
{
    /////////////////////////////////////////////////////////////////////////

    private IEFDupProgressListener _progressListener;
    private readonly EFSmallFileCache _fileCache;
    private List<RuleChain> _groups;

    /////////////////////////////////////////////////////////////////////////

    public DuplicateSearch()
    {
        SetGroups(new List<RuleChain>());
        _fileCache = new EFSmallFileCache();
    }

    /////////////////////////////////////////////////////////////////////////

    public List<RuleChain> GetGroups()
    {
        return _groups;
    }

    private void SetGroups(List<RuleChain> groups)
    {
        _groups = groups;
    }

    public void SetProgressListener(IEFDupProgressListener progListener)
    {
        _progressListener = progListener;
        // Rules already in chains get the new listener here, and rules added later pick it up in
        // AdjustRuleForIt.
        GetGroups().ForEach(gr => gr.NotifyProgressListener(progListener));
    }

    public void AddRuleGroup(EFExtensionGroup group, IEnumerable<EFCompareRule> rules)
    {
        // A second call for the same group reuses its chain, and SetRules below replaces that
        // chain's rules and drops any files it holds.
        RuleChain groupForIt = GetGroups().FirstOrDefault(gr => gr.GetExtensionGroup() == group);

        if (groupForIt == null)
        {
            groupForIt = new RuleChain();
            groupForIt.SetExtensionGroup(group);
            GetGroups().Add(groupForIt);
        }

        List<EFCompareRule> dependList = rules.ToList();
        EFCompareRule depend;

        // Adds every missing prerequisite rule until each rule's DependsOn type is present. A rule
        // with no prerequisite (None), or that depends on its own type, adds none.
        while ((depend = dependList.FirstOrDefault(r => r.DependsOn != EFCompareRuleType.None && r.Type != r.DependsOn && !dependList.Any(d => d.Type == r.DependsOn))) != null)
        {
            // Example: a list holding only HashCompareRule, whose DependsOn is Size, gains a rule
            // made by CreateByType(Size). The loop then runs again in case the added rule has its
            // own prerequisite.
            dependList.Add(EFCompareRule.CreateByType(depend.DependsOn));
        }
        // Every rule, the added prerequisites included, shares the one EFSmallFileCache of this
        // search.
        dependList.ForEach(AdjustRuleForIt);

        groupForIt.SetRules(dependList);
    }

    public void RouteFile(EFFileInfo file)
    {
        // Chains are tried in the order their groups were first added, and a file goes only to the
        // first chain that matches.
        foreach (RuleChain ruleGroup in GetGroups())
        {
            if (ruleGroup.GetExtensionGroup().ContainsExtensionFor(file))
            {
                ruleGroup.AddFile(file);
                break;
            }
            // we will not add file other than configured groups
        }
    }

    public List<EFFileDupGroup> CollectDupGroups()
    {
        List<EFFileDupGroup> lst = new List<EFFileDupGroup>();
        foreach (RuleChain ruleGroup in GetGroups())
        {
            ruleGroup.AppendDupGroups(lst);
        }
        return lst;
    }

    ///////////////////////////////////////////////////////////////////////

    private void AdjustRuleForIt(EFCompareRule rule)
    {
        rule.FileCache = _fileCache;
        rule.Listener = _progressListener;
    }

    /////////////////////////////////////////////////////////////////////////
}

/////////////////////////////////////////////////////////////////////////

sealed class RuleChain
{
    /////////////////////////////////////////////////////////////////////////

    private readonly List<EFCompareRule> _compareRuleList;

    private EFCompareNode _firstNode;
    private EFExtensionGroup _extensionGroup;

    /////////////////////////////////////////////////////////////////////////

    public RuleChain()
    {
        _compareRuleList = new List<EFCompareRule>();
    }

    /////////////////////////////////////////////////////////////////////////

    public EFExtensionGroup GetExtensionGroup()
    {
        return _extensionGroup;
    }

    public void SetExtensionGroup(EFExtensionGroup extensionGroup)
    {
        _extensionGroup = extensionGroup;
    }

    public IEnumerable<EFCompareRule> GetRules()
    {
        return _compareRuleList;
    }

    public void NotifyProgressListener(IEFDupProgressListener listener)
    {
        _compareRuleList.ForEach(r => r.Listener = listener);
    }

    /////////////////////////////////////////////////////////////////////////

    public void SetRules(IEnumerable<EFCompareRule> compareRules)
    {
        _firstNode = null;
        _compareRuleList.Clear();
        
        // OrderByDescending is stable, so rules of equal priority keep their given order, and the
        // highest-priority rule heads the chain.
        _compareRuleList.AddRange(compareRules.OrderByDescending(r=>r.Priority));
        
        for (int i = 0; i < _compareRuleList.Count - 1; i++)
        {
            // Links each rule to the one after it. The loop stops one short because the last rule
            // has no successor.
            _compareRuleList[i].NextRule = _compareRuleList[i + 1];
        }
    }

    public void AddFile(EFFileInfo file)
    {
        // A chain without rules ignores every file routed to it.
        if (_compareRuleList.Count == 0)
        {
            return;
        }
        // The root node is made lazily from the top-priority rule when the first file arrives.
        // SetRules resets it to null.
        if (_firstNode == null)
        {
            _firstNode = _compareRuleList[0].CreateCompareNode();
        }

        _firstNode.InsertFile(file);
    }

    public void AppendDupGroups(List<EFFileDupGroup> dupGroups)
    {
        // No file has reached this chain, so it adds no groups.
        if (_firstNode == null)
        {
            return;
        }
        _firstNode.GetDupGroups(dupGroups);
    }

    /////////////////////////////////////////////////////////////////////////
}
