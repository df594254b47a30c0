/*
 * Confirmation step that handles imported safety objects before a target update. If an
 * objects-imported manager is present and reports imported objects, it asks a Yes/No question. It
 * deletes those objects and continues only on Yes. Otherwise it continues without asking.
 */
using _3S.ElreVia.Core;
using NextoSystem.ProjectUpdate;
using SafetySupport;

namespace Evsatro.DiagramEditor.ProjectUpdate.Confirmations
{
    internal sealed class ConfirmSafetyDeletion : INextoSystemTargetUpdateConfirmation
    {
        private readonly IMessageService messageService;
        private readonly IObjectsImportedManager objectsImportedManager;

        /// <summary>
        /// The imported-objects manager is optional; without it Execute always returns true.
        /// </summary>
        public ConfirmSafetyDeletion(IEngine3 engine, IObjectsImportedManager objectsImportedManager = null)
        {
            CommunityToolkit.Diagnostics.Guard.IsNotNull(engine, nameof(engine));
            this.messageService = engine.MessageService;
            this.objectsImportedManager = objectsImportedManager;
        }

        public bool Execute()
        {
            // Both a missing manager and a false flag skip the question and continue the update.
            if (this.objectsImportedManager?.AreObjectsImported != true)
                return true;

            if (this.messageService.Prompt(Evsatro.Resources.Strings.ProjectUpdate_SafetyQuestion, PromptChoice.YesNo, PromptResult.Yes) != PromptResult.Yes)
                return false;

            // Deletion happens only after Yes, and the update then continues.
            this.objectsImportedManager.DeleteSafetyObjectsImported();
            return true;
        }
    }
}
