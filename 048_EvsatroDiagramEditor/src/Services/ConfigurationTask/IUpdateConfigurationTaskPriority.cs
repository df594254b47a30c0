/*
 * Declares a parameterless action that updates configuration task priority and returns nothing, so
 * callers get no result from it.
 */
namespace Evsatro.DiagramEditor.Services.ConfigurationTask
{
    public interface IUpdateConfigurationTaskPriority
    {
        void Execute();
    }
}
