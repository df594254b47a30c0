using System.Collections.Generic;
using Evsatro.Devices.Wizard;

namespace Evsatro.Forms.Wizard
{
    /// <summary>
    /// A wizard page that adds fieldbus masters to the wizard's choices.
    /// </summary>
    public interface IFieldbusMastersConfig
    {
        void AddFieldbusMasters(List<WizardFieldbusDevices> newMasters);
    }

    /// <summary>
    /// A wizard page that adds fieldbus slaves; countCache carries the name counts from page to page.
    /// </summary>
    public interface IFieldbusSlavesConfig
    {
        void AddFieldbusSlaves(List<WizardFieldbusDevices> newSlaves, Dictionary<string, int> countCache);
    }
}
