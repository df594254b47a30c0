/*
 * Returns the power supply entries for a target given by its id string.
 */
namespace Evsatro.DiagramEditor.Wizard.Services.PowerSupply
{
    public interface INextoPowerSupplyEntriesProvider
    {
        INextoPowerSupplyEntries GetEntries(string targetId);
    }
}
