/*
 * Serializable NX9202 bus expansion cable data; it adds no members and only forwards its
 * constructors.
 */
namespace Evsatro.Devices.DeviceData.Cables
{
    using System;

    [Serializable]
    public class NX9202Data : BusExpansionCableData
    {
        public NX9202Data() { }

        public NX9202Data(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }
    }
}
