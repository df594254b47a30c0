/*
 * Serializable cable data with no members of its own; the NX92xx, NX950x and custom cable data
 * classes derive from it.
 */
namespace Evsatro.Devices.DeviceData.Cables
{
    using DeviceData.DevicesBase;
    using System;

    [Serializable]
    public class BusExpansionCableData : CableDataBase
    {
        public BusExpansionCableData() { }

        public BusExpansionCableData(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }
    }
}
