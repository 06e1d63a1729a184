/*
 * Holds a prefix and a postfix for renaming. Each is stripped of invalid file name characters when
 * assigned, and the class reports whether at least one of them is non-blank.
 */
using System;
using System.Linq;
using System.IO;
using WELTERIX.FastDup.VM;

namespace WELTERIX.FastDup.VM
{
   internal class RenameVM: BaseVM
    {
        #region Private member

       private string _prefix;
       private string _postfix;
        #endregion

        #region public Property
       public string Prefix
       {
           get { return _prefix; }
           set
           {
               _prefix = value;
               if (_prefix != null)
               {
                   // Filters through Path.GetInvalidFileNameChars, so "a/b" becomes "ab"; the
                   // HasNotEmptyStrings notification after it lets listeners such as RenameMoveVM
                   // re-read the flag.
                   _prefix = new string((from x in _prefix where ! Path.GetInvalidFileNameChars().Contains(x) select x).ToArray<char>());
               }
               OnPropertyChanged("Prefix");
               OnPropertyChanged("HasNotEmptyStrings");
           }
       }

       public string Postfix
       {
           get { return _postfix; }
           set
           {
               _postfix = value;
               if (_postfix != null)
               {
                   _postfix = new string((from x in _postfix where !Path.GetInvalidFileNameChars().Contains(x) select x).ToArray<char>());
               }
               OnPropertyChanged("Postfix");
               OnPropertyChanged("HasNotEmptyStrings");
           }
       }

       public bool HasNotEmptyStrings
       {
           // Whitespace-only values count as empty: Prefix "  " with a null Postfix gives false,
           // while Postfix "_old" alone gives true.
           get { return !string.IsNullOrWhiteSpace(_prefix) || !string.IsNullOrWhiteSpace(_postfix); }
       }
        #endregion
    }
}
