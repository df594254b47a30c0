/*
 * Defines the visual editor's commands: ones that resize, space or reorder elements, one that adds
 * a named element, and a toggle that shows or hides a tab page of the compound editor. Each
 * standard command takes its localized name and description from the Strings resources and loads
 * its icon from an embedded .ico resource. It asks VisualCommandHelper whether it is visible and
 * enabled. On ExecuteBatch it first checks the argument count, then fetches the current editor
 * from VisualCommandHelper and calls a single editor method. If no editor is found, nothing
 * happens. All editor state comes from VisualCommandHelper at the moment of the call, so no
 * command keeps a reference between calls.
 */
using System;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.DeviceObject;
using PELTELOR.ElreVia.Core.Commands;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.Project;
using PELTELOR.ElreVia.Core.Forms;
using System.Diagnostics;
using PELTELOR.ElreVia.Core.Operations;
using PELTELOR.ElreVia.VisualElement;
using PELTELOR.ElreVia.Core.OnlineHelp;

namespace PELTELOR.ElreVia.VisualEditor
{
    #region Alignment

    /// <summary>
    /// This command passes VisualCommandType.RemoveVerticalSpacing to the editor's MakeSpacing. It
    /// is the only command in this file that goes through MakeSpacing; the other alignment commands
    /// call ChangeSize instead.
    /// </summary>
    [TypeGuid("{9CFBB0FF-E581-455C-99DB-60B82EEAE22B}")]
    [AssociatedOnlineHelpTopicAttribute(@"core_Visualization.chm::/_visu_cmd_alignment.htm")]
    [AssociatedOnlineHelpTopicAttribute(@"core_Visualization.chm::/visu_RemoveVerticalSpacing.htm")]
    public class VisualRemoveVerticalSpacing : IStandardCommand
    {
        #region ICommand Members

        /// <summary>
        /// Returns a zero-length array, which is the only argument count ExecuteBatch accepts.
        /// Arguments built here therefore always pass that method's length check.
        /// </summary>
        public string[] CreateBatchArguments()
        {
            return new string[0];
        }

        public string ToolTipText
        {
            get
            {
                // The tooltip reuses the localized Name, so changing the Name resource also
                // changes the tooltip text.
                return Name;
            }
        }

        public bool IsVisible(bool bContextMenu)
        {
            // Visibility is left entirely to VisualCommandHelper, and the context-menu flag is
            // passed through unchanged.
            return VisualCommandHelper.IsVisualEditorCommandVisible(bContextMenu);
        }

        public System.Drawing.Icon LargeIcon
        {
            get
            {
                // Both icon sizes come from the same .ico. Each read goes through the SmallIcon
                // getter, which calls GetIcon again.
                return SmallIcon;
            }
        }

        #endregion

        #region IStandardCommand Members

        public string Description
        {
            get
            {
                // The text is looked up by key through _resourceMgr on every read, using the
                // current UI culture. The key must match an entry in the Strings resources.
                return _resourceMgr.GetString("VisualRemoveVerticalSpacing_Description");
            }
        }

        public string Name
        {
            get
            {
                return _resourceMgr.GetString("VisualRemoveVerticalSpacing_Name");
            }
        }

        public bool Enabled
        {
            get
            {
                // The enabled state is keyed by the same VisualCommandType value that ExecuteBatch
                // passes to the editor. Keep the two in step when changing either one.
                return VisualCommandHelper.VisualCommandTypeEnabledHelper.Enabled(VisualCommandType.RemoveVerticalSpacing);
            }
        }

        public void ExecuteBatch(string[] arguments)
        {
            // A null array is rejected before Length is read, so callers get an
            // ArgumentNullException rather than a NullReferenceException.
            if (arguments == null)
                throw new ArgumentNullException("arguments");
            // Any non-empty array is refused. For example, one argument throws with a count of 1
            // against the expected 0, and BatchCommand identifies which command failed.
            if (arguments.Length != 0)
                throw new BatchTooManyArgumentsException(BatchCommand, arguments.Length, 0);

            // The editor is looked up anew on each call, not cached. When the helper returns null,
            // the command does nothing and raises no error.
            VisualEditor editor = VisualCommandHelper.CurrentOpenVisualEditorWithinCompoundElementList;
            if (editor != null)
            {
                editor.MakeSpacing(VisualCommandType.RemoveVerticalSpacing);
            }
        }

        public void AddedToUI()
        {
        }

        public System.Drawing.Icon SmallIcon
        {
            get
            {
                // The runtime type and the full embedded resource name are handed to the engine's
                // resource manager. The name must match the embedded .ico path exactly.
                return APEnvironment.Engine.ResourceManager.GetIcon(this.GetType(), "PELTELOR.ElreVia.VisualEditor.Resources.RemoveVerticalSpacing.ico");
            }
        }

        public void RemovedFromUI()
        {
        }

        public Guid Category
        {
            // Every command in this file reports the same VisualEditorCommandCategory Guid.
            get { return VisualEditorCommandCategory.Guid; }
        }

        #endregion

        /// <summary>
        /// These tokens are also passed into the argument-count exceptions to name the command.
        /// </summary>
        public string[] BatchCommand
        {
            get { return BATCH_COMMAND; }
        }

        /// <summary>
        /// Each command instance builds its own ResourceManager over the Strings resource type;
        /// none is shared between classes.
        /// </summary>
        System.Resources.ResourceManager _resourceMgr = new System.Resources.ResourceManager(typeof(Strings));

        /// <summary>
        /// Every command in this file uses "visual" as the first token. The second token is unique
        /// to each command.
        /// </summary>
        private static readonly string[] BATCH_COMMAND = new string[]
        {
            "visual",
            "removeverticalspacing",
        };
    }

    /// <summary>
    /// This command passes VisualCommandType.MakeSameWidth to the editor's ChangeSize. It differs
    /// from the other ChangeSize commands only in that enum value, its resource keys and its icon.
    /// </summary>
    [TypeGuid("{C48E34A3-BCAE-44E0-9241-1289B50C587B}")]
    [AssociatedOnlineHelpTopicAttribute(@"core_Visualization.chm::/_visu_cmd_alignment.htm")]
    [AssociatedOnlineHelpTopicAttribute(@"core_Visualization.chm::/visu_MakeSameWidth.htm")]
    public class VisualMakeSameWidth : IStandardCommand
    {
        #region ICommand Members

        public string[] CreateBatchArguments()
        {
            return new string[0];
        }

        public string ToolTipText
        {
            get
            {
                // Same result as the bare Name used by the sibling commands; the this qualifier
                // changes nothing.
                return this.Name;
            }
        }

        public bool IsVisible(bool bContextMenu)
        {
            return VisualCommandHelper.IsVisualEditorCommandVisible(bContextMenu);
        }

        public System.Drawing.Icon LargeIcon
        {
            get
            {
                return SmallIcon;
            }
        }

        #endregion

        #region IStandardCommand Members

        public string Description
        {
            get
            {
                return _resourceMgr.GetString("VisualMakeSameWidth_Description");
            }
        }

        public string Name
        {
            get
            {
                return _resourceMgr.GetString("VisualMakeSameWidth_Name");
            }
        }

        public bool Enabled
        {
            get
            {
                // The enabled state and the editor action both use MakeSameWidth, so a change here
                // must be matched in ExecuteBatch.
                return VisualCommandHelper.VisualCommandTypeEnabledHelper.Enabled(VisualCommandType.MakeSameWidth);
            }
        }

        public void ExecuteBatch(string[] arguments)
        {
            // A null array is refused before the length check reads it.
            if (arguments == null)
                throw new ArgumentNullException("arguments");
            // The command takes no arguments, so any count above zero throws, reporting the count
            // given against zero.
            if (arguments.Length != 0)
                throw new BatchTooManyArgumentsException(BatchCommand, arguments.Length, 0);

            // Looked up when the command runs; a null editor makes the call a silent no-op.
            VisualEditor editor = VisualCommandHelper.CurrentOpenVisualEditorWithinCompoundElementList;
            if (editor != null)
            {
                // The resizing itself happens inside the editor; this class only chooses the
                // VisualCommandType.
                editor.ChangeSize(VisualCommandType.MakeSameWidth);
            }
        }

        public void AddedToUI()
        {
        }

        public System.Drawing.Icon SmallIcon
        {
            get
            {
                // The resource name must match the embedded icon exactly for GetIcon to find it.
                return APEnvironment.Engine.ResourceManager.GetIcon(this.GetType(), "PELTELOR.ElreVia.VisualEditor.Resources.MakeSameWidth.ico");
            }
        }

        public void RemovedFromUI()
        {
        }

        public Guid Category
        {
            get { return VisualEditorCommandCategory.Guid; }
        }

        #endregion

        public string[] BatchCommand
        {
            get { return BATCH_COMMAND; }
        }

        /// <summary>
        /// A per-instance resource manager, read by Name and Description on every access.
        /// </summary>
        System.Resources.ResourceManager _resourceMgr = new System.Resources.ResourceManager(typeof(Strings));

        private static readonly string[] BATCH_COMMAND = new string[]
        {
            "visual",
            "makesamewidth",
        };
    }

    /// <summary>
    /// This command passes VisualCommandType.MakeSameHeigth to the editor's ChangeSize. The class
    /// name, the resource keys, the icon name and the batch token all use the spelling "Heigth", so
    /// a rename must change every one of them together.
    /// </summary>
    [TypeGuid("{DD45C127-14D2-47E3-90EC-D0FFB009A6F5}")]
    [AssociatedOnlineHelpTopicAttribute(@"core_Visualization.chm::/_visu_cmd_alignment.htm")]
    [AssociatedOnlineHelpTopicAttribute(@"core_Visualization.chm::/visu_MakeSameHeight.htm")]
    public class VisualMakeSameHeigth : IStandardCommand
    {
        #region ICommand Members

        public string[] CreateBatchArguments()
        {
            return new string[0];
        }

        public string ToolTipText
        {
            get
            {
                return Name;
            }
        }

        public bool IsVisible(bool bContextMenu)
        {
            return VisualCommandHelper.IsVisualEditorCommandVisible(bContextMenu);
        }

        public System.Drawing.Icon LargeIcon
        {
            get
            {
                return SmallIcon;
            }
        }

        #endregion

        #region IStandardCommand Members

        public string Description
        {
            get
            {
                // The key must keep the "Heigth" spelling used in the Strings resources.
                return _resourceMgr.GetString("VisualMakeSameHeigth_Description");
            }
        }

        public string Name
        {
            get
            {
                return _resourceMgr.GetString("VisualMakeSameHeigth_Name");
            }
        }

        public bool Enabled
        {
            get
            {
                // The same enum value is used in ExecuteBatch below.
                return VisualCommandHelper.VisualCommandTypeEnabledHelper.Enabled(VisualCommandType.MakeSameHeigth);
            }
        }

        public void ExecuteBatch(string[] arguments)
        {
            if (arguments == null)
                throw new ArgumentNullException("arguments");
            // Only an empty argument array is accepted.
            if (arguments.Length != 0)
                throw new BatchTooManyArgumentsException(BatchCommand, arguments.Length, 0);

            VisualEditor editor = VisualCommandHelper.CurrentOpenVisualEditorWithinCompoundElementList;
            if (editor != null)
            {
                // When no editor is open, this line is never reached and the command ends without
                // effect.
                editor.ChangeSize(VisualCommandType.MakeSameHeigth);
            }
        }

        public void AddedToUI()
        {
        }

        public System.Drawing.Icon SmallIcon
        {
            get
            {
                return APEnvironment.Engine.ResourceManager.GetIcon(this.GetType(), "PELTELOR.ElreVia.VisualEditor.Resources.MakeSameHeigth.ico");
            }
        }

        public void RemovedFromUI()
        {
        }

        public Guid Category
        {
            get { return VisualEditorCommandCategory.Guid; }
        }

        #endregion

        public string[] BatchCommand
        {
            get { return BATCH_COMMAND; }
        }

        System.Resources.ResourceManager _resourceMgr = new System.Resources.ResourceManager(typeof(Strings));

        /// <summary>
        /// The second token keeps the same spelling as the class, so batch scripts must use
        /// "makesameheigth".
        /// </summary>
        private static readonly string[] BATCH_COMMAND = new string[]
        {
            "visual",
            "makesameheigth",
        };
    }

    /// <summary>
    /// This command passes VisualCommandType.MakeSameSize to the editor's ChangeSize. Like the
    /// width and height commands, it relies entirely on the editor for the actual sizing.
    /// </summary>
    [TypeGuid("{04AFCB66-352F-495E-83B4-BED29EEB4ECF}")]
    [AssociatedOnlineHelpTopicAttribute(@"core_Visualization.chm::/_visu_cmd_alignment.htm")]
    [AssociatedOnlineHelpTopicAttribute(@"core_Visualization.chm::/visu_MakeSameSize.htm")]
    public class VisualMakeSameSize : IStandardCommand
    {
        #region ICommand Members

        public string[] CreateBatchArguments()
        {
            return new string[0];
        }

        public string ToolTipText
        {
            get
            {
                return Name;
            }
        }

        public bool IsVisible(bool bContextMenu)
        {
            return VisualCommandHelper.IsVisualEditorCommandVisible(bContextMenu);
        }

        public System.Drawing.Icon LargeIcon
        {
            get
            {
                return SmallIcon;
            }
        }

        #endregion

        #region IStandardCommand Members

        public string Description
        {
            get
            {
                return _resourceMgr.GetString("VisualMakeSameSize_Description");
            }
        }

        public string Name
        {
            get
            {
                return _resourceMgr.GetString("VisualMakeSameSize_Name");
            }
        }

        public bool Enabled
        {
            get
            {
                // The enabled check uses the same MakeSameSize value that is executed below.
                return VisualCommandHelper.VisualCommandTypeEnabledHelper.Enabled(VisualCommandType.MakeSameSize);
            }
        }

        public void ExecuteBatch(string[] arguments)
        {
            if (arguments == null)
                throw new ArgumentNullException("arguments");
            // Extra arguments throw rather than being ignored.
            if (arguments.Length != 0)
                throw new BatchTooManyArgumentsException(BatchCommand, arguments.Length, 0);

            VisualEditor editor = VisualCommandHelper.CurrentOpenVisualEditorWithinCompoundElementList;
            if (editor != null)
            {
                // The editor receives the enum value only, with no selection or dimensions; it
                // works those out itself.
                editor.ChangeSize(VisualCommandType.MakeSameSize);
            }
        }

        public void AddedToUI()
        {
        }

        public System.Drawing.Icon SmallIcon
        {
            get
            {
                return APEnvironment.Engine.ResourceManager.GetIcon(this.GetType(), "PELTELOR.ElreVia.VisualEditor.Resources.MakeSameSize.ico");
            }
        }

        public void RemovedFromUI()
        {
        }

        public Guid Category
        {
            get { return VisualEditorCommandCategory.Guid; }
        }

        #endregion

        public string[] BatchCommand
        {
            get { return BATCH_COMMAND; }
        }

        System.Resources.ResourceManager _resourceMgr = new System.Resources.ResourceManager(typeof(Strings));

        private static readonly string[] BATCH_COMMAND = new string[]
        {
            "visual",
            "makesamesize",
        };
    }

    /// <summary>
    /// This command passes VisualCommandType.SizeToGrid to the editor's ChangeSize, sharing the
    /// resizing entry point with the make-same commands.
    /// </summary>
    [TypeGuid("{DEC2E780-98E8-4F46-9BDC-D02B70DE060E}")]
    [AssociatedOnlineHelpTopicAttribute(@"core_Visualization.chm::/_visu_cmd_alignment.htm")]
    [AssociatedOnlineHelpTopicAttribute(@"core_Visualization.chm::/visu_SizeToGrid.htm")]
    public class VisualSizeToGrid : IStandardCommand
    {
        #region ICommand Members

        public string[] CreateBatchArguments()
        {
            return new string[0];
        }

        public string ToolTipText
        {
            get
            {
                return Name;
            }
        }

        public bool IsVisible(bool bContextMenu)
        {
            return VisualCommandHelper.IsVisualEditorCommandVisible(bContextMenu);
        }

        public System.Drawing.Icon LargeIcon
        {
            get
            {
                return SmallIcon;
            }
        }

        #endregion

        #region IStandardCommand Members

        public string Description
        {
            get
            {
                return _resourceMgr.GetString("VisualSizeToGrid_Description");
            }
        }

        public string Name
        {
            get
            {
                return _resourceMgr.GetString("VisualSizeToGrid_Name");
            }
        }

        public bool Enabled
        {
            get
            {
                // The enabled check uses SizeToGrid, matching ExecuteBatch.
                return VisualCommandHelper.VisualCommandTypeEnabledHelper.Enabled(VisualCommandType.SizeToGrid);
            }
        }

        public void ExecuteBatch(string[] arguments)
        {
            if (arguments == null)
                throw new ArgumentNullException("arguments");
            // The command takes no arguments; one or more throws BatchTooManyArgumentsException.
            if (arguments.Length != 0)
                throw new BatchTooManyArgumentsException(BatchCommand, arguments.Length, 0);

            VisualEditor editor = VisualCommandHelper.CurrentOpenVisualEditorWithinCompoundElementList;
            if (editor != null)
            {
                // Grid handling lives in the editor; this command only supplies the enum value.
                editor.ChangeSize(VisualCommandType.SizeToGrid);
            }
        }

        public void AddedToUI()
        {
        }

        public System.Drawing.Icon SmallIcon
        {
            get
            {
                return APEnvironment.Engine.ResourceManager.GetIcon(this.GetType(), "PELTELOR.ElreVia.VisualEditor.Resources.SizeToGrid.ico");
            }
        }

        public void RemovedFromUI()
        {
        }

        public Guid Category
        {
            get { return VisualEditorCommandCategory.Guid; }
        }

        #endregion

        public string[] BatchCommand
        {
            get { return BATCH_COMMAND; }
        }

        System.Resources.ResourceManager _resourceMgr = new System.Resources.ResourceManager(typeof(Strings));

        private static readonly string[] BATCH_COMMAND = new string[]
        {
            "visual",
            "sizetogrid",
        };
    }

    #endregion

    #region Order

    /// <summary>
    /// This command calls editor.Order(true). Unlike the alignment commands, its enabled state
    /// comes from the shared OrderHelper rather than a per-command VisualCommandType.
    /// </summary>
    [TypeGuid("{85B7C280-5694-4dcb-919E-04D29148D982}")]
    [AssociatedOnlineHelpTopicAttribute(@"core_Visualization.chm::/_visu_cmd_order.htm")]
    [AssociatedOnlineHelpTopicAttribute(@"core_Visualization.chm::/Bring_to_front.htm")]
    [AssociatedOnlineHelpTopicAttribute(@"core.VisualCommands.VisualCommands.chm::/Bring_to_front.htm")]
    public class VisualBringToFront : IStandardCommand
    {
        #region ICommand Members

        public string[] CreateBatchArguments()
        {
            return new string[0];
        }

        public string ToolTipText
        {
            get
            {
                return Name;
            }
        }

        public bool IsVisible(bool bContextMenu)
        {
            return VisualCommandHelper.IsVisualEditorCommandVisible(bContextMenu);
        }

        public System.Drawing.Icon LargeIcon
        {
            get
            {
                return SmallIcon;
            }
        }

        #endregion

        #region IStandardCommand Members

        public string Description
        {
            get
            {
                return _resourceMgr.GetString("VisualBringToFront_Description");
            }
        }

        public string Name
        {
            get
            {
                return _resourceMgr.GetString("VisualBringToFront_Name");
            }
        }

        public bool Enabled
        {
            get
            {
                // All four ordering commands read this same flag, so they are enabled or disabled
                // together.
                return VisualCommandHelper.OrderHelper.Enabled;
            }
        }


        public void ExecuteBatch(string[] arguments)
        {
            if (arguments == null)
                throw new ArgumentNullException("arguments");
            // The command takes no arguments, so any count above zero throws.
            if (arguments.Length != 0)
                throw new BatchTooManyArgumentsException(BatchCommand, arguments.Length, 0);

            VisualEditor editor = VisualCommandHelper.CurrentOpenVisualEditorWithinCompoundElementList;
            if (editor != null)
            {
                // The flag is true here and false in the send-to-back command. Order handles both
                // directions behind that one boolean.
                editor.Order(true);
            }
        }

        public void AddedToUI()
        {
        }

        public System.Drawing.Icon SmallIcon
        {
            get
            {
                return APEnvironment.Engine.ResourceManager.GetIcon(this.GetType(), "PELTELOR.ElreVia.VisualEditor.Resources.BringToFront.ico");
            }
        }

        public void RemovedFromUI()
        {
        }

        public Guid Category
        {
            get { return VisualEditorCommandCategory.Guid; }
        }

        #endregion

        public string[] BatchCommand
        {
            get { return BATCH_COMMAND; }
        }

        System.Resources.ResourceManager _resourceMgr = new System.Resources.ResourceManager(typeof(Strings));

        private static readonly string[] BATCH_COMMAND = new string[]
        {
            "visual",
            "bringtofront",
        };
    }

    /// <summary>
    /// This command calls editor.Order(false), the opposite direction of the bring-to-front
    /// command, and shares its OrderHelper enabled flag.
    /// </summary>
    [TypeGuid("{6332A20E-28FE-4a3b-9034-85D4916CE35F}")]
    [AssociatedOnlineHelpTopicAttribute(@"core_Visualization.chm::/_visu_cmd_order.htm")]
    [AssociatedOnlineHelpTopicAttribute(@"core_Visualization.chm::/visu_send_to_back.htm")]
    [AssociatedOnlineHelpTopicAttribute(@"core.VisualCommands.VisualCommands.chm::/visu_send_to_back.htm")]
    public class VisualSendToBack : IStandardCommand
    {
        #region ICommand Members

        public string[] CreateBatchArguments()
        {
            return new string[0];
        }

        public string ToolTipText
        {
            get
            {
                return Name;
            }
        }

        public bool IsVisible(bool bContextMenu)
        {
            return VisualCommandHelper.IsVisualEditorCommandVisible(bContextMenu);
        }

        public System.Drawing.Icon LargeIcon
        {
            get
            {
                return SmallIcon;
            }
        }

        #endregion

        #region IStandardCommand Members

        public string Description
        {
            get
            {
                return _resourceMgr.GetString("VisualSendToBack_Description");
            }
        }

        public string Name
        {
            get
            {
                return _resourceMgr.GetString("VisualSendToBack_Name");
            }
        }

        public bool Enabled
        {
            get
            {
                // Reads the same OrderHelper flag as the other ordering commands.
                return VisualCommandHelper.OrderHelper.Enabled;
            }
        }

        public void ExecuteBatch(string[] arguments)
        {
            if (arguments == null)
                throw new ArgumentNullException("arguments");
            if (arguments.Length != 0)
                throw new BatchTooManyArgumentsException(BatchCommand, arguments.Length, 0);

            VisualEditor editor = VisualCommandHelper.CurrentOpenVisualEditorWithinCompoundElementList;
            if (editor != null)
            {
                // Passing false selects the opposite direction from the bring-to-front command's
                // true.
                editor.Order(false);
            }
        }

        public void AddedToUI()
        {
        }

        public System.Drawing.Icon SmallIcon
        {
            get
            {
                return APEnvironment.Engine.ResourceManager.GetIcon(this.GetType(), "PELTELOR.ElreVia.VisualEditor.Resources.SendToBack.ico");
            }
        }

        public void RemovedFromUI()
        {
        }

        public Guid Category
        {
            get { return VisualEditorCommandCategory.Guid; }
        }

        #endregion

        public string[] BatchCommand
        {
            get { return BATCH_COMMAND; }
        }

        System.Resources.ResourceManager _resourceMgr = new System.Resources.ResourceManager(typeof(Strings));

        private static readonly string[] BATCH_COMMAND = new string[]
        {
            "visual",
            "sendtoback",
        };
    }

    /// <summary>
    /// This command calls editor.OrderByOne(true), a single-step move, and shares its enabled flag
    /// with the other ordering commands.
    /// </summary>
    [TypeGuid("{88A3E153-32C6-4cf6-BC37-EC58877A4852}")]
    [AssociatedOnlineHelpTopicAttribute(@"core_Visualization.chm::/_visu_cmd_order.htm")]
    [AssociatedOnlineHelpTopicAttribute(@"core_Visualization.chm::/Bring_one_to_front.htm")]
    [AssociatedOnlineHelpTopicAttribute(@"core.VisualCommands.VisualCommands.chm::/Bring_one_to_front.htm")]
    public class VisualBringOneToFront : IStandardCommand
    {
        #region ICommand Members

        public string[] CreateBatchArguments()
        {
            return new string[0];
        }

        public string ToolTipText
        {
            get
            {
                return Name;
            }
        }

        public bool IsVisible(bool bContextMenu)
        {
            return VisualCommandHelper.IsVisualEditorCommandVisible(bContextMenu);
        }

        public System.Drawing.Icon LargeIcon
        {
            get
            {
                return SmallIcon;
            }
        }

        #endregion

        #region IStandardCommand Members

        public string Description
        {
            get
            {
                return _resourceMgr.GetString("VisualBringOneToFront_Description");
            }
        }

        public string Name
        {
            get
            {
                return _resourceMgr.GetString("VisualBringOneToFront_Name");
            }
        }

        public bool Enabled
        {
            get
            {
                return VisualCommandHelper.OrderHelper.Enabled;
            }
        }

        public void ExecuteBatch(string[] arguments)
        {
            if (arguments == null)
                throw new ArgumentNullException("arguments");
            if (arguments.Length != 0)
                throw new BatchTooManyArgumentsException(BatchCommand, arguments.Length, 0);

            VisualEditor editor = VisualCommandHelper.CurrentOpenVisualEditorWithinCompoundElementList;
            if (editor != null)
            {
                // OrderByOne takes the same boolean convention as Order: true here, false in the
                // send-one-to-back command.
                editor.OrderByOne(true);
            }
        }

        public void AddedToUI()
        {
        }

        public System.Drawing.Icon SmallIcon
        {
            get
            {
                return APEnvironment.Engine.ResourceManager.GetIcon(this.GetType(), "PELTELOR.ElreVia.VisualEditor.Resources.BringOneToFront.ico");
            }
        }

        public void RemovedFromUI()
        {
        }

        public Guid Category
        {
            get { return VisualEditorCommandCategory.Guid; }
        }

        #endregion

        public string[] BatchCommand
        {
            get { return BATCH_COMMAND; }
        }

        System.Resources.ResourceManager _resourceMgr = new System.Resources.ResourceManager(typeof(Strings));

        private static readonly string[] BATCH_COMMAND = new string[]
        {
            "visual",
            "bringonetofront",
        };
    }

    /// <summary>
    /// This command calls editor.OrderByOne(false), the single-step counterpart of the send-to-back
    /// command.
    /// </summary>
    [TypeGuid("{83C320B9-49CA-4fbc-846A-1F685656C6AE}")]
    [AssociatedOnlineHelpTopicAttribute(@"core_Visualization.chm::/_visu_cmd_order.htm")]
    [AssociatedOnlineHelpTopicAttribute(@"core_Visualization.chm::/Send_one_to_back.htm")]
    [AssociatedOnlineHelpTopicAttribute(@"core.VisualCommands.VisualCommands.chm::/Send_one_to_back.htm")]
    public class VisualSendOneToBack : IStandardCommand
    {
        #region ICommand Members

        public string[] CreateBatchArguments()
        {
            return new string[0];
        }

        public string ToolTipText
        {
            get
            {
                return Name;
            }
        }

        public bool IsVisible(bool bContextMenu)
        {
            return VisualCommandHelper.IsVisualEditorCommandVisible(bContextMenu);
        }

        public System.Drawing.Icon LargeIcon
        {
            get
            {
                return SmallIcon;
            }
        }

        #endregion

        #region IStandardCommand Members

        public string Description
        {
            get
            {
                return _resourceMgr.GetString("VisualSendOneToBack_Description");
            }
        }

        public string Name
        {
            get
            {
                return _resourceMgr.GetString("VisualSendOneToBack_Name");
            }
        }

        public bool Enabled
        {
            get
            {
                // Reads the same shared OrderHelper flag as the other three ordering commands.
                return VisualCommandHelper.OrderHelper.Enabled;
            }
        }

        public void ExecuteBatch(string[] arguments)
        {
            if (arguments == null)
                throw new ArgumentNullException("arguments");
            if (arguments.Length != 0)
                throw new BatchTooManyArgumentsException(BatchCommand, arguments.Length, 0);

            VisualEditor editor = VisualCommandHelper.CurrentOpenVisualEditorWithinCompoundElementList;
            if (editor != null)
            {
                // Passing false steps in the opposite direction to the bring-one-to-front
                // command's true.
                editor.OrderByOne(false);
            }
        }

        public void AddedToUI()
        {
        }

        public System.Drawing.Icon SmallIcon
        {
            get
            {
                return APEnvironment.Engine.ResourceManager.GetIcon(this.GetType(), "PELTELOR.ElreVia.VisualEditor.Resources.SendOneToBack.ico");
            }
        }

        public void RemovedFromUI()
        {
        }

        public Guid Category
        {
            get { return VisualEditorCommandCategory.Guid; }
        }

        #endregion

        public string[] BatchCommand
        {
            get { return BATCH_COMMAND; }
        }

        System.Resources.ResourceManager _resourceMgr = new System.Resources.ResourceManager(typeof(Strings));

        private static readonly string[] BATCH_COMMAND = new string[]
        {
            "visual",
            "sendonetoback",
        };
    }

    #endregion

    #region AddVisualElement

    /// <summary>
    /// A list command whose subcommands are element names supplied by VisualCommandHelper. Running
    /// it with one of those names hands that name to VisualCommandHelper.AddVisualElement, so this
    /// class never talks to an editor directly.
    /// </summary>
    [TypeGuid("{DB667872-2795-444C-9846-2B4E579026C4}")]
    [AssociatedOnlineHelpTopicAttribute(@"core_Visualization.chm::/_visu_cmd_add_element.htm")]
    [AssociatedOnlineHelpTopicAttribute(@"core_Visualization.chm::/Add_Visualelement.htm")]
    [AssociatedOnlineHelpTopicAttribute(@"core.VisualCommands.VisualCommands.chm::/Add_Visualelement.htm")]
    public class AddVisualElementCommand : IListCommand
    {
        #region ICommand Members

        public void AddedToUI()
        {
        }

        public void RemovedFromUI()
        {
        }

        /// <summary>
        /// Reads the TypeGuid attribute from this class by reflection on each access. Index 0 is
        /// present because the class carries exactly one such attribute, and the value equals the
        /// Guid declared above.
        /// </summary>
        public static Guid Guid
        {
            get { return ((TypeGuidAttribute)(typeof(AddVisualElementCommand).GetCustomAttributes(typeof(TypeGuidAttribute), false)[0])).Guid; }
        }

        public string[] BatchCommand
        {
            get { return BATCH_COMMAND; }
        }

        public Guid Category
        {
            get { return VisualEditorCommandCategory.Guid; }
        }

        public string Description
        {
            get
            {
                return _resourceMgr.GetString("AddVisualElementDescription");
            }
        }

        public bool Enabled
        {
            get
            {
                // Enabled whenever either kind of visual editor is active, by the helper's two
                // flags. It does not use the per-command VisualCommandType helper that the
                // alignment commands use.
                return VisualCommandHelper.CompoundVisualEditorActive || VisualCommandHelper.VisualEditorActive;
            }
        }

        public void ExecuteBatch(string[] arguments)
        {
            if (arguments == null)
                throw new ArgumentNullException("arguments");
            // Exactly one argument is required. For example, zero arguments gives a too-few error
            // with 0 given and 1 expected, and two gives a too-many error with 2 given and 1
            // expected.
            if (arguments.Length < 1)
                throw new BatchTooFewArgumentsException(BatchCommand, arguments.Length, 1);
            if (arguments.Length > 1)
                throw new BatchTooManyArgumentsException(BatchCommand, arguments.Length, 1);

            // The name is passed through without being checked against Subcommands, so any check
            // on the name happens in the helper.
            VisualCommandHelper.AddVisualElement(arguments[0]);
        }

        public System.Drawing.Icon LargeIcon
        {
            get
            {
                // This command has no icons; both icon properties return null.
                return null;
            }
        }

        public string Name
        {
            get
            {
                return _resourceMgr.GetString("AddVisualElementName");
            }
        }

        public System.Drawing.Icon SmallIcon
        {
            get
            {
                return null;
            }
        }

        public string ToolTipText
        {
            get
            {
                return Name;
            }
        }

        public bool IsVisible(bool bContextMenu)
        {
            return VisualCommandHelper.IsVisualEditorCommandVisible(bContextMenu);
        }

        #endregion

        System.Resources.ResourceManager _resourceMgr = new System.Resources.ResourceManager(typeof(Strings));

        private static readonly string[] BATCH_COMMAND = new string[]
        {
            "visual",
            "addelement",
        };

        #region IListCommand Members

        public string[] Subcommands
        {
            get 
            {
                // The list is fetched again from the helper on every read, so it can change
                // between two reads.
                return VisualCommandHelper.GetAvailableElements();
            }
        }

        public string[] CreateBatchArguments(int nIndex)
        {
            // Reading Subcommands once into a local variable makes the bounds check and the
            // indexing use the same array. Two reads could return different lists.
            string[] subcmds = Subcommands;
            // For example, with subcommands {"A","B","C"}, an index of 1 returns {"B"}. An index
            // of 3, or a null list, falls through to an empty array, which ExecuteBatch then
            // rejects as too few arguments.
            if (subcmds != null && nIndex < subcmds.Length)
            {
                return new string[] { subcmds[nIndex] };
            }
            return new string[0];
        }

        #endregion
    }

    #endregion

    #region ShowCompoundTabPages

    /// <summary>
    /// Base for toggle commands that show or hide one tab page of the compound visual editor that
    /// is in front. A subclass supplies only its text, icon, batch tokens and RelevantTabPage;
    /// checking, enabling and toggling are handled here.
    /// </summary>
    public abstract class VisualShowCompoundTabPageCommand : IToggleCommand
    {

        /// <summary>
        /// The page this command toggles. Checked and ExecuteBatch both test this same value.
        /// </summary>
        protected abstract CompoundEditorTabPages RelevantTabPage { get; }

        #region IStandardCommand Members
        public abstract string Description { get; }

        public abstract string Name { get; }
        
        public abstract System.Drawing.Icon SmallIcon { get; }

        public abstract string[] BatchCommand { get; }

        /// <summary>
        /// No arguments are produced, and ExecuteBatch below reads none.
        /// </summary>
        public string[] CreateBatchArguments()
        {
            return new string[0];
        }


        /// <summary>
        /// Reports a plain check state rather than a radio-style one.
        /// </summary>
        public bool RadioCheck
        {
            get
            {
                return false;
            }
        }

        public bool Checked
        {
            get
            {
                // The front compound editor is fetched on every read. With none open, the command
                // shows as unchecked.
                CompoundVisualEditor editor = VisualCommandHelper.CurrentlyOpenCompoundVisualEditorInFront;
                return editor != null && editor.IsTabPageShown(RelevantTabPage);

            }
        }

        public virtual string ToolTipText
        {
            get
            {
                // Unlike the standard commands, which show Name, the tooltip here shows
                // Description. Subclasses can override it.
                return Description;
            }
        }

        public bool IsVisible(bool bContextMenu)
        {
            // Context menus never show this command. Because of the short-circuit, the helper is
            // only ever called with false.
            return (!bContextMenu && VisualCommandHelper.IsVisualEditorCommandVisible(bContextMenu));
        }

        public virtual System.Drawing.Icon LargeIcon
        {
            get
            {
                return SmallIcon;
            }
        }

        public bool Enabled
        {
            get
            {
                // Enabled only if three things hold: a front compound editor exists, its
                // VisualEditor is of type VisualEditor, and that editor is not online. Failing any
                // one gives false.
                CompoundVisualEditor editor = VisualCommandHelper.CurrentlyOpenCompoundVisualEditorInFront;
                if (editor == null)
                    return false;
                // The as cast yields null for any other implementation, and that case is treated
                // as disabled.
                VisualEditor e = editor.VisualEditor as VisualEditor;
                if (e == null) 
                    return false;
                return !e.IsOnline();
            }
        }

        public void ExecuteBatch(string[] arguments)
        {
            // The argument array is ignored; the action depends only on the front editor and
            // RelevantTabPage.
            CompoundVisualEditor editor = VisualCommandHelper.CurrentlyOpenCompoundVisualEditorInFront;
            // Debug.Assert is compiled only into debug builds, so this precondition depends on
            // callers checking Enabled before executing.
            Debug.Assert(editor != null); //this should be checked by Enabled
            // If this page is already shown, the top panel is hidden; otherwise this page is
            // shown. Repeated executions therefore alternate between the two.
            if (editor.IsTabPageShown(RelevantTabPage))
                editor.HideTopPanel();
            else
                editor.ShowTopPanelEditor(RelevantTabPage);
        }

        public virtual void AddedToUI()
        {
        }

        public virtual void RemovedFromUI()
        {
        }



        public Guid Category
        {
            get { return VisualEditorCommandCategory.Guid; }
        }

        #endregion
    }

    /// <summary>
    /// The toggle for the Interface tab page of the front compound editor. All toggling behaviour
    /// comes from the base class.
    /// </summary>
    [TypeGuid("{37463FCB-A66A-4C0E-B7D6-409CA3093DE0}")]
    [AssociatedOnlineHelpTopicAttribute(@"core_Visualization.chm::/_visu_cmd_interface_editor.htm")]
    [AssociatedOnlineHelpTopicAttribute(@"core_Visualization.chm::/interface_editor_visu.htm")]
    [AssociatedOnlineHelpTopicAttribute(@"core.VisualCommands.VisualCommands.chm::/interface_editor_visu.htm")]
    public class VisualShowInterfaceEditorCommand : VisualShowCompoundTabPageCommand
    {

        public override string Description
        {
            // Reads the strongly typed Strings property directly, instead of going through a
            // ResourceManager key as the standard commands do.
            get { return Strings.VisualShowInterface_Description; }
        }

        public override string Name
        {
            get { return Strings.VisualShowInterface_Name; }
        }

        public override System.Drawing.Icon SmallIcon
        {
            get
            {
                // The icon is loaded by its full embedded resource name relative to this type.
                return APEnvironment.Engine.ResourceManager.GetIcon(this.GetType(),
                    @"PELTELOR.ElreVia.VisualEditor.Resources.ShowInterfaceEditorSmall.ico");
            }
        }

        public override string[] BatchCommand
        {
            get { return BATCH_COMMAND; }
        }

        protected override CompoundEditorTabPages RelevantTabPage
        {
            // Both Checked and ExecuteBatch in the base class use this Interface value.
            get { return CompoundEditorTabPages.Interface; }
        }

        /// <summary>
        /// A static token pair in the same "visual" group as every other command here.
        /// </summary>
        private static readonly string[] BATCH_COMMAND = new string[]
        {
            "visual",
            "showinterface",
        };
    }

    #endregion
}
