/*
 * Provides the Ctrl+X cut command in the Edit group, with Ordinal 30100, the lowest of the four
 * clipboard commands. It passes a fixed GUID and WM_CUT to its base and needs a text selection on
 * the special control to be enabled.
 */
namespace PELTELOR.VisualStylesEditor.Commands
{
    using ElreVia.Core.Components;
    using ElreVia.PInvoke;
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    [TypeGuid("{AAB48119-708A-4df6-A791-CD7B2BE70967}")]
    public class EditCutCommand : StdCommandWithStdControlSpecialHandling, ICommand
    {
        #region ICommand Members

        public string Name => Properties.Resources.EditCut_Name;

        public string Tooltip => Properties.Resources.EditCut_Tooltip;

        public Icon OptionalIcon => IconHelper.GetIcon("EditCut.ico");

        public ICommandShortcut OptionalShortcut => new CommandShortcut(Shortcut.CtrlX);

        public ICommandGroup Group => EditCommandGroup.Singleton;

        public int Ordinal => 30100;

		#endregion

		protected override Guid EquivalentStdCommandGuid => new Guid("{586FB001-60CA-4dd1-A2F9-F9319EE13C95}");

		protected override Msgs SpecialControlMsg => Msgs.WM_CUT;

		protected override bool EnabledOnSpecialControl(Control special)
        {
            // A non-text control or a null control fails the cast and disables cut, and so does a
            // TextBoxBase with an empty selection, because there is nothing to remove.
            var tb = special as TextBoxBase;
            return tb != null && tb.SelectionLength > 0;
        }
    }
}
