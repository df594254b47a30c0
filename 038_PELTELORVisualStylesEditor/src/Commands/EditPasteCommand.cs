/*
 * Provides the Ctrl+V paste command in the Edit group, at Ordinal 30300, with WM_PASTE and a fixed
 * GUID passed to its base.
 */
namespace PELTELOR.VisualStylesEditor.Commands
{
    using ElreVia.Core.Components;
    using ElreVia.PInvoke;
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    [TypeGuid("{EBE639F9-0E46-4eb8-B160-5454808B9D95}")]
    public class EditPasteCommand : StdCommandWithStdControlSpecialHandling, ICommand
    {
        #region ICommand Members

        public string Name => Properties.Resources.EditPaste_Name;

        public string Tooltip => Properties.Resources.EditPaste_Tooltip;

        public Icon OptionalIcon => IconHelper.GetIcon("EditPaste.ico");

        public ICommandShortcut OptionalShortcut => new CommandShortcut(Shortcut.CtrlV);

        public ICommandGroup Group => EditCommandGroup.Singleton;

        public int Ordinal => 30300;

		#endregion

		protected override Guid EquivalentStdCommandGuid => new Guid("{73A7678B-2707-44f6-963B-8A4B3C05A331}");

		protected override Msgs SpecialControlMsg => Msgs.WM_PASTE;

		protected override bool EnabledOnSpecialControl(Control special)
        {
            // Unlike cut, copy and delete, paste needs no selection: any TextBoxBase enables it,
            // while the is-test gives false for null and for every other control type.
            return special is TextBoxBase;
        }
    }
}
