/*
 * Looks up an object service by POU name in the Try pattern, returning whether one was found and
 * passing it out through the out parameter.
 */
using Protocols.PreventModification;

namespace Evsatro.DiagramEditor.Wizard.Services.Objects
{
    public interface IPouServiceProvider
    {
        bool TryGetService(string pouName, out IObjectService service);
    }
}
