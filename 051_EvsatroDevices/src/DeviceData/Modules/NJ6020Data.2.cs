using System;

namespace Evsatro.Devices.DeviceData.Modules
{
    /// <summary>
    /// Represents an NJ6020data
    /// </summary>
    [Serializable]
    public class NJ6020Data : DevicesBase.ModuleDataBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NJ6020Data"/> class.
        /// </summary>
        public NJ6020Data()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NJ6020Data"/> class
        /// </summary>
        /// <param name="uniqueId">Represents the unique In-tab-ID</param>
        /// <param name="configuration">The configuration this instance belongs to</param>
        public NJ6020Data(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }
    }
}
