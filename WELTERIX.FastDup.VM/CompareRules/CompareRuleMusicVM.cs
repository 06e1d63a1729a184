/*
 * Music-rule view model that resolves its rule implementation once, at construction, from the
 * global service locator into RuleImpl.
 */
using WELTERIX.FastDup.Interfaces.CompareRules;
using Microsoft.Practices.Prism;
using CommonServiceLocator;

namespace WELTERIX.FastDup.VM.CompareRules
{
	public class CompareRuleMusicVM : CompareRuleBaseVM
	{
		public CompareRuleMusicVM()
		{
			RuleImpl = ServiceLocator.Current.TryResolve<IEFCompareRuleMusic>();
		}

		public IEFCompareRuleMusic RuleImpl { get; private set; }
	}
}
