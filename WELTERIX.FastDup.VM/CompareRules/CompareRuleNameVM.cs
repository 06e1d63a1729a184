/*
 * Name-rule view model that resolves its rule implementation once, at construction, from the
 * global service locator into RuleImpl.
 */
using WELTERIX.FastDup.Interfaces.CompareRules;
using Microsoft.Practices.Prism;
using CommonServiceLocator;

namespace WELTERIX.FastDup.VM.CompareRules
{
	public class CompareRuleNameVM : CompareRuleBaseVM
	{
		public CompareRuleNameVM()
		{
			RuleImpl = ServiceLocator.Current.TryResolve<IEFCompareRuleName>();
		}

		public IEFCompareRuleName RuleImpl { get; private set; }
	}
}
