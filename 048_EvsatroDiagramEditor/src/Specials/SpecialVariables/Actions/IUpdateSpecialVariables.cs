/*
 * Declares an action that updates special variables, given a flag telling whether the setup is
 * redundant.
 */
namespace Evsatro.DiagramEditor.Specials.SpecialVariables.Actions
{
    public interface IUpdateSpecialVariables
    {
        void Execute(bool isRedundant);
    }
}
