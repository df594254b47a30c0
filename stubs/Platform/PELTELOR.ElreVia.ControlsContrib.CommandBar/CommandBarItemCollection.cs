// Stand-in for the host platform's command bar library: the items of a command bar menu, in the order added.
using System;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.ControlsContrib.CommandBar
{
    public class CommandBarItemCollection
    {
        private readonly ToolStripItemCollection _items;

        internal CommandBarItemCollection(ToolStripItemCollection items)
        {
            _items = items;
        }

        public void Clear()
        {
            _items.Clear();
        }

        public CommandBarCheckBox AddCheckBox(string stText)
        {
            var checkBox = new CommandBarCheckBox(stText);
            _items.Add(checkBox);
            return checkBox;
        }

        public void AddSeparator()
        {
            _items.Add(new ToolStripSeparator());
        }

        public ToolStripItem AddButton(string stText, EventHandler click)
        {
            return _items.Add(stText, null, click);
        }
    }
}
