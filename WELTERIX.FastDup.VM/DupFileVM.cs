/*
 * View model for one file in a duplicate group: its group id, a selection flag and its file info,
 * with the folder worked out from the file path on first read and then cached.
 */
using WELTERIX.FastDup.Interfaces.FileSystem;

namespace WELTERIX.FastDup.VM
{
	public class DupFileVM : BaseVM
	{
		private bool _selected;
		/// <summary>
		/// This flag is shared by all instances; after a silent batch of changes, RefreshBindings
		/// raises the Selected notice for each file.
		/// </summary>
		public static bool DisableUpdates { get; set; }

		public int GroupId { get; set; }

		public bool Selected
		{
			get
			{
				return _selected;
			}
			set
			{
				if (_selected != value)
				{
					_selected = value;

					// to avoid multiple updates when resetting selected flags
					if (!DisableUpdates)
					{
						OnPropertyChanged("Selected");
					}
				}
			}
		}

		public IEFFileInfo FileInfo { get; set; }

		private string _folder;
		public string Folder
		{
			get
			{
				if (_folder == null)
				{
					_folder = System.IO.Path.GetDirectoryName(FileInfo.Path);
				}

				return _folder;
			}
		}

		public void RefreshBindings()
		{
			OnPropertyChanged("Selected");
		}
	}
}
