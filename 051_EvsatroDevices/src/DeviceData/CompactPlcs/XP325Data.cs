/*
 * Serializable XP325 compact CPU data with no members; both constructors hand off to
 * BaseCompactCpuData.
 */
namespace Evsatro.Devices.DeviceData.CompactPlcs
{
    using System;

    [Serializable]
    public class XP325Data : BaseCompactCpuData
    {
        public XP325Data() { }

        public XP325Data(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }
    }
}
