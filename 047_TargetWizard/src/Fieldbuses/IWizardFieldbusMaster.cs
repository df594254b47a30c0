using System.Collections.Generic;

namespace TargetWizard.Fieldbuses
{
    public interface IWizardFieldbusMaster : IWizardFieldbusDevice
    {
        int? MaxSlavesCount { get; }

        IReadOnlyList<IWizardFieldbusSlave> Slaves { get; }
    }
}
