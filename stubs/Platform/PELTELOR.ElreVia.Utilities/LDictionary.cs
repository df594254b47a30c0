// Stand-in for the host platform: the host's dictionary class.
using System.Collections.Generic;

namespace PELTELOR.ElreVia.Utilities
{
    public class LDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
        public LDictionary()
        {
        }
    }
}
