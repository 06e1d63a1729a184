/*
 * Combines a rename part and a move part for one dialog and exposes CanProceed, which is true when
 * a prefix or postfix is set or a folder is chosen.
 */
using System.ComponentModel;
using WELTERIX.FastDup.VM;
using Unity;

namespace WELTERIX.FastDup.VM
{
   internal class RenameMoveVM: BaseVM
    {
       #region public Property

       public RenameVM RenameVM { get; private set; }
       public MoveVM MoveVM { get; private set; }

       public bool CanProceed
       {
           get { return RenameVM.HasNotEmptyStrings || MoveVM.HasValidPath ; }
       }
        #endregion

        #region Constructor
       public RenameMoveVM(IUnityContainer unity)
        {
            RenameVM = new RenameVM();
            RenameVM.PropertyChanged += (sender, args) => { HandlePropertyChange(args); };

            MoveVM = new MoveVM(unity);
            MoveVM.PropertyChanged += (sender, args) => { HandlePropertyChange(args); };
        }
        #endregion

        #region Private Methods

       void HandlePropertyChange(PropertyChangedEventArgs args)
       {
           // Only the two derived flags affect CanProceed, so other child changes such as Prefix
           // or Folder are not re-raised; each setter raises its flag as well.
           if (args.PropertyName == "HasNotEmptyStrings" || args.PropertyName == "HasValidPath")
               OnPropertyChanged($"{nameof(CanProceed)}");
       }
        #endregion
    }
}
