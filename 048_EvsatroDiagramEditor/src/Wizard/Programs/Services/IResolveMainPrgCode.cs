/*
 * Resolves the main program code as a declaration text and an implementation text, returned
 * together in a named tuple.
 */
namespace Evsatro.DiagramEditor.Wizard.Programs.Services
{
    public interface IResolveMainPrgCode
    {
        (string Declaration, string Implementation) Execute();
    }
}
