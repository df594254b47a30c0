/*
 * Provides the Delete-key command in the Edit group, with Ordinal 30400 after cut, copy and paste.
 * It hands WM_CLEAR and a fixed GUID to its base, and the override enables it only over selected
 * text.
 */
namespace PELTELOR.VisualStylesEditor.Commands
{
    using ElreVia.Core.Components;
    using ElreVia.PInvoke;
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    [TypeGuid("{03718EC9-3531-4992-96A3-B03339417CAF}")]
    public class EditDeleteCommand : StdCommandWithStdControlSpecialHandling, ICommand
    {
        #region ICommand Members

        public string Name => Properties.Resources.EditDelete_Name;

        public string Tooltip => Properties.Resources.EditDelete_Tooltip;

        public Icon OptionalIcon => IconHelper.GetIcon("EditDelete.ico");

        public ICommandShortcut OptionalShortcut => new CommandShortcut(Shortcut.Del);

        public ICommandGroup Group => EditCommandGroup.Singleton;

        public int Ordinal => 30400;

		#endregion

		protected override Guid EquivalentStdCommandGuid => new Guid("{C5AAECF0-F55A-4864-871E-4584D1CCC9AF}");

		protected override Msgs SpecialControlMsg => Msgs.WM_CLEAR;

		protected override bool EnabledOnSpecialControl(Control special)
        {
            // As with cut and copy, only a TextBoxBase with SelectionLength above 0 enables
            // delete; null and other control types fall out through the failed as-cast.
            var tb = special as TextBoxBase;
            return tb != null && tb.SelectionLength > 0;
        }
    }
}
