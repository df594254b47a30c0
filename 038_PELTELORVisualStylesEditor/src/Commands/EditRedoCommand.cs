/*
 * Provides the Ctrl+Y redo command in the Edit group. It has no special-control override and
 * supplies its base only a fixed standard-command GUID.
 */
namespace PELTELOR.VisualStylesEditor.Commands
{
    using ElreVia.Core.Components;
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    [TypeGuid("{D427809C-F4B6-4046-96A6-7B44E89C1A9C}")]
    public class EditRedoCommand : AutomationPlatformStdCommandEquivalent, ICommand
    {
        #region ICommand Members

        public string Name => Properties.Resources.EditRedo_Name;

        public string Tooltip => Properties.Resources.EditRedo_Tooltip;

        public Icon OptionalIcon => IconHelper.GetIcon("EditRedo.ico");

        public ICommandShortcut OptionalShortcut => new CommandShortcut(Shortcut.CtrlY);

        public ICommandGroup Group => EditCommandGroup.Singleton;

        /// <summary>
        /// 200 lies far below the 30100–30400 range used by the clipboard commands in this group.
        /// </summary>
        public int Ordinal => 200;

        #endregion

        protected override Guid EquivalentStdCommandGuid => new Guid("{871B29A1-9E9F-47f9-A5CE-D56C40976743}");
    }
}
