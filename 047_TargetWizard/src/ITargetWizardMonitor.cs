using System;

namespace TargetWizard
{
    /// <summary>
    /// What other plug-ins learn of a wizard run: the wizard XML while the project is being built,
    /// and the end of the build.
    /// </summary>
    public interface ITargetWizardMonitor
    {
        event EventHandler WizardProjectCompleted;

        ITargetWizardXmlProvider WizardXmlProvider { get; }

        void SendWizardProjectCompleted(int projectHandle);
    }
}
