/*
 * Module data type that adds no members of its own; both constructors only pass through to
 * ModuleDataBase.
 */
using System;
using Evsatro.Devices.DeviceData.DevicesBase;

namespace Evsatro.Devices.DeviceData.Modules
{
    [Serializable]
    public class NJ6001Data : ModuleDataBase
    {
        public NJ6001Data()
        {
        }

        public NJ6001Data(Guid uniqueId, Configuration configuration) : base(uniqueId, configuration)
        {
        }
    }
}
