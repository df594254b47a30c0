namespace Evsatro.DiagramEditor.VickieDevices
{
    using System;
    using System.Collections.Generic;
    using DevicesShapeControllers.DevicesBase;

    /// <summary>
    /// Catalogue of known device models and their families.
    /// </summary>
    public interface INextoDevicesManager
    {
        IList<IDeviceBase> Devices { get; }
        /// <summary>
        /// Same devices as Devices, keyed by device id for lookup.
        /// </summary>
        IDictionary<string, IDeviceBase> DevicesById { get; }

        /// <summary>
        /// Returns a single device of the given type.
        /// </summary>
        TDevice GetDevice<TDevice>() where TDevice : IDeviceBase;

        IEnumerable<TDevice> GetDevicesOf<TDevice>() where TDevice : IDeviceBase;

        /// <summary>
        /// Returns modules of the given type that belong to the given family GUID.
        /// </summary>
        IEnumerable<TModule> GetModulesOf<TModule>(Guid family) where TModule : IModuleBase;

        /// <summary>
        /// Finds the device family for a device.
        /// </summary>
        /// <param name="targetId">The target id.</param>
        /// <returns>The family for the target.</returns>
        Guid GetTargetFamily(string targetId);

        /// <summary>
        /// Finds the device family for a module.
        /// </summary>
        /// <param name="moduleId">The module id.</param>
        /// <returns>The family for the module.</returns>
        Guid GetModuleFamily(string moduleId);
    }
}
