/*
 * Pairs a folder path with a selection flag for list items.
 */
namespace WELTERIX.FastDup.VM
{
	public class ObservableString
	{
		public bool IsSelected { get; set; }

		public string Value { get; set; }
	}
}
