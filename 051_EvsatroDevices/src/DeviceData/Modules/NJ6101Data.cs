/*
 * Module data type that adds no members of its own; both constructors only pass through to
 * ModuleDataBase.
 */
using System;
using Evsatro.Devices.DeviceData.DevicesBase;

namespace Evsatro.Devices.DeviceData.Modules
{
    [Serializable]
    public class NJ6101Data : ModuleDataBase
    {
        public NJ6101Data()
        {
        }

        public NJ6101Data(Guid uniqueId, Configuration configuration) : base(uniqueId, configuration)
        {
        }
    }
}
