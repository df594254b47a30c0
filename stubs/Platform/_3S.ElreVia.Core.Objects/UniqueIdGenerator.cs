// Stand-in for the host platform: hands out ids unique within one object (the positions of its
// text documents' lines and the like).
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace _3S.ElreVia.Core.Objects
{
    public class UniqueIdGenerator : IUniqueIdGenerator
    {
        private readonly HashSet<long> _used = new HashSet<long>();

        public long GetNext(bool bMarkAsUsed)
        {
            long nId = _used.Count == 0 ? 1 : _used.Max() + 1;
            if (bMarkAsUsed)
                _used.Add(nId);
            return nId;
        }

        public bool IsUsed(long nId) => _used.Contains(nId);

        public void Reset() => _used.Clear();

        public void RestoreFromString(string st)
        {
            _used.Clear();
            foreach (string part in (st ?? string.Empty).Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries))
                _used.Add(long.Parse(part, CultureInfo.InvariantCulture));
        }

        public string StoreToString() => string.Join(",", _used.OrderBy(i => i).Select(i => i.ToString(CultureInfo.InvariantCulture)));

        public void Use(long nId) => _used.Add(nId);
    }
}
