/*
 * Serializable bus cable type with no members beyond BusExpansionCableData. The parameterless
 * constructor exists for serialization, and the other hands the unique id and configuration to the
 * base unchanged.
 */
using System;

using Key;
using Evsatro.Devices.Configurations;
using Evsatro.Devices.Configurations.Helpers;

namespace Evsatro.Devices.DeviceData.Cables
{
    /// <summary>
    /// Defines the bus cable.
    /// </summary>
    [Serializable()]
    public class NX9202Data : BusExpansionCableData
    {
        #region ctors

        /// <summary>
        /// For serialization only
        /// </summary>
        public NX9202Data()
            : base()
        {
        }

        public NX9202Data(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }

        #endregion
    }
}
