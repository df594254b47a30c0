namespace Evsatro.Devices.DeviceData.Modules.Profibus
{
    using _3S.ElreVia.Core.Objects;
    using Evsatro.Devices.DeviceData.DevicesBase;

    /// <summary>
    /// PROFIBUS communication Module
    /// </summary>
    [System.Serializable]
    public class ProfibusData : ProfibusDataBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProfibusData"/> class.
        /// </summary>
        public ProfibusData()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProfibusData"/> class.
        /// </summary>
        /// <param name="uniqueId">The meta object identification value.</param>
        /// <param name="configuration">The current configuration that this object will be associated to.</param>
        public ProfibusData(System.Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }
    }
}
