/*
 * Two serializable data classes, one per power-supply module type, that add no members to
 * HadronPowerSupplyDataBase; each has a parameterless constructor and one that passes a unique id
 * and configuration to the base.
 */
using System;

using Evsatro.Devices.DeviceData;

namespace Hadron.Devices.DeviceData.Modules.PowerSupply
{
    [Serializable()]
    public class HX8100Data : HadronPowerSupplyDataBase
    {
        public HX8100Data()
        {
        }

        public HX8100Data(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }
    }

    [Serializable()]
    public class HX8120Data : HadronPowerSupplyDataBase
    {
        public HX8120Data()
        {
        }

        public HX8120Data(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }
    }
}
