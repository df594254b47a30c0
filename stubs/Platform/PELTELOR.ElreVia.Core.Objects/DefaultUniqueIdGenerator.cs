// Stand-in for the host platform: hands out ids: the lowest free one after the last given, counting from zero.
using System.Collections.Generic;
using System.Globalization;

namespace PELTELOR.ElreVia.Core.Objects
{
    public class DefaultUniqueIdGenerator
    {
        private readonly HashSet<long> _used = new HashSet<long>();
        private long _lLast = -1;

        public void Reset()
        {
            _used.Clear();
            _lLast = -1;
        }

        public long GetNext(bool bMarkAsUsed)
        {
            long lId = _lLast + 1;
            while (_used.Contains(lId))
                lId++;
            if (bMarkAsUsed)
            {
                _used.Add(lId);
                _lLast = lId;
            }
            return lId;
        }

        public void Use(long nId) => _used.Add(nId);

        public bool IsUsed(long nId) => _used.Contains(nId);

        /// <summary>Restores the last id given.</summary>
        public void RestoreFromString(string st) => _lLast = long.Parse(st, CultureInfo.InvariantCulture);

        public string StoreToString() => _lLast.ToString(CultureInfo.InvariantCulture);
    }
}
