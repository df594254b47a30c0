/*
 * Serializable module data type without extra members; its two constructors simply forward to
 * ModuleDataBase unchanged.
 */
using System;
using Evsatro.Devices.DeviceData.DevicesBase;

namespace Evsatro.Devices.DeviceData.Modules
{
    [Serializable]
    public class NX1005Data : ModuleDataBase
    {
        public NX1005Data()
        {
        }

        public NX1005Data(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }
    }
}
