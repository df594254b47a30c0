/*
 * Serializable module data type adding nothing to ModuleDataBase; the default and (uniqueId,
 * configuration) constructors only defer to it.
 */
using System;
using Evsatro.Devices.DeviceData.DevicesBase;

namespace Evsatro.Devices.DeviceData.Modules
{
    [Serializable]
    public class NJ6020Data : ModuleDataBase
    {
        #region Methods

        public NJ6020Data()
        {
        }

        public NJ6020Data(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }

        #endregion Methods
    }
}
