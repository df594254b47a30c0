/*
 * Module data with no behaviour of its own: both constructors only forward to ModuleDataBase.
 */
namespace Evsatro.Devices.DeviceData.Modules
{
    #region Using Directives

    using System;
    using Evsatro.Devices.DeviceData.DevicesBase;

    #endregion

    [Serializable]
    public class NX5002Data : ModuleDataBase
    {
        public NX5002Data()
            : base()
        {
        }

        public NX5002Data(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }
    }
}
