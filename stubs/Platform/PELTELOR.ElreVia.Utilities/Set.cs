// Stand-in for the host platform: a set of values.
using System.Collections.Generic;

namespace PELTELOR.ElreVia.Utilities
{
    public class Set<T> : HashSet<T>
    {
        public Set(IEnumerable<T> values)
            : base(values)
        {
        }
    }
}
