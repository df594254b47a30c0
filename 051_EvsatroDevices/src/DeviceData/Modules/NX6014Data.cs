/*
 * Serializable module data type that adds no members to ModuleDataBase; both constructors only
 * defer to the base class.
 */
using System;
using Evsatro.Devices.DeviceData.DevicesBase;


namespace Evsatro.Devices.DeviceData.Modules
{
    [Serializable]
    public class NX6014Data : ModuleDataBase
    {
        #region Methods

        public NX6014Data()
        {
        }

        public NX6014Data(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }

        #endregion Methods
    }
}
