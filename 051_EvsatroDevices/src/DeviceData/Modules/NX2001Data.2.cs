/*
 * Serializable module data type adding nothing to ModuleDataBase; both constructors just hand
 * their arguments to it.
 */
using System;
using Evsatro.Devices.DeviceData.DevicesBase;

namespace Evsatro.Devices.DeviceData.Modules
{
    [Serializable]

    public class NX2001Data : ModuleDataBase
    {
        public NX2001Data()
        {
        }

        public NX2001Data(Guid uniqueId, Configuration configuration) 
            : base(uniqueId, configuration)
        {
        }
    }
}
