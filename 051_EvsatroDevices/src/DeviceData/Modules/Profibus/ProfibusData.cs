using Evsatro.Devices.DeviceData.Modules;

namespace Evsatro.Devices.DeviceData.Modules.Profibus
{
    using System;
    using Evsatro.Devices.DeviceData.DevicesBase;

    /// <summary>
    /// Class that represents the behavior of a profibus device.
    /// </summary>
    [Serializable]
    public class ProfibusData : ProfibusDataBase
    {
        /// <summary>
        ///  Initializes a new instance of the <see cref="ProfibusData"/> class.
        /// </summary>
        public ProfibusData()
        {
        }

        /// <summary>
        ///  Initializes a new instance of the <see cref="ProfibusData"/> class.
        /// </summary>
        /// <param name="uniqueId">Unique Id.</param>
        /// <param name="configuration">Configuration DeviceData.</param>
        public ProfibusData(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }
    }
}
