/*
 * Asks the user to confirm the project update before anything else runs. Break tells the caller to
 * stop and Continue lets the update proceed. An optional project archive can be saved between the
 * confirmation dialog and a second dialog, and a failed save also ends in Break.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Forms;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using ProjectUpdate.Resources;
using Evsatro.Utilities;
using Evsatro.Devices.ProjectUpdate;

namespace ProjectUpdate
{
    [TypeGuid("{8C831D0B-0D43-46BA-9BD5-0FB46000ED3D}")]
    internal sealed class ShowConfirmationMessage : IUpdateProjectAction
    {
        public bool Match(IDeviceIdentification targetIdentification)
        {
            return true;
        }

        public UpdateControl Execute(IUpdateContext updateContext)
        {
            // No-UI runs skip both dialogs and the archive and always continue.
            if (updateContext.IsNoUI)
            {
                return UpdateControl.Continue;
            }

            return RunConfirmationFlow() ? UpdateControl.Continue : UpdateControl.Break;
        }

        private bool RunConfirmationFlow()
        {
            using (var form = new ProjectUpdateDialog())
            {
                // Any result other than Yes, including closing the dialog, cancels the update.
                if (form.ShowDialog(AP.Deps.FrameForm) != DialogResult.Yes)
                {
                    return false;
                }

                // The archive is only attempted when the dialog's archive option is set. An
                // archive failure or a No answer after it cancels the update.
                if (form.IsSaveProjectArchive && !TrySaveProjectArchive())
                {
                    return false;
                }
            }

            return true;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "General exceptions is appropriate here.")]
        private bool TrySaveProjectArchive()
        {
            var command = AP.Deps.Engine.CommandManager.GetCommand(CodesysGuids.OriginalSaveSendArchiveCommandGuid);
            var messageService = AP.Deps.Engine.Frame.MessageService;

            try
            {
                // Messages from the archive batch command go to a console message service. The
                // previous service is put back after the batch, or in the catch if anything
                // throws.
                AP.Deps.Engine.SetMessageService(new ConsoleMessageService());
                command.ExecuteBatch();
                AP.Deps.Engine.SetMessageService(messageService);

                using (var form = new ProjectUpdateMessage())
                {
                    // Only an explicit No cancels, and any other dialog result lets the update
                    // continue.
                    if (form.ShowDialog(AP.Deps.FrameForm) == DialogResult.No)
                    {
                        return false;
                    }
                }

                return true;
            }
            catch (Exception)
            {
                AP.Deps.Engine.SetMessageService(messageService);
                // An exception from the batch or from the second dialog is reported as a backup
                // error and cancels the update.
                AP.Deps.Engine.MessageService.Error(string.Format(CultureInfo.InvariantCulture, Strings.BackupProjectError));
                return false;
            }
        }
    }
}
