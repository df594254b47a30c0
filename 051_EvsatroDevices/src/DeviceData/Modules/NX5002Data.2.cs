namespace Evsatro.Devices.DeviceData.Modules
{
    using _3S.ElreVia.Core.Objects;
    using Evsatro.Devices.DeviceData.DevicesBase;

    /// <summary>
    /// NX5002 communication Module
    /// </summary>
    [System.Serializable]
    public class NX5002Data : ModuleDataBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NX5002Data"/> class.
        /// </summary>
        public NX5002Data()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NX5002Data"/> class.
        /// </summary>
        /// <param name="uniqueId">The meta object identification value.</param>
        /// <param name="configuration">The current configuration that this object will be associated to.</param>
        public NX5002Data(System.Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }
    }
}
