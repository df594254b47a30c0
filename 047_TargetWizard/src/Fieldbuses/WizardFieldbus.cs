/*
 * Holds the entry ports of one fieldbus in a list built once, at construction.
 */
using System.Collections.Generic;
using System.Linq;
using CommunityToolkit.Diagnostics;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Components;

namespace TargetWizard.Fieldbuses
{
    public class WizardFieldbus : IWizardFieldbus
    {
        public WizardFieldbus(IEnumerable<IWizardFieldbusEntryPort> entryPorts)
        {
            // A null argument gives an empty list; otherwise ToList copies the sequence at this
            // moment.
            EntryPorts = entryPorts?.ToList() ?? new List<IWizardFieldbusEntryPort>();
        }

        public IList<IWizardFieldbusEntryPort> EntryPorts { get; }
    }
}
