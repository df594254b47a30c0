using _3S.ElreVia.Core.Device;

namespace TargetWizard.Fieldbuses
{
    public interface IWizardFieldbusDevice
    {
        string DisplayName { get; }

        string BaseName { get; }

        IDeviceIdentification Identification { get; }
    }
}
