using System.Collections.ObjectModel;

namespace WELTERIX.Common.Utils.CustomTypes
{
    /// <summary>
    /// An ObservableCollection that the XmlSerializer writes and reads back as a settings value.
    /// </summary>
    public class ObservableCollectionEx<T> : ObservableCollection<T>
    {
    }
}
