using System;
using System.Drawing.Design;
using System.Xml.Serialization;
using _3S.ElreVia.Core.Views;
using Key;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.Verification;
using Evsatro.Resources;
using Evsatro.Utilities.Verification;

namespace Evsatro.Devices.DeviceData.Modules
{
    /// <summary>
    /// Represents NX5110 device data
    /// </summary>
    [Serializable]
    public class NX5110NJData : NX5110Data
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NX5110NJData"/> class.
        /// </summary>
        public NX5110NJData()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NX5110NJData"/> class
        /// </summary>
        /// <param name="uniqueId">Represents the unique In-tab-ID</param>
        /// <param name="configuration">The configuration this instance belongs to</param>
        public NX5110NJData(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }
    }
}
