using System;

using Key;

namespace Evsatro.Devices.DeviceData.Cables
{
    /// <summary>
    /// Defines the bus cable.
    /// </summary>
    [Serializable()]
    public class NX9205Data : BusExpansionCableData
    {
        #region ctors

        /// <summary>
        /// For serialization only
        /// </summary>
        public NX9205Data()
            : base()
        {
        }

        /// <summary>
        /// Bus expansion cable; it adds no settings or behaviour.
        /// </summary>
        public NX9205Data(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }
        #endregion
    }
}
