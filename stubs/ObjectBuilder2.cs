// Stand-in for the ForEach extension of Unity 2/3's Microsoft.Practices.ObjectBuilder2, which
// Unity 5 no longer has.
using System;
using System.Collections.Generic;

namespace Microsoft.Practices.ObjectBuilder2
{
    public static class EnumerableExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> sequence, Action<T> action)
        {
            foreach (var item in sequence)
            {
                action(item);
            }
        }
    }
}
