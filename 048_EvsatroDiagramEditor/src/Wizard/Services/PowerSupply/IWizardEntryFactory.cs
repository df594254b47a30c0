/*
 * Creates device description entries through two overloads, one taking a device type and id and
 * the other an existing device description.
 */
using _3S.ElreVia.DeviceObject;

namespace Evsatro.DiagramEditor.Wizard.Services.PowerSupply
{
    public interface IWizardEntryFactory
    {
        IDeviceDescriptionEntry CreateDeviceDescriptionEntry(int deviceType, string deviceId);
        IDeviceDescriptionEntry CreateDeviceDescriptionEntry(IDeviceDescription description);
    }
}
