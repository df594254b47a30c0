// Stand-in for the host platform: the editor that picks a colour (ARGB as an int) in the colour dialog.
using System.Drawing;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.Controls.Controls
{
    public class ColorAndAlphaTreeTableViewEditor : ITreeTableViewEditor
    {
        public static readonly ColorAndAlphaTreeTableViewEditor ColorEditor = new ColorAndAlphaTreeTableViewEditor();

        private object _result;

        public Control BeginEdit(TreeTableViewNode node, int nColumnIndex, char cImmediate, ref bool bEditComplete)
        {
            object current = node.GetValue(nColumnIndex);
            using (ColorDialog dlg = new ColorDialog())
            {
                if (current is int)
                    dlg.Color = Color.FromArgb((int)current);
                _result = dlg.ShowDialog() == DialogResult.OK ? (object)dlg.Color.ToArgb() : current;
            }
            bEditComplete = true;
            return null;
        }

        public object AcceptEdit(TreeTableViewNode node, Control control) => _result;

        public bool OneClickEdit(TreeTableViewNode node, int nColumnIndex) => true;
    }
}
