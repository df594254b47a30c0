using System;
using Evsatro.Devices.DeviceData.DevicesBase;

namespace Evsatro.Devices.DeviceData.Modules
{
    /// <summary>
    /// Class representing the NX8000.
    /// </summary>
    [Serializable]
    public class NX8000Data : PowerSupplyDataBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NX8000Data"/> class.
        /// </summary>
        public NX8000Data()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NX8000Data"/> class.
        /// </summary>
        /// <param name="uniqueId">Unique Id.</param>
        /// <param name="configuration">Configuration DeviceData.</param>
        public NX8000Data(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
            // Empty Code.
        }
    }
}
