/*
 * Data for the AL2317 cable: a serializable CableDataBase with no members; both constructors pass
 * through to the base.
 */
namespace Evsatro.Devices.DeviceData.Cables
{
    using DeviceData.DevicesBase;
    using System;

    [Serializable]
    public class AL2317Data : CableDataBase
    {
        public AL2317Data() { }

        public AL2317Data(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }
    }
}
