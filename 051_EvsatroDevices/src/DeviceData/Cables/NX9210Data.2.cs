using System;

using Key;
using Evsatro.Devices.Configurations;

namespace Evsatro.Devices.DeviceData.Cables
{
    /// <summary>
    /// Defines the bus cable.
    /// </summary>
    [Serializable()]
    public class NX9210Data : BusExpansionCableData
    {
        #region ctors

        /// <summary>
        /// For serialization only
        /// </summary>
        public NX9210Data()
            : base()
        {
        }

        /// <summary>
        /// Bus expansion cable; its behaviour comes entirely from the base.
        /// </summary>
        public NX9210Data(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }

        #endregion
    }
}
