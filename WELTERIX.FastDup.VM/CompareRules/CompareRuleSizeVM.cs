/*
 * Size-rule view model that inherits the whole basic rule set, not the single-flag rule base.
 */
using WELTERIX.FastDup.Interfaces.CompareRules;

namespace WELTERIX.FastDup.VM.CompareRules
{
	public class CompareRuleSizeVM : BasicCompareRulesVM
	{
	}
}
