/*
 * Stands in for an extension group with fixed behaviour: Name and Type keep what is assigned,
 * Extensions yields a constant, mutators and CopyTo do nothing, and parsing and lookup members
 * throw NotImplementedException.
 */
using System;
using System.Collections.Generic;
using WELTERIX.FastDup.Interfaces.Extensions;

namespace WELTERIX.FastDup.VM
{
    public class EFExtensionGroupUIStub : IEFExtensionGroup
    {
        #region Fake implementation

        public EFExtensionGroupType Type { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// A new array is built on each read, and AddExtension or SetExtensions never change it.
        /// </summary>
        public IEnumerable<string> Extensions
        {
            get
            {
                return new string[] { "*.ext, *.dao" };
            }
        }

        public void AddExtension(string extension)
        {
            // Do nothing
        }

        /// <summary>
        /// Returns null, so callers cloning through this object get no group.
        /// </summary>
        public IEFExtensionGroup Clone()
        {
            return null;
        }

        public void CopyTo(IEFExtensionGroup group)
        {
            // Do nothing
        }

        public void SetExtensions(IEnumerable<string> extensions)
        {
            // Do nothing
        }

        #endregion

        #region Not Implemented functions

        public IEnumerable<string> ParseExtensions(string extensions)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// This string overload is the one ExtensionGroupVM.Extensions calls on set, so binding
        /// edits to this object throw.
        /// </summary>
        public void SetExtensions(string extensions)
        {
            throw new NotImplementedException();
        }

        public bool Contains(string extension)
        {
            throw new NotImplementedException();
        }

        public bool Contains(IEFExtensionGroup group)
        {
            throw new NotImplementedException();
        }

        #endregion
    }


}
