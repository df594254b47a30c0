/*
 * Adds no members: both constructors only call the matching BaseCompactCpuData constructor, so
 * this type behaves exactly like its base.
 */
using System;

namespace Evsatro.Devices.DeviceData.CompactPlcs
{
    [Serializable]
    public class XP340Data : BaseCompactCpuData
    {
        #region Constructors

        public XP340Data()
        {
        }

        public XP340Data(Guid uniqueId, Configuration configuration) : base(uniqueId, configuration)
        {
        }

        #endregion
    }
}
