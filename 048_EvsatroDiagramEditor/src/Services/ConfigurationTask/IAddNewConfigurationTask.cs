/*
 * Declares a parameterless action that adds a configuration task and returns an ObjectRef as its
 * result.
 */
using CodeObject;

namespace Evsatro.DiagramEditor.Services.ConfigurationTask
{
    public interface IAddNewConfigurationTask
    {
        ObjectRef Execute();
    }
}
