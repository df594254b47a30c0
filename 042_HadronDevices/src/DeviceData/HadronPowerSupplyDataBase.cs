using System;

using Evsatro.Devices.DeviceData;
using Evsatro.Devices.DeviceData.DevicesBase;

namespace Hadron.Devices.DeviceData
{
    /// <summary>
    /// Saved data of a Hadron power-supply module: a power supply of 051's device model, whose
    /// consumption and diagnostics it reads as the Nexto power supplies do.
    /// </summary>
    [Serializable()]
    public class HadronPowerSupplyDataBase : PowerSupplyDataBase
    {
        public HadronPowerSupplyDataBase()
        {
        }

        public HadronPowerSupplyDataBase(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }
    }
}
