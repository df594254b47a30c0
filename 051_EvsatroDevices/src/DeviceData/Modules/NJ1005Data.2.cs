using System;

namespace Evsatro.Devices.DeviceData.Modules
{
    /// <summary>
    /// Represents an NJ1005data
    /// </summary>
    [Serializable]
    public class NJ1005Data : DevicesBase.ModuleDataBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NJ1005Data"/> class.
        /// </summary>
        public NJ1005Data()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NJ1005Data"/> class
        /// </summary>
        /// <param name="uniqueId">Represents the unique In-tab-ID</param>
        /// <param name="configuration">The configuration this instance belongs to</param>
        public NJ1005Data(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }
    }
}
