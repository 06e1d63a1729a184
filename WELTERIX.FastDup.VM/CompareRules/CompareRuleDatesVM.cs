/*
 * Dates-rule view model that resolves its rule implementation once, at construction, from the
 * global service locator into RuleImpl.
 */
using WELTERIX.FastDup.Interfaces.CompareRules;
using Microsoft.Practices.Prism;
using CommonServiceLocator;

namespace WELTERIX.FastDup.VM.CompareRules
{
	public class CompareRuleDatesVM : CompareRuleBaseVM
	{
		public CompareRuleDatesVM()
		{
			RuleImpl = ServiceLocator.Current.TryResolve<IEFCompareRuleDates>();
		}

		public IEFCompareRuleDates RuleImpl { get; private set; }
	}
}
