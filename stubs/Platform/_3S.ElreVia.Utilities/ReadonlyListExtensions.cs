// Stand-in for the host platform: collection helpers of the host's utilities.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace _3S.ElreVia.Utilities
{
    public static class ReadonlyListExtensions
    {
        /// <summary>The items as a list that cannot be changed.</summary>
        public static IList<T> ToReadonlyList<T>(this IEnumerable<T> items)
        {
            return new ReadOnlyCollection<T>(items.ToList());
        }
    }
}
