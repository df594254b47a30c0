/*
 * Supplies an I/O configuration target through a parameterless call.
 */
namespace Evsatro.DiagramEditor.Wizard.IoConfiguration
{
    public interface IIoConfigurationTargetProvider
    {
        IIoConfigurationTarget GetIoConfigurationTarget();
    }
}
