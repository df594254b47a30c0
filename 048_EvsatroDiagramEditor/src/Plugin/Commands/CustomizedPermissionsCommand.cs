/*
 * Replaces the host's permissions command with one that shows a permissions dialog created by
 * reflection from a plugin assembly, then prunes entries from its action tree. When the dialog
 * loads, a handler is attached by reflection to the AfterExpand event of the dialog's private
 * action tree. Each expansion then removes the child nodes whose labels match fixed keywords or
 * the UserPermissions.PermissionsRemove list, or repeat an earlier sibling's label.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;

using _3S.ElreVia.Controls;
using _3S.ElreVia.Controls.Controls;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;

using CodeBase.Customization.Oem;
using Evsatro.Utilities;

namespace Evsatro.DiagramEditor.Plugin.Commands
{
    [TypeGuid("{AE6C57C1-DAB2-413b-A0B3-C8CBE0D0DFA2}")]
    public class CustomizedPermissionsCommand : BaseOveriddenCommand
    {
        #region Fields

        private static readonly Guid OriginalPermissionsCommandGuid = new Guid("{7A979090-1138-4b26-AABC-9A10983D6B4D}");

        #endregion

        #region Override Properties

        public override Guid OriginalCommandGuid => OriginalPermissionsCommandGuid;

        #endregion

        #region Override ICommand

        public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            // Batch use takes no arguments and needs a frame; each violation raises a batch
            // exception instead of opening the dialog.
            if (arguments == null)
            {
                throw new ArgumentNullException(nameof(arguments));
            }

            if (arguments.Length != 0)
            {
                throw new BatchTooManyArgumentsException(originalCommand.BatchCommand, arguments.Length, 0);
            }

            if (SystemInstances.Engine.Frame == null)
            {
                throw new BatchInteractiveException(originalCommand.BatchCommand);
            }

            Assembly userManagementUIAssembly = CodeBase.CommonCode.GetUserManagementUIAssembly("UserManagementUI.plugin.dll");
            // If the assembly is not found, the command does nothing.
            if (userManagementUIAssembly != null)
            {
                System.Windows.Forms.Form form = Activator.CreateInstance(userManagementUIAssembly.GetType("_3S.CoDeSys.UserManagementUI.PermissionsDialog")) as System.Windows.Forms.Form;

                // Load is hooked before ShowDialog, so the tree handler is in place before the
                // user can expand any node.
                form.Load += PermissionsDialog_Load;
                form.ShowDialog(SystemInstances.FrameForm);
            }
        }

        #endregion

        #region Private Method

        /// <summary>
        /// Removal is deferred to a second loop so that parentNode.Nodes is not changed while it is
        /// being enumerated.
        /// </summary>
        private static void RemoveInvalidPermissions(TreeTableViewNode parentNode)
        {
            var nodesToRemove = new System.Collections.Generic.List<TreeTableViewNode>();
            var listPermissionsName = new System.Collections.Generic.List<string>();
            foreach (TreeTableViewNode node in parentNode.Nodes)
            {
                // Nodes whose first cell is not icon-label data are kept and are not recorded for
                // duplicate checks.
                if (!(node.CellValues[0] is IconLabelTreeTableViewCellData icon))
                {
                    continue;
                }

                // Keyword tests use the invariant upper-case label, so "EtherCAT Master" matches
                // "ETHERCAT". The removal list is matched against the trimmed label, and
                // duplicates against the raw label.
                string permission = icon.Label.ToString().ToUpper(CultureInfo.InvariantCulture);
                if (permission.Contains("ETHERCAT")
                    || permission.Contains("REMOTE TARGET VISUALIZATION")
                    || permission.Contains("ALARM CLASS TEMPLATE")
                    || permission.Contains("TARGETVISUALIZATION")
                    || UserPermissions.PermissionsRemove.Contains(icon.Label.ToString().Trim())
                    || listPermissionsName.Contains(icon.Label.ToString()))
                {
                    nodesToRemove.Add(node);
                }
                else
                {
                    // Only kept labels are recorded, so the first of several identical labels
                    // stays; for example, A, B, A becomes A, B.
                    listPermissionsName.Add(icon.Label.ToString());
                }
            }

            foreach (TreeTableViewNode node in nodesToRemove)
            {
                parentNode.Nodes.Remove(node);
            }
        }
        #endregion

        #region Events Processing
        /// <summary>
        /// Relies on a private instance field named "_actionsTreeTableView" whose type exposes
        /// AfterExpand, and on this class's private handler below, which is bound to this command
        /// instance.
        /// </summary>
        private void PermissionsDialog_Load(object sender, EventArgs e)
        {
            //去掉禁用权限
            object obj = sender.GetType().GetField("_actionsTreeTableView", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(sender);
            MethodInfo method = GetType().GetMethod("ActionsTreeTableView_AfterExpand", BindingFlags.Instance | BindingFlags.NonPublic);
            EventInfo ev = obj.GetType().GetEvent("AfterExpand");
            Delegate eh = Delegate.CreateDelegate(ev.EventHandlerType, this, method);
            ev.AddEventHandler(obj, eh);
        }

        /// <summary>
        /// Only the direct children of the expanded node are filtered, and this happens again on
        /// every expansion.
        /// </summary>
        private void ActionsTreeTableView_AfterExpand(object sender, TreeTableViewEventArgs e)
        {
            //去掉禁用权限
            RemoveInvalidPermissions(e.Node);
        }
        #endregion
    }
}
