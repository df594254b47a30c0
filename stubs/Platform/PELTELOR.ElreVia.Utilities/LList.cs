// Stand-in for the host platform: the host's list class and its enumeration helpers.
using System.Collections.Generic;

namespace PELTELOR.ElreVia.Utilities
{
    public class LList<T> : List<T>
    {
        public LList()
        {
        }

        public LList(int nCapacity)
            : base(nCapacity)
        {
        }

        public LList(IEnumerable<T> items)
            : base(items)
        {
        }
    }

    public static class LListExtensions
    {
        public static LList<T> ToLList<T>(this IEnumerable<T> items) => new LList<T>(items);

        /// <summary>Both sequences one after the other; a null sequence counts as empty.</summary>
        public static IEnumerable<T> ConcatNullable<T>(this IEnumerable<T> first, IEnumerable<T> second)
        {
            if (first != null)
                foreach (T item in first)
                    yield return item;
            if (second != null)
                foreach (T item in second)
                    yield return item;
        }
    }
}
