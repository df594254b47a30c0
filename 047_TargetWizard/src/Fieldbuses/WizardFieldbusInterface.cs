/*
 * Fieldbus interface device model; it adds nothing to the base, so its name rules and argument
 * checks come from WizardFieldbusDevice.
 */
using System.Diagnostics;
using _3S.ElreVia.Core.Device;

namespace TargetWizard.Fieldbuses
{
    [DebuggerDisplay("WizardFieldbusInterface = {this.DisplayName}")]
    public class WizardFieldbusInterface : WizardFieldbusDevice, IWizardFieldbusInterface
    {
        public WizardFieldbusInterface(string displayName, IDeviceIdentification identification, string? baseName = null)
            : base(displayName, identification, baseName)
        {
        }
    }
}
