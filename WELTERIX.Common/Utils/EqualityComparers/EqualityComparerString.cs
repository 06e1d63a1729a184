/*
 * String equality and hashing, either case-sensitive or case-insensitive. Both use ordinal rules,
 * and equality and hashing use the same comparer, so they agree and the comparer can back a
 * dictionary or a set.
 */
using System;
using System.Collections.Generic;

namespace WELTERIX.Common.Utils.EqualityComparers
{
    public class EqualityComparerString : IEqualityComparer<string>
    {
        private readonly StringComparer _comparer;

        public EqualityComparerString(bool ignoreCase)
        {
            // Ordinal comparison ignores culture.
            _comparer = ignoreCase ? StringComparer.OrdinalIgnoreCase : StringComparer.Ordinal;
        }

        public bool Equals(string x, string y)
        {
            return _comparer.Equals(x, y);
        }

        public int GetHashCode(string obj)
        {
            // StringComparer throws ArgumentNullException for a null string here.
            return _comparer.GetHashCode(obj);
        }
    }

    public static class StringEqualityExtensions
    {
        /// <summary>
        /// Equal ignoring case.
        /// </summary>
        public static bool EqIs(this string value, string other)
        {
            // "a" and "A" give true, and two nulls give true.
            return string.Equals(value, other, StringComparison.OrdinalIgnoreCase);
        }
    }
}
