/*
 * Hash-rule view model with only the inherited IsActive flag.
 */
using WELTERIX.FastDup.Interfaces.CompareRules;
using Microsoft.Practices.Prism;
using CommonServiceLocator;

namespace WELTERIX.FastDup.VM.CompareRules
{
	public class CompareRuleHashVM : CompareRuleBaseVM
	{
	}
}
