/*
 * Serializable module data type with no own state; the parameterless and the forwarding
 * constructor defer to ModuleDataBase.
 */
using System;
using Evsatro.Devices.DeviceData.DevicesBase;

namespace Evsatro.Devices.DeviceData.Modules
{
    [Serializable]
    public class NX2020Data : ModuleDataBase
    {
        public NX2020Data()
        {
        }

        public NX2020Data(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }
    }
}
