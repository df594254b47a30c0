using System;

namespace Evsatro.Devices.DeviceData.Modules
{
    /// <summary>
    /// Represents an NJ6100data
    /// </summary>
    [Serializable]
    public class NJ6100Data : DevicesBase.ModuleDataBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NJ6100Data"/> class.
        /// </summary>
        public NJ6100Data()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NJ6100Data"/> class
        /// </summary>
        /// <param name="uniqueId">Represents the unique In-tab-ID</param>
        /// <param name="configuration">The configuration this instance belongs to</param>
        public NJ6100Data(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }
    }
}
