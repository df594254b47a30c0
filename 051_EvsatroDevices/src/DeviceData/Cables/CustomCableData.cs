/*
 * Data for a custom cable: a bus expansion cable data subclass with no members, whose constructors
 * only forward to the base.
 */
namespace Evsatro.Devices.DeviceData.Cables
{
    using System;

    [Serializable]
    public class CustomCableData : BusExpansionCableData
    {
        public CustomCableData() { }

        public CustomCableData(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }
    }
}
