// Stand-in for the host platform: edits a cell in a text box; the text becomes the cell's new value.
using System.Windows.Forms;

namespace _3S.ElreVia.Controls.Controls
{
    public class TextBoxTreeTableViewEditor : ITreeTableViewEditor
    {
        public static ITreeTableViewEditor TextBox { get; } = new TextBoxTreeTableViewEditor();

        public Control BeginEdit(TreeTableViewNode node, int nColumnIndex, char cImmediate, ref bool bEditComplete)
        {
            var textBox = new TextBox { Text = cImmediate != '\0' ? cImmediate.ToString() : node.CellValues[nColumnIndex]?.ToString() ?? string.Empty };
            bEditComplete = false;
            return textBox;
        }

        public object AcceptEdit(TreeTableViewNode node, Control control)
        {
            return ((TextBox)control).Text;
        }

        public bool OneClickEdit(TreeTableViewNode node, int nColumnIndex)
        {
            return false;
        }
    }
}
