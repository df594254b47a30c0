// Stand-in for the host platform: the tree-table cell editor that edits a text in a combo box listing its input-help
// entries; an entry picked or typed by its text gives the entry's value, any other text is taken as it is.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.Controls.Controls
{
    public class InputHelpComboBoxTreeTableViewEditor
    {
        private readonly List<InputHelpComboBoxTreeTableViewEditorData> _data;

        public InputHelpComboBoxTreeTableViewEditor(IEnumerable<InputHelpComboBoxTreeTableViewEditorData> data)
        {
            _data = data == null ? new List<InputHelpComboBoxTreeTableViewEditorData>() : data.ToList();
        }

        public virtual Control BeginEdit(object value, Rectangle bounds, Color backColor, Color foreColor, Font font, int nColumnIndex, char cImmediate, ref bool bEditComplete)
        {
            ComboBox combo = new ComboBox { Bounds = bounds, BackColor = backColor, ForeColor = foreColor, Font = font };
            combo.Items.AddRange(_data.ToArray());
            combo.Text = cImmediate != '\0' ? cImmediate.ToString() : System.Convert.ToString(value);
            bEditComplete = false;
            return combo;
        }

        public virtual object AcceptEdit(TreeTableViewNode node, Control control)
        {
            InputHelpComboBoxTreeTableViewEditorData entry = _data.FirstOrDefault(d => d.Text == control.Text);
            return entry != null ? entry.Value : control.Text;
        }

        public virtual bool OneClickEdit(TreeTableViewNode node, int nColumnIndex) => false;
    }
}
