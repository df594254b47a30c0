/*
 * Slave device model: the base device data plus an optional maximum count, stored exactly as given
 * with no range check here.
 */
using System.Diagnostics;
using _3S.ElreVia.Core.Device;

namespace TargetWizard.Fieldbuses
{
    [DebuggerDisplay("Slave = {this.DisplayName}")]
    public class WizardFieldbusSlave : WizardFieldbusDevice, IWizardFieldbusSlave
    {
        public WizardFieldbusSlave(string displayName, IDeviceIdentification identification, string? baseName = null, int? maxCount = null)
            : base(displayName, identification, baseName)
        {
            MaxCount = maxCount;
        }

        public int? MaxCount { get; }
    }
}
