/*
 * Carries the inputs a module distribution needs: the options, the rack slot size, the rack
 * consumed current, and the power supply and bus expansion modules used for expansion.
 */
namespace Evsatro.DiagramEditor.Wizard.Hardware.Contexts
{
    public interface IDistributeContext
    {
        DistributeOptions Options { get; }

        int RackSlotsSize { get; }

        int RackConsumedCurrent { get; }

        IRequiredModule PowerSupplyModuleForExpansion { get; }

        IRequiredModule BusExpansionModule { get; }
    }
}
