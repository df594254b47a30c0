namespace Evsatro.Devices.DeviceData.DevicesBase
{
    /// <summary>
    /// Defines the properties and methods of a CPU <see cref="DeviceDataBase"/>
    /// </summary>
    public interface ICpuDevice : IDeviceDataBase
    {
        /// <summary>
        /// Gets the module type registered on the IO table.
        /// </summary>
        /// <remarks>
        /// The default implementation is to return a ModuleTypeGeneric as this is the simplest thing to do. Some logic CPUs (specialised CPUs) will have a more specific implementation.
        /// </remarks>
        int CPUConnectorModuleType
        {
            // Read-only, so the module type is fixed by each implementation. Callers cannot
            // override it through this interface.
            get;
        }
    }
}
