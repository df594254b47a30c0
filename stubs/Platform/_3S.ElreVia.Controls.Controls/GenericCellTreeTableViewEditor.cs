// Stand-in for the host platform: edits a generic cell: a choice list for a fixed-choice value, a text
// box for a number; the control's Tag holds the cell value the edit started from.
using System.Windows.Forms;

namespace _3S.ElreVia.Controls.Controls
{
    public class GenericCellTreeTableViewEditor : ITreeTableViewEditor
    {
        public GenericCellTreeTableViewEditor(bool bSilent)
        {
            IsSilent = bSilent;
        }

        /// <summary>The editor that brings a number out of its limits back within them instead of refusing it.</summary>
        public static ITreeTableViewEditor Silent { get; } = new GenericCellTreeTableViewEditor(true);

        public bool IsSilent { get; }

        public Control BeginEdit(TreeTableViewNode node, int nColumnIndex, char cImmediate, ref bool bEditComplete)
        {
            object value = node.CellValues[nColumnIndex];
            bEditComplete = false;
            var choice = value as FixedChoiceCellTreeTableViewCellData;
            if (choice != null)
            {
                var comboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Tag = choice };
                foreach (object item in choice.Items)
                {
                    comboBox.Items.Add(item);
                }
                comboBox.SelectedIndex = choice.Selection;
                return comboBox;
            }
            return new TextBox { Text = cImmediate != '\0' ? cImmediate.ToString() : value?.ToString() ?? string.Empty, Tag = value };
        }

        public virtual object AcceptEdit(TreeTableViewNode node, Control control)
        {
            var choice = control.Tag as FixedChoiceCellTreeTableViewCellData;
            if (choice != null)
            {
                return new FixedChoiceCellTreeTableViewCellData(((ComboBox)control).SelectedIndex, choice.Items);
            }
            var range = control.Tag as Range32CellTreeTableViewCellData;
            if (range != null)
            {
                string text = control.Text;
                if (!range.Validate(text))
                {
                    if (!IsSilent)
                    {
                        throw new System.ArgumentOutOfRangeException(nameof(control), text, "The value is out of range.");
                    }
                    text = range.Trim(text);
                }
                return new Range32CellTreeTableViewCellData(text, range.Min, range.Max, range.Signed, range.Converter);
            }
            return control.Text;
        }

        public bool OneClickEdit(TreeTableViewNode node, int nColumnIndex)
        {
            return false;
        }
    }
}
