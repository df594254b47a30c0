/*
 * Serializable NX9205 bus expansion cable data with no members; both constructors defer to the
 * base.
 */
namespace Evsatro.Devices.DeviceData.Cables
{
    using System;

    [Serializable]
    public class NX9205Data : BusExpansionCableData
    {
        public NX9205Data() { }

        public NX9205Data(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }
    }
}
