// Stand-in for the host platform: the editor that picks a font (and colour) in the font dialog.
using System.Drawing;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.Controls.Controls
{
    public class ColoredFontTreeTableViewEditor : ITreeTableViewEditor
    {
        private readonly bool _bShowColor;
        private ColorFont _result;

        public ColoredFontTreeTableViewEditor(bool bShowColor)
        {
            _bShowColor = bShowColor;
        }

        public Control BeginEdit(TreeTableViewNode node, int nColumnIndex, char cImmediate, ref bool bEditComplete)
        {
            ColorFont current = node.GetValue(nColumnIndex) as ColorFont;
            using (FontDialog dlg = new FontDialog { ShowColor = _bShowColor })
            {
                if (current?.Font != null)
                    dlg.Font = current.Font;
                _result = dlg.ShowDialog() == DialogResult.OK ? new ColorFont(_bShowColor ? dlg.Color : current?.Color ?? Color.Black, dlg.Font) : current;
            }
            bEditComplete = true;
            return null;
        }

        public object AcceptEdit(TreeTableViewNode node, Control control) => _result;

        public bool OneClickEdit(TreeTableViewNode node, int nColumnIndex) => true;
    }
}
