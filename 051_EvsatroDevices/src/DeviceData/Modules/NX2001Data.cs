/*
 * Serializable module data type that adds no members to ModuleDataBase; both constructors only
 * defer to the base class.
 */
using System;
using Evsatro.Devices.DeviceData.DevicesBase;


namespace Evsatro.Devices.DeviceData.Modules
{
    [Serializable]
    public class NX2001Data : ModuleDataBase
    {
        #region Methods

        public NX2001Data()
        {
        }

        public NX2001Data(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }

        #endregion Methods
    }
}
