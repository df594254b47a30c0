// Stand-in for the host platform's command bar library: a menu item with a check mark.
using System.Windows.Forms;

namespace PELTELOR.ElreVia.ControlsContrib.CommandBar
{
    public class CommandBarCheckBox : ToolStripMenuItem
    {
        public CommandBarCheckBox(string stText)
            : base(stText)
        {
        }

        public bool IsChecked
        {
            get { return Checked; }
            set { Checked = value; }
        }
    }
}
