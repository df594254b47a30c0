/*
 * Compact CPU data for the XP351 with no members; both constructors defer to BaseCompactCpuData.
 */
namespace Evsatro.Devices.DeviceData.CompactPlcs
{
    using System;

    public class XP351Data : BaseCompactCpuData
    {
        public XP351Data() { }

        public XP351Data(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }
    }
}
