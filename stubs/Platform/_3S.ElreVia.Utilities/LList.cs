// Stand-in for the host platform: the host's list class.
using System.Collections.Generic;

namespace _3S.ElreVia.Utilities
{
    public class LList<T> : List<T>
    {
    }

    public static class LListExtensions
    {
        public static LList<T> ToLList<T>(this IEnumerable<T> items)
        {
            var list = new LList<T>();
            list.AddRange(items);
            return list;
        }
    }
}
