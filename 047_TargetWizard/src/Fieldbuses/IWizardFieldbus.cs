using System.Collections.Generic;

namespace TargetWizard.Fieldbuses
{
    public interface IWizardFieldbus
    {
        IList<IWizardFieldbusEntryPort> EntryPorts { get; }
    }
}
