using System;

namespace Evsatro.Devices.DeviceData.Modules
{
    /// <summary>
    /// Represents NX2800 device data
    /// </summary>
    [Serializable]
    public class NX2800Data : DevicesBase.ModuleDataBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NX2800Data"/> class.
        /// </summary>
        public NX2800Data()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NX2800Data"/> class
        /// </summary>
        /// <param name="uniqueId">Represents the unique In-tab-ID</param>
        /// <param name="configuration">The configuration this instance belongs to</param>
        public NX2800Data(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }
    }
}
