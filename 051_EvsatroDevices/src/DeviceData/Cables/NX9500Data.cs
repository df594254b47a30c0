/*
 * Serializable NX9500 bus expansion cable data that adds nothing; its constructors pass straight
 * through.
 */
namespace Evsatro.Devices.DeviceData.Cables
{
    using System;

    [Serializable]
    public class NX9500Data : BusExpansionCableData
    {
        public NX9500Data() { }

        public NX9500Data(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }
    }
}
