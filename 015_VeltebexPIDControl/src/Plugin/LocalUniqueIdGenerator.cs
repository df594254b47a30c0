/*
 * Hands out increasing ids from one counter, _num, which holds the highest id taken so far.
 * GetNext advances the counter only when asked to mark the id used. Use only raises it, IsUsed
 * treats every id up to it as taken, and Store/Restore carry it as a decimal string.
 */
using _3S.ElreVia.Core.Objects;
using System;

namespace Veltebex.PIDControl.Plugin
{
    /// <summary>
    /// Summary description for LocalUniqueIdGenerator.
    /// </summary>
    class LocalUniqueIdGenerator : IUniqueIdGenerator
    {
        #region IUniqueIdGenerator Members

        private long _num = 0;

        public long GetNext(bool bMarkAsUsed)
        {
            long guid = 0;
            // Addition binds tighter than &, so the next id is _num + 1 masked to its low 48 bits;
            // for example, _num = 5 gives 6.
            guid = _num + 1 & 0x0000FFFFFFFFFFFF;
            if (bMarkAsUsed)
            {
                _num = guid;
            }
            return guid;
        }


        public bool IsUsed(long nId)
        {
            return nId <= _num;
        }

        public void Reset()
        {
            _num = 0;
        }

        public void RestoreFromString(string st)
        {
            _num = Int64.Parse(st);
        }

        public string StoreToString()
        {
            return _num.ToString();
        }

        public void Use(long nId)
        {
            _num = Math.Max(_num, nId);
        }

        #endregion
    }


}
