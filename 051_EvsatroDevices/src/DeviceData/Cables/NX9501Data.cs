/*
 * Serializable NX9501 bus expansion cable data with no members; its constructors forward to the
 * base.
 */
namespace Evsatro.Devices.DeviceData.Cables
{
    using System;

    [Serializable]
    public class NX9501Data : BusExpansionCableData
    {
        public NX9501Data() { }

        public NX9501Data(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }
    }
}
