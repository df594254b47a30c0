using System;

namespace Evsatro.Devices.DeviceData.Modules
{
    /// <summary>
    /// Represents an NJ6010data
    /// </summary>
    [Serializable]
    public class NJ6010Data : DevicesBase.ModuleDataBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NJ6010Data"/> class.
        /// </summary>
        public NJ6010Data()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NJ6010Data"/> class
        /// </summary>
        /// <param name="uniqueId">Represents the unique In-tab-ID</param>
        /// <param name="configuration">The configuration this instance belongs to</param>
        public NJ6010Data(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }
    }
}
