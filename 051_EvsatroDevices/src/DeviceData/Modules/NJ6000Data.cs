/*
 * Serializable module data type that adds no members to ModuleDataBase; both constructors only
 * defer to the base class.
 */
using System;
using Evsatro.Devices.DeviceData.DevicesBase;


namespace Evsatro.Devices.DeviceData.Modules
{
    [Serializable]
    public class NJ6000Data : ModuleDataBase
    {
        #region Methods
        
        public NJ6000Data()
        {
        }

        public NJ6000Data(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }

        #endregion Methods
    }
}
