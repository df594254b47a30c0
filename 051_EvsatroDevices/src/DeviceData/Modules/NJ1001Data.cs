/*
 * Module data type that adds no members of its own; both constructors only pass through to
 * ModuleDataBase.
 */
using System;
using Evsatro.Devices.DeviceData.DevicesBase;

namespace Evsatro.Devices.DeviceData.Modules
{
    [Serializable]
    public class NJ1001Data : ModuleDataBase
    {
        public NJ1001Data()
        {
        }

        public NJ1001Data(Guid uniqueId, Configuration configuration) : base(uniqueId, configuration)
        {
        }
    }
}
