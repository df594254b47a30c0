/*
 * Splits required modules into a list of module lists under a distribute context, and the method
 * name ties each inner list to one rack.
 */
using Evsatro.DiagramEditor.Wizard.Hardware.Contexts;
using System.Collections.Generic;

namespace Evsatro.DiagramEditor.Wizard.Hardware
{
    public interface IModuleDistributor
    {
        IList<IList<IRequiredModule>> DistributeModulesForRacks(IDistributeContext context, IList<IRequiredModule> requiredModules);
    }
}
