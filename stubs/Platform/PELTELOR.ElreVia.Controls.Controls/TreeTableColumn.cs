// Stand-in for the host platform: a column of a tree-table model: its title, alignment, renderer and editor.
using System.Windows.Forms;

namespace PELTELOR.ElreVia.Controls.Controls
{
    public class TreeTableColumn
    {
        public TreeTableColumn(string stText, HorizontalAlignment alignment, ITreeTableViewRenderer renderer, ITreeTableViewEditor editor, bool bEditable)
        {
            Text = stText;
            Alignment = alignment;
            Renderer = renderer;
            Editor = editor;
            Editable = bEditable;
        }

        public string Text { get; }

        public HorizontalAlignment Alignment { get; }

        public ITreeTableViewRenderer Renderer { get; }

        public ITreeTableViewEditor Editor { get; }

        public bool Editable { get; }
    }
}
