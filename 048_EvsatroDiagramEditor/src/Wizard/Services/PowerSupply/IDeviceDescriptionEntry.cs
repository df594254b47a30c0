/*
 * Wizard entry for a device, holding its identification, its slot size, a redundancy flag and its
 * full device description.
 */
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.DeviceObject;

namespace Evsatro.DiagramEditor.Wizard.Services.PowerSupply
{
    public interface IDeviceDescriptionEntry
    {
        IDeviceIdentification DeviceIdentification { get; }
        int DeviceSlotSize { get; }
        bool WithRedundancy { get; }
        IDeviceDescription DeviceDescription { get; }
    }
}
