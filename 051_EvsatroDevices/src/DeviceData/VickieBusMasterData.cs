/*
 * Serializable bus master data type that adds no members to BaseBusMasterData, from which all its
 * behaviour comes. The parameterless constructor is for serialization, and the other forwards the
 * unique id and configuration to the base unchanged.
 */
using System;

using Evsatro.Utilities;
using Evsatro.Devices.Configurations;
using System.Xml.Serialization;
using Evsatro.Devices.DeviceData.DevicesBase;
using _3S.ElreVia.DeviceObject;
using Evsatro.Devices.CustomValidators;
using Evsatro.Devices.Verification;
using System.Diagnostics.CodeAnalysis;


namespace Evsatro.Devices.DeviceData
{
    [Serializable()]
    public class VickieBusMasterData : BaseBusMasterData
    {
        #region PROPERTIES

        #endregion
        #region ctors
        /// <summary>
        /// For serialization only
        /// </summary>
        public VickieBusMasterData()
            : base()
        {
            
        }

        public VickieBusMasterData(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {

        }
        #endregion
    }
}
