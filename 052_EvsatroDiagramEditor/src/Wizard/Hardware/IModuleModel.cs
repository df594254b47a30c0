namespace Evsatro.DiagramEditor.Wizard.Hardware
{
    using global::_3S.ElreVia.DeviceObject;
    using global::_3S.ElreVia.Core.Device;

    /// <summary>
    ///     Description of a device in order to be allocated at Device Selection Page.
    /// </summary>
    public interface IModuleModel
    {
        /// <summary>
        /// Wizard view of a catalogue module, with the size and current figures used for rack
        /// planning.
        /// </summary>
        string DisplayName { get; }
        ModuleType ModuleType { get; }
        IDeviceDescription DeviceDescription { get; }
        IDeviceIdentification DeviceIdentification { get; }

        /// <summary>
        /// Number of I/O points the module provides.
        /// </summary>
        int IoPoints { get; }
        /// <summary>
        /// Number of rack slots the module takes.
        /// </summary>
        int SlotsSize { get; }
        int ConsumedCurrent { get; }
        int SuppliedCurrent { get; }
        int ExtendedCurrent { get; }
    }
}
