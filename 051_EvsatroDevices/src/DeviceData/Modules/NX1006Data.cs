/*
 * Serializable module data type adding nothing to ModuleDataBase; the default and (uniqueId,
 * configuration) constructors only defer to it.
 */
using System;
using Evsatro.Devices.DeviceData.DevicesBase;

namespace Evsatro.Devices.DeviceData.Modules
{
    [Serializable]
    public class NX1006Data : ModuleDataBase
    {
        #region Methods

        public NX1006Data()
        {
        }

        public NX1006Data(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }

        #endregion Methods
    }
}
