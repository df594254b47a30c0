using System;

namespace Evsatro.Devices.DeviceData.Modules
{
    /// <summary>
    /// Represents an NJ6000data
    /// </summary>
    [Serializable]
    public class NJ6000Data : DevicesBase.ModuleDataBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NJ6000Data"/> class.
        /// </summary>
        public NJ6000Data()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NJ6000Data"/> class
        /// </summary>
        /// <param name="uniqueId">Represents the unique In-tab-ID</param>
        /// <param name="configuration">The configuration this instance belongs to</param>
        public NJ6000Data(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }
    }
}
