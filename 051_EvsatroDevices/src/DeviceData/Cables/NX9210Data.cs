/*
 * Serializable NX9210 bus expansion cable data; no members, and its constructors only call the
 * base.
 */
namespace Evsatro.Devices.DeviceData.Cables
{
    using System;

    [Serializable]
    public class NX9210Data : BusExpansionCableData
    {
        public NX9210Data() { }

        public NX9210Data(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }
    }
}
