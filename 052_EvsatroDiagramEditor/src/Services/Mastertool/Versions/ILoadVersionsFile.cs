/*
 * Returns a string through a parameterless Execute call.
 */
namespace Evsatro.DiagramEditor.Services.Mastertool.Versions
{
    public interface ILoadVersionsFile
    {
        string Execute();
    }
}
