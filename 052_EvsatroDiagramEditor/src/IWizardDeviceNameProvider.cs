using _3S.ElreVia.Core.Device;

namespace Evsatro.DiagramEditor {
    /// <summary>
    /// This interface is for devices or services that wants to modify default device name defined by the wizard.
    /// </summary>
    public interface IWizardDeviceNameProvider {
        /// <summary>
        /// Basically this is used to decide if the count suffix needs to be included in the wizard device name.
        /// </summary>
        bool IncludeCountSufix(IDeviceIdentification deviceIdentification);
    }
}
