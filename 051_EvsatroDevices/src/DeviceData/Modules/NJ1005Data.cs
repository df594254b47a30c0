/*
 * Module data type that adds no members of its own; both constructors only pass through to
 * ModuleDataBase.
 */
using System;
using Evsatro.Devices.DeviceData.DevicesBase;

namespace Evsatro.Devices.DeviceData.Modules
{
    [Serializable]
    public class NJ1005Data : ModuleDataBase
    {
        public NJ1005Data()
        {
        }

        public NJ1005Data(Guid uniqueId, Configuration configuration) : base(uniqueId, configuration)
        {
        }
    }
}
