using System;
using Evsatro.Devices.DeviceData.DevicesBase;

namespace Evsatro.Devices.DeviceData.Modules
{
    /// <summary>
    /// Class representing NX6100.
    /// </summary>
    [Serializable]
    public class NX6100Data : ModuleDataBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NX6100Data"/> class.
        /// </summary>
        public NX6100Data()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NX6100Data"/> class.
        /// </summary>
        /// <param name="uniqueId">Unique Id.</param>
        /// <param name="configuration">Configuration DeviceData.</param>
        public NX6100Data(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }
    }
}
