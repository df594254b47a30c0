/*
 * Describes a module model needed in a given count with a total slot size, which Split can cut
 * into two parts at a left count.
 */
namespace Evsatro.DiagramEditor.Wizard.Hardware
{
    public interface IRequiredModule
    {
        IModuleModel Model { get; }

        int Count { get; }

        int TotalSlotsSize { get; }

        (IRequiredModule Left, IRequiredModule Right) Split(int leftCount);
    }
}
