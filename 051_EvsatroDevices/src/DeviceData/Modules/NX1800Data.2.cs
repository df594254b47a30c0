using System;
using Evsatro.Devices.Verification;
using Evsatro.Utilities.Verification;

namespace Evsatro.Devices.DeviceData.Modules
{
    /// <summary>
    /// Represents NX1800 device data
    /// </summary>
    [Serializable]
    public class NX1800Data : DevicesBase.ModuleDataBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NX1800Data"/> class.
        /// </summary>
        public NX1800Data()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NX1800Data"/> class
        /// </summary>
        /// <param name="uniqueId">Represents the unique In-tab-ID</param>
        /// <param name="configuration">The configuration this instance belongs to</param>
        public NX1800Data(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }
    }
}
