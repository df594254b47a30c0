/*
 * Turns on automatic boot application creation for the project's application. It is shared by
 * target update and target wizard. It opens the online application object through the editor
 * finder and reads its boot settings. It then enables creation on download, creation on online
 * change and verification after creation. If the object has no boot settings, it leaves everything
 * unchanged.
 */
using CdsObjectsHelper.Editors;
using CdsObjectsHelper.Objects;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Online;
// using _3S.ElreVia.Engine; no file declares this namespace and nothing here is taken from it.
using NextoSystem.ProjectUpdate.Actions;
using NextoSystem.Wizard.Actions;

namespace Evsatro.DiagramEditor.ProjectUpdate.Actions
{
    internal class UpdateBootApplicationSettings : INextoSystemTargetUpdateAction, INextoSystemTargetWizardAction
    {
        private readonly IEditorFinder editorFinder;

        public UpdateBootApplicationSettings(IEditorFinder editorFinder)
        {
            CommunityToolkit.Diagnostics.Guard.IsNotNull(editorFinder, nameof(editorFinder));

            this.editorFinder = editorFinder;
        }

        public void Execute()
        {
            var applicationRef = this.editorFinder.Finder.ApplicationRef;
            var onlineApplicatoinObject = editorFinder.Editors.GetEditorObject<IOnlineApplicationObject5>(applicationRef).GetObject(true);

            // A null settings object casts to null, which leads to the early return; a non-null
            // object must implement IBootApplicationSettings2.
            var bootApplicationSettings = (IBootApplicationSettings2)onlineApplicatoinObject.BootApplicationSettings;
            if (bootApplicationSettings == null)
            {
                return;
            }

            bootApplicationSettings.CreateBootApplicationOnDownload = true;
            bootApplicationSettings.CreateBootApplicationOnOnlineChange = true;
            bootApplicationSettings.VerifyBootApplicationAfterCreation = true;
        }
    }
}
