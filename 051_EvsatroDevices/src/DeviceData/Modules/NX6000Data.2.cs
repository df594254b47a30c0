namespace Evsatro.Devices.DeviceData.Modules
{
    using _3S.ElreVia.Core.Objects;
    using Evsatro.Devices.DeviceData.DevicesBase;

    /// <summary>
    /// NX6000 communication Module
    /// </summary>
    [System.Serializable]
    public class NX6000Data : ModuleDataBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NX6000Data"/> class.
        /// </summary>
        public NX6000Data()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NX6000Data"/> class.
        /// </summary>
        /// <param name="uniqueId">The meta object identification value.</param>
        /// <param name="configuration">The current configuration that this object will be associated to.</param>
        public NX6000Data(System.Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }
    }
}
