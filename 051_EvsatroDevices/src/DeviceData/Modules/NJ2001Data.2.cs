using System;

namespace Evsatro.Devices.DeviceData.Modules
{
    /// <summary>
    /// Represents an NJ2001data
    /// </summary>
    [Serializable]
    public class NJ2001Data : DevicesBase.ModuleDataBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NJ2001Data"/> class.
        /// </summary>
        public NJ2001Data()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NJ2001Data"/> class
        /// </summary>
        /// <param name="uniqueId">Represents the unique In-tab-ID</param>
        /// <param name="configuration">The configuration this instance belongs to</param>
        public NJ2001Data(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }
    }
}
