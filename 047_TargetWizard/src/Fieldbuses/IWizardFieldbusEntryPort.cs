using System.Collections.Generic;

namespace TargetWizard.Fieldbuses
{
    public interface IWizardFieldbusEntryPort
    {
        string DisplayName { get; }

        IWizardFieldbusInterface? FieldbusIntrface { get; }

        IList<IWizardFieldbusMaster> Masters { get; }

        IList<IWizardFieldbusSlave> Slaves { get; }
    }
}
