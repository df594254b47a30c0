using System;
using Evsatro.Devices.DeviceData.DevicesBase;

namespace Evsatro.Devices.DeviceData.Modules
{
    /// <summary>
    /// Class representing the NX6020.
    /// </summary>
    [Serializable]
    public class NX6020Data : ModuleDataBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NX6020Data"/> class.
        /// </summary>
        public NX6020Data()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NX6020Data"/> class.
        /// </summary>
        /// <param name="uniqueId">Unique Id.</param>
        /// <param name="configuration">Configuration DeviceData.</param>
        public NX6020Data(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }
    }
}
