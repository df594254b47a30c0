/*
 * Serializable cable data type that adds no members to CableDataBase. CustomCableData, NX9202Data
 * and the other bus cable types derive from it, and its constructors only forward to the base.
 */
using System;

using _3S.ElreVia.DeviceObject;
using Evsatro.Devices.DeviceData.DevicesBase;

namespace Evsatro.Devices.DeviceData.Cables
{
    [Serializable()]
    public class BusExpansionCableData : CableDataBase
    {
        #region ctors

        /// <summary>
        /// For serialization only
        /// </summary>
        public BusExpansionCableData()
            : base()
        {
        }

        public BusExpansionCableData(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }

        #endregion
    }
}
