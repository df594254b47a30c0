/*
 * Builds the array of distribution rules for a given distribute context.
 */
using Evsatro.DiagramEditor.Wizard.Hardware.Contexts;

namespace Evsatro.DiagramEditor.Wizard.Hardware.Rules
{
    public interface IDistributeRulesFactory
    {
        IDistributeRule[] Create(IDistributeContext context);
    }
}
