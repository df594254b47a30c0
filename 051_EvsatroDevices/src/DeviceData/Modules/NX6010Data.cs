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
    public class NX6010Data : ModuleDataBase
    {
        public NX6010Data()
            : base()
        {
        }

        public NX6010Data(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }
    }
}
