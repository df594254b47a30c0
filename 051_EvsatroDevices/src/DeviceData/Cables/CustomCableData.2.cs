/*
 * Serializable cable type that inherits everything from BusExpansionCableData. Its two
 * constructors, one for serialization and one taking the unique id and configuration, only pass
 * through.
 */
using System;

using _3S.ElreVia.DeviceObject;

namespace Evsatro.Devices.DeviceData.Cables
{
    [Serializable()]
    public class CustomCableData : BusExpansionCableData
    {
        #region ctors

        /// <summary>
        /// For serialization only
        /// </summary>
        public CustomCableData()
            : base()
        {
        }

        public CustomCableData(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }
        #endregion
    }
}
