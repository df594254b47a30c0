
/*
 * Redirects the host's page-setup command into the workspace editor. After confirming that the
 * default printer is valid, it opens the project's workspace object view. A ModalViewOpening
 * handler, attached only for that one call, preselects the page-setup page. An invalid default
 * printer only shows an error.
 */
using System;

using _3S.ElreVia.Controls;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Views;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.PlcLogicObject;
using _3S.ElreVia.WorkspaceEditor;
using Evsatro.Utilities;
using Evsatro.Resources;
using CodeBase.Guids;

namespace Evsatro.DiagramEditor.Commands
{
    [TypeGuid("{939971ef-a0f4-41f2-b27f-575b54631e6a}")]
    public class CustomizedPageSetupCommand : BaseOveriddenCommand
    {
        private static readonly Guid OriginalPageSetupCommandGuid = new Guid("{85e0c017-3844-4550-9668-09cc4baf5611}");

        #region IStandardCommand 成员

        public override Guid OriginalCommandGuid => OriginalPageSetupCommandGuid;

        #endregion

        #region ICommand 成员

        public override bool GetEnabled(ICommand originalCommand)
        {
            return originalCommand.Enabled;
        }

        public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            if (!ProjectSettingsCommon.HasInvalidDefaultPrinter())
            {
                // The handler is attached just before OpenEditorView and removed in finally, so it
                // sees only views opened during this call, even if opening throws.
                IFrame3 frame = (IFrame3)SystemInstances.Engine.Frame;
                IProject project = SystemInstances.Engine.Projects.PrimaryProject;
                try
                {
                    // The primary project must exist here, because its handle is read directly.
                    IMetaObjectStub stub = SystemInstances.ObjectMgr.GetMetaObjectStub(project.Handle, ObjectGuids.WorkspaceObjectGuid);
                    frame.ModalViewOpening += OnModalViewOpening;
                    frame.OpenEditorView(stub, Guid.Empty, null);
                }
                finally
                {
                    frame.ModalViewOpening -= OnModalViewOpening;
                }
            }
            else
            {
                VeltebexMessageBox.ShowError(Strings.CustomizedProjectSettingsCommand_DefaultPrinter);
            }
        }

        /// <summary>
        /// Views whose editor is not an IWorkspaceEditor are left untouched.
        /// </summary>
        private void OnModalViewOpening(object sender, ModalViewCancelEventArgs e)
        {
            if (e.View.Editor is IWorkspaceEditor editor)
            {
                editor.InitializeSelection(Guids.ObjectGuids.PageSetupEditorGuid);
            }
        }
        #endregion
    }
}
