/*
 * Offers an online-menu command that opens the export dialog for online variables as a modal
 * window over the main frame.
 */
namespace Evsatro.DiagramEditor.Plugin.Commands.Create {
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using _3S.ElreVia;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Commands;
    using CodeBase.Guids;
    using Resources;
    using Evsatro.Forms;
    using Evsatro.DiagramEditor.ExportImportOnlineVariables.Forms;
    using Evsatro.Utilities;

    [_3S.ElreVia.Core.Components.TypeGuidAttribute("{1511eb2b-22ab-4f34-9c83-92c2199335d6}")]
    public class OnlineVariableExport : IStandardCommand {

        #region IStandardCommand Members

        public string[] BatchCommand {
            get { return null; }
        }

        public Guid Category {
            get { return CodesysGuids.OnlineMenuCategory; }
        }

        public string Description {
            get { return ((ICommand)this).Name; }
        }

        public bool Enabled {
            get {
                // Enabled needs a primary project; when an active application is set it must also
                // be logged in, while Guid.Empty skips that check. Example: an active application
                // that is not logged in gives false.
                var project = SystemInstances.Engine.Projects.PrimaryProject;
                if (project == null) return false;
                if ((project.ActiveApplication != Guid.Empty) && (!SystemInstances.OnlineMgr.GetApplication( project.ActiveApplication ).IsLoggedIn)) return false;
                return true;
            }
        }

        public Icon LargeIcon {
            get { return null; }
        }

        public string Name {
            get { return Strings.OnlineVariableLoad_CommandName; }
        }

        public Icon SmallIcon {
            get { return null; }
        }

        public string ToolTipText {
            get { return ((ICommand)this).Name; }
        }

        public void AddedToUI() {
        }

        public void RemovedFromUI() {
        }

        public bool IsVisible(bool bContextMenu) {
            // Shown in the main menu only, never in a context menu.
            return !bContextMenu;
        }

        public string[] CreateBatchArguments() {
            return new string[] { };
        }

        public void ExecuteBatch(string[] arguments) {
            // The using block disposes the dialog whatever it returns; on Cancel, Close is called
            // first, and any other result just leaves the block.
            using (var dialog = new ExportOnlineVariableForm()) {
                if (dialog.ShowDialog(SystemInstances.FrameForm) == DialogResult.Cancel) {
                    dialog.Close();
                }
            }
        }
        #endregion
    }
}
