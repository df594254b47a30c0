/*
 * Serializable module data type that only derives from ModuleDataBase. Its parameterless
 * serialization constructor implicitly runs the base's parameterless constructor, and the other
 * forwards the unique id and configuration.
 */
using System;

using Evsatro.Utilities;
using Evsatro.Devices.Configurations;
using Evsatro.Resources;

using _3S.ElreVia.DeviceObject;
using Evsatro.Devices.DeviceData.DevicesBase;

namespace Evsatro.Devices.DeviceData.Modules
{
    [Serializable()]
    public class NJ6001Data : ModuleDataBase
    {
        #region ctors

        /// <summary>
        /// For serialization only
        /// </summary>
        public NJ6001Data()
        {

        }

        public NJ6001Data(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {

        }
        #endregion
    }
}
