/*
 * Serializable module data type with no members of its own; both constructors only pass through to
 * ModuleDataBase.
 */
using System;
using Evsatro.Devices.DeviceData.DevicesBase;

namespace Evsatro.Devices.DeviceData.Modules
{
    [Serializable]
    public class NX1001Data : ModuleDataBase
    {
        public NX1001Data()
        {
        }

        public NX1001Data(Guid uniqueId, Configuration configuration) 
            : base(uniqueId, configuration)
        {
        }
    }
}
