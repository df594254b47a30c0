// Stand-in for the host platform's command bar library: a context menu of buttons, check boxes and separators,
// shown over a control (a plain WinForms context menu underneath).
using System.Drawing;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.ControlsContrib.CommandBar
{
    public class CommandBarContextMenu
    {
        private readonly ContextMenuStrip _menu = new ContextMenuStrip();

        public CommandBarContextMenu()
        {
            Items = new CommandBarItemCollection(_menu.Items);
        }

        public CommandBarItemCollection Items { get; }

        /// <summary>Shows the menu at the position, in the control's client coordinates.</summary>
        public void Show(Control control, Point position)
        {
            _menu.Show(control, position);
        }
    }
}
