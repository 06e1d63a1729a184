using System.Windows.Controls;

// ReSharper disable once CheckNamespace

namespace WELTERIX.FastDup.Controls
{
    /// <summary>
    /// Interaction logic for RenameControl.xaml
    /// </summary>
    public partial class RenameControl: UserControl
    {
        #region Constructor -----------------------------------------------------------------------
        public RenameControl()
        {
            // There are no bindings or handlers, so the prefix and postfix are reachable only
            // through tbPrefix and tbPostfix.
            InitializeComponent();
        }
        #endregion Constructor --------------------------------------------------------------------
    }
}
