/*
 * Runs the configuration task priority update as one of the IBeforeCompileNextoSystemAction steps.
 * It adds no checks or state of its own and hands the whole job to the injected
 * IUpdateConfigurationTaskPriority.
 */
using _3S.ElreVia.Core.Components;
using NextoSystem.LanguageModel.Actions;
using Evsatro.DiagramEditor.Services.ConfigurationTask;

namespace Evsatro.DiagramEditor.Verifications.ConfigurationTask
{
    internal class VerifyMinimalPriority : IBeforeCompileNextoSystemAction
    {
        private readonly IUpdateConfigurationTaskPriority updateConfigurationTaskPriority;

        public VerifyMinimalPriority(IUpdateConfigurationTaskPriority updateConfigurationTaskPriority)
        {
            CommunityToolkit.Diagnostics.Guard.IsNotNull<IUpdateConfigurationTaskPriority>(updateConfigurationTaskPriority, "updateConfigurationTaskPriority");

            this.updateConfigurationTaskPriority = updateConfigurationTaskPriority;
        }

        public void Execute()
        {
            updateConfigurationTaskPriority.Execute();
        }
    }
}
