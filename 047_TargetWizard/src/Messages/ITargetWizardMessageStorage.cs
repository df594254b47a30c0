using _3S.ElreVia.Core.Messages;

namespace TargetWizard.Messages
{
    /// <summary>
    /// Where the wizard reports what goes wrong while a project is built.
    /// </summary>
    public interface ITargetWizardMessageStorage
    {
        void AddMessage(Severity severity, string text);
    }
}
