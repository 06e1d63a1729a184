/*
 * Image-rule view model that resolves its rule implementation once, at construction, from the
 * global service locator into RuleImpl.
 */
using WELTERIX.FastDup.Interfaces.CompareRules;
using Microsoft.Practices.Prism;
using CommonServiceLocator;

namespace WELTERIX.FastDup.VM.CompareRules
{
	public class CompareRuleImageVM : CompareRuleBaseVM
	{
		public CompareRuleImageVM()
		{
			RuleImpl = ServiceLocator.Current.TryResolve<IEFCompareRuleImage>();
		}

		public IEFCompareRuleImage RuleImpl { get; private set; }
	}
}
