/*
 * Holds the fixed data for one hardware module: its device description, display name, module type,
 * I/O point count, slot size and three current values. The constructor validates each value, and
 * the object does not change after that.
 */
using System.Diagnostics;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.DeviceObject;
using CommunityToolkit.Diagnostics;

namespace Evsatro.DiagramEditor.Wizard.Hardware
{
    /// <summary>
    /// Shows the display name in the debugger instead of the type name.
    /// </summary>
    [DebuggerDisplay("{this.DisplayName}")]
    internal class ModuleModel : IModuleModel
    {
        public ModuleModel(IDeviceDescription deviceDescription, string displayName, ModuleType moduleType, int ioPoints, int slotsSize, int consumedCurrent, int suppliedCurrent, int extendedCurrent)
        {
            Guard.IsNotNull(deviceDescription, nameof(deviceDescription));
            Guard.IsNotNullOrWhiteSpace(displayName, nameof(displayName));
            // I/O points and the three currents may be zero. The slot size must be at least 1, so
            // every module occupies space in a rack.
            Guard.IsGreaterThanOrEqualTo(ioPoints, 0, nameof(ioPoints));
            Guard.IsGreaterThan(slotsSize, 0, nameof(slotsSize));
            Guard.IsGreaterThanOrEqualTo(consumedCurrent, 0, nameof(consumedCurrent));
            Guard.IsGreaterThanOrEqualTo(suppliedCurrent, 0, nameof(suppliedCurrent));
            Guard.IsGreaterThanOrEqualTo(extendedCurrent, 0, nameof(extendedCurrent));

            // DeviceIdentification is not stored. It is read through DeviceDescription each time
            // it is accessed.
            DeviceDescription = deviceDescription;
            DisplayName = displayName;
            ModuleType = moduleType;
            IoPoints = ioPoints;
            SlotsSize = slotsSize;
            ConsumedCurrent = consumedCurrent;
            SuppliedCurrent = suppliedCurrent;
            ExtendedCurrent = extendedCurrent;
        }

        /// <inheritdoc />
        public string DisplayName { get; }

        /// <inheritdoc />
        public ModuleType ModuleType { get; }

        /// <inheritdoc />
        public IDeviceDescription DeviceDescription { get; }

        /// <inheritdoc />
        public IDeviceIdentification DeviceIdentification => DeviceDescription.DeviceIdentification;

        /// <inheritdoc />
        public int IoPoints { get; }

        /// <inheritdoc />
        public int SlotsSize { get; }

        /// <inheritdoc />
        public int ConsumedCurrent { get; }

        /// <inheritdoc />
        public int SuppliedCurrent { get; }

        /// <inheritdoc />
        public int ExtendedCurrent { get; }
    }
}
