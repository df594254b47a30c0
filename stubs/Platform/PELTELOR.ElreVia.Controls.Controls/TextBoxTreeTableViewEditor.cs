// Stand-in for the host platform: the editor that edits a cell's text in a text box.
using System;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.Controls.Controls
{
    public class TextBoxTreeTableViewEditor : ITreeTableViewEditor
    {
        public static readonly TextBoxTreeTableViewEditor TextBox = new TextBoxTreeTableViewEditor();

        public virtual Control BeginEdit(TreeTableViewNode node, int nColumnIndex, char cImmediate, ref bool bEditComplete)
        {
            TextBox textBox = new TextBox();
            textBox.Text = cImmediate != '\0' ? cImmediate.ToString() : Convert.ToString(node.GetValue(nColumnIndex));
            bEditComplete = false;
            return textBox;
        }

        public virtual object AcceptEdit(TreeTableViewNode node, Control control) => control.Text;

        public virtual bool OneClickEdit(TreeTableViewNode node, int nColumnIndex) => false;
    }
}
