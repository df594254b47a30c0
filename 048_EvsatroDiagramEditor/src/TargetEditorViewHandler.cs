/*
 * Stops the editor of the active application's target device from closing while a logout command
 * is running. The constructor waits for all system instances, then for the UI, and only then
 * subscribes to the frame's ViewClosing event, because the frame may not exist earlier.
 */
using Evsatro.DiagramEditor;
using _3S.ElreVia.Core;
using Evsatro.Devices;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Views;

namespace Evsatro.DiagramEditor
{
    [TypeGuid("{5554302a-601f-464b-b406-0af6f35f30fa}")]
    [SystemInterface("Evsatro.DiagramEditor.TargetEditorViewHandle")]
    internal class TargetEditorViewHandler
    {
        public TargetEditorViewHandler()
        {
            ComponentManager.Singleton.AllSystemInstancesCreated += (s, e) =>
            {
                AP.Deps.Engine.UIReady += () =>
                {
                    ((IFrame4)AP.Deps.Engine.Frame).ViewClosing += OnViewClosing;
                };
            };
        }

        private static bool IsExecutingLogoutCommand => AP.Deps.CommandMonitor.IsLogoutActiveApplicationExecuting;

        private void OnViewClosing(object sender, ViewCancelEventArgs e)
        {
            // With no primary project open there is nothing to protect, so the close goes ahead.
            IProject proj = AP.Deps.Engine.Projects.PrimaryProject;

            if (proj != null)
            {
                IMetaObjectStub primaryNextoStub = CoDeSysDeviceHelper.GetTargetDeviceForGivenObjectId(proj.Handle, proj.ActiveApplication);

                // Only a view that is an editor and whose object guid equals the target device
                // stub's guid is held open; every other view closes normally.
                if (e.View is IEditor editor && primaryNextoStub != null && editor.ObjectGuid == primaryNextoStub.ObjectGuid)
                {
                    if (IsExecutingLogoutCommand)
                    {
                        e.Cancel = true;
                    }
                }
            }
        }
    }
}
