using System;

namespace Evsatro.Devices.DeviceData.Modules
{
    /// <summary>
    /// Represents NX6014 device data
    /// </summary>
    [Serializable]
    public class NX6014Data : DevicesBase.ModuleDataBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NX6014Data"/> class.
        /// </summary>
        public NX6014Data()
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="NX6014Data"/> class
        /// </summary>
        /// <param name="uniqueId">Represents the unique In-tab-ID</param>
        /// <param name="configuration">The configuration this instance belongs to</param>
        public NX6014Data(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }
    }
}
