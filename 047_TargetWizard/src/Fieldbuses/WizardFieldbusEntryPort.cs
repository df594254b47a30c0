/*
 * Describes one fieldbus entry port: a display name, an optional interface, and lists of the
 * masters and slaves reached through it, all fixed at construction.
 */
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;

namespace TargetWizard.Fieldbuses
{
    [DebuggerDisplay("EntryPort = {this.DisplayName}")]
    public class WizardFieldbusEntryPort : IWizardFieldbusEntryPort
    {
        public WizardFieldbusEntryPort(
            string displayName,
            IEnumerable<IWizardFieldbusMaster> masters,
            IEnumerable<IWizardFieldbusSlave> slaves,
            IWizardFieldbusInterface? fieldbusIterface = null)
        {
            DisplayName = displayName;
            FieldbusIntrface = fieldbusIterface;
            // Unlike the interface argument, masters and slaves never stay null: a null sequence
            // becomes an empty list, and any other is copied with ToList.
            Masters = masters?.ToList() ?? new List<IWizardFieldbusMaster>();
            Slaves = slaves?.ToList() ?? new List<IWizardFieldbusSlave>();
        }

        public string DisplayName { get; }
        public IWizardFieldbusInterface? FieldbusIntrface { get; }
        public IList<IWizardFieldbusMaster> Masters { get; }
        public IList<IWizardFieldbusSlave> Slaves { get; }
    }
}
