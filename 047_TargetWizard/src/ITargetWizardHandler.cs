/*
 * Common contract for a wizard step run by a single Execute call.
 */
namespace TargetWizard
{
    public interface ITargetWizardHandler
    {
        void Execute();
    }
}
