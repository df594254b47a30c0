/*
 * Master device model that also carries its attached slaves and an optional slave limit.
 */
using CommunityToolkit.Diagnostics;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using _3S.ElreVia.Core.Device;

namespace TargetWizard.Fieldbuses
{
    [DebuggerDisplay("Master = {this.DisplayName}")]
    public class WizardFieldbusMaster : WizardFieldbusDevice, IWizardFieldbusMaster
    {
        public WizardFieldbusMaster(
            string displayName,
            IDeviceIdentification identification,
            IEnumerable<IWizardFieldbusSlave>? slaves = null,
            string? baseName = null,
            int? maxSlavesCount = null)
            : base(displayName, identification, baseName)
        {
            MaxSlavesCount = maxSlavesCount;
            // The slaves are copied and wrapped read-only, so neither the caller's collection nor
            // users of Slaves can change the stored list; null gives an empty list.
            Slaves = slaves?.ToList().AsReadOnly() ?? new List<IWizardFieldbusSlave>().AsReadOnly();
        }

        public int? MaxSlavesCount { get; }
        public IReadOnlyList<IWizardFieldbusSlave> Slaves { get; }
    }
}
