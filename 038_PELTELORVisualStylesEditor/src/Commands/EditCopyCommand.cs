/*
 * Provides the Ctrl+C copy command in the Edit group. It gives its inherited base a fixed
 * standard-command GUID and the WM_COPY message, and it is enabled on a special control only when
 * text is selected there.
 */
namespace PELTELOR.VisualStylesEditor.Commands
{
    using ElreVia.Core.Components;
    using ElreVia.PInvoke;
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    [TypeGuid("{8DA96447-14A5-470d-8655-587FCDDC582E}")]
    public class EditCopyCommand : StdCommandWithStdControlSpecialHandling, ICommand
    {
        #region ICommand Members

        public string Name => Properties.Resources.EditCopy_Name;

        public string Tooltip => Properties.Resources.EditCopy_Tooltip;

        public Icon OptionalIcon => IconHelper.GetIcon("EditCopy.ico");

        public ICommandShortcut OptionalShortcut => new CommandShortcut(Shortcut.CtrlC);

        public ICommandGroup Group => EditCommandGroup.Singleton;

        public int Ordinal => 30200;

		#endregion

		protected override Guid EquivalentStdCommandGuid => new Guid("{E76B8E0B-9247-41e7-93D5-80FE36AF9449}");

		protected override Msgs SpecialControlMsg => Msgs.WM_COPY;

		protected override bool EnabledOnSpecialControl(Control special)
        {
            // The as-cast yields null both for a null control and for any control not derived from
            // TextBoxBase, so both cases disable the command, and so does a text box whose
            // SelectionLength is 0.
            var tb = special as TextBoxBase;
            return tb != null && tb.SelectionLength > 0;
        }
    }
}
