/*
 * A distribution rule reports the maximum module count for a required module and returns a boolean
 * from Update.
 */
namespace Evsatro.DiagramEditor.Wizard.Hardware.Rules
{
    public interface IDistributeRule
    {
        int GetMaximumModuleCount(IRequiredModule requiredModule);

        bool Update(IRequiredModule requiredModule);
    }
}
