/*
 * Base class for file filters, with a priority fixed at construction and an action type that
 * decides what a match means. Subclasses report a match through PositiveResult and a miss through
 * NegativeResult, so for an Exclude filter a match gives Exclude and a miss gives Include.
 */
using WELTERIX.FastDup.Interfaces.FileFilters;
using WELTERIX.FastDup.Interfaces.FileSystem;

namespace WELTERIX.FastDup.Impl.FileFilters
{
	public abstract class EFFileFilter : IEFFileFilter
	{
		private readonly int _priority;
		private EFFilterActionType _actionType;

		public int Priority
		{
			get
			{
				return _priority;
			}
		}

		public EFFilterActionType ActionType
		{
			get
			{
				return _actionType;
			}
			set
			{
				_actionType = value;
			}
		}

		public abstract EFFileFilterResult FilterFile( IEFFileInfo fileInfo );
		protected EFFileFilter( int priority )
		{
			_priority = priority;
		}

		protected EFFileFilterResult PositiveResult
		{
			get
			{
				return ActionType == EFFilterActionType.Include ? EFFileFilterResult.Include : EFFileFilterResult.Exclude;
			}
		}

		protected EFFileFilterResult NegativeResult
		{
			get
			{
				return ActionType == EFFilterActionType.Include ? EFFileFilterResult.Exclude : EFFileFilterResult.Include;
			}
		}
	}
}
