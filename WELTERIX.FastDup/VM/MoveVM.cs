/*
 * Holds the destination folder for a move. The Folder setter strips invalid path characters and
 * signals both Folder and HasValidPath. The browse command resolves the folder dialog by name from
 * the container, shows it, and fills Folder from the first folder picked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Unity;
using WELTERIX.FastDup.VM;
using WELTERIX.FastDup.VM.Windows;
using WELTERIX.Common.Servicies.Interface.WindowService;
using Microsoft.Practices.Prism.Commands;
using System.Windows.Input;
using System.IO;

namespace WELTERIX.FastDup.VM
{
   internal class MoveVM: BaseVM
    {
       #region private member

       private readonly IUnityContainer _unity;
       private string _folder;
       private DelegateCommand _browseFolderCommand;
       #endregion

        #region Constructor
       public MoveVM(IUnityContainer unity)
        {
            _unity = unity;
        }
        #endregion

        #region public Property

       public string Folder
       {
           get { return _folder; }
           set
           {
               _folder = value;
               if (_folder != null)
               {
                   // Keeps only characters absent from Path.GetInvalidPathChars, so "ab\0c"
                   // becomes "abc"; a null value stays null.
                   _folder = new string((from x in _folder where ! Path.GetInvalidPathChars().Contains(x) select x).ToArray<char>() );
               }
               
                OnPropertyChanged("Folder");
                OnPropertyChanged("HasValidPath");
           }
       }

       public bool HasValidPath
       {
           // Only checks for non-whitespace text; the folder is not required to exist.
           get  {return ! string.IsNullOrWhiteSpace(_folder); }
       }
        #endregion
        #region public Command

       public ICommand SelectFolderCommand
       {
           get { return _browseFolderCommand ?? (_browseFolderCommand = new DelegateCommand(BrowseFolder)); }
       }

       void BrowseFolder()
       {
           IDialogWindow d = _unity.Resolve<IDialogWindow>($"{WindowType.FolderDialog}");
           var winService = _unity.Resolve<IWindowService>();
           winService.ShowDialog<object>(d);
           // Expects the dialog's Result to be a List<string> or null; a null or empty list leaves
           // Folder unchanged, and only the first entry is used.
           List<string> folders = (List<string>)d.Result;

           if (folders == null || folders.Count < 1 ) return ;

           Folder = folders[0];
       }
        #endregion
    }
}
