/*
 * Cancels the closing of the editor for the active application's target device while a logout of
 * the active application is running. The constructor defers the hook in two stages. After all
 * system instances are created, it waits for the engine's UIReady event. Only then does it
 * subscribe OnViewClosing to the frame's ViewClosing event through IFrame4.
 */
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Views;
using Evsatro.Devices;

namespace Evsatro.DiagramEditor.Plugin
{
    [TypeGuid("{5554302a-601f-464b-b406-0af6f35f30fa}")]
    [SystemInterface("Evsatro.DiagramEditor.Plugin.TargetEditorViewHandle")]
    internal class TargetEditorViewHandler
    {
        public TargetEditorViewHandler()
        {
            // The frame is only reached after the UI is ready, so the subscription is nested
            // inside both events.
            ComponentManager.Singleton.AllSystemInstancesCreated += (s, e) =>
            {
                SystemInstances.Engine.UIReady += () =>
                {
                    ((IFrame4)SystemInstances.Engine.Frame).ViewClosing += OnViewClosing;
                };
            };
        }

        bool IsExecutingLogoutCommand => AP.CommandMonitor.IsLogoutActiveApplicationExecuting;

        void OnViewClosing(object sender, ViewCancelEventArgs e)
        {
            IProject project = SystemInstances.Engine.Projects.PrimaryProject;
            if (project != null)
            {
                // The target device is found again on every close, so a change of active
                // application is picked up.
                IMetaObjectStub targetDeviceMetaObj = CoDeSysDeviceHelper.GetTargetDeviceForGivenObjectId(project.Handle, project.ActiveApplication);

                IEditor editor = e.View as IEditor;
                // All four conditions must hold. A view that is not an editor, a missing target
                // device, the editor of another object, or no logout in progress all leave
                // e.Cancel untouched.
                if (editor != null && targetDeviceMetaObj != null && editor.ObjectGuid == targetDeviceMetaObj.ObjectGuid && IsExecutingLogoutCommand)
                {
                    e.Cancel = true;
                }
            }
        }
    }
}
