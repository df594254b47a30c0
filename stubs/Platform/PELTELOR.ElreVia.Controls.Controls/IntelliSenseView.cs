// Stand-in for the host platform: the input help's popup list under a text box. It lists the items, selects the first
// one that begins with the typed text, and when it closes tells which item was taken (none when cancelled).
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.Controls.Controls
{
    public delegate void IntelliSenseEventHandler(object sender, IntelliSenseEventArgs e);

    public class IntelliSenseEventArgs : EventArgs
    {
        public IntelliSenseEventArgs(IntelliSenseItem selectedItem)
        {
            SelectedItem = selectedItem;
        }

        public IntelliSenseItem SelectedItem { get; }
    }

    public class IntelliSenseView
    {
        private Control _owner;
        private Form _popup;
        private ListBox _list;

        public event IntelliSenseEventHandler Done;

        public void Initialize(Control owner, IntelliSenseItem[] items)
        {
            _owner = owner;
            _list = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
            _list.Items.AddRange(items);
            _list.DoubleClick += (sender, e) => Close(false);
            _popup = new Form { FormBorderStyle = FormBorderStyle.None, ShowInTaskbar = false, StartPosition = FormStartPosition.Manual };
            _popup.Controls.Add(_list);
        }

        /// <summary>Shows the list at the point of the owner, at most the width wide.</summary>
        public void Show(Point location, int nMaxWidth)
        {
            _popup.Location = _owner.PointToScreen(location);
            _popup.Size = new Size(Math.Min(nMaxWidth, 300), 160);
            _popup.Show(_owner.FindForm());
        }

        /// <summary>Selects the first item whose text begins with the text (case aside); none where no item does.</summary>
        public void SetSelection(string stText, bool bExact)
        {
            for (int i = 0; i < _list.Items.Count; i++)
            {
                string stItem = ((IntelliSenseItem)_list.Items[i]).MainText ?? string.Empty;
                if (bExact ? string.Equals(stItem, stText, StringComparison.OrdinalIgnoreCase) : stItem.StartsWith(stText, StringComparison.OrdinalIgnoreCase))
                {
                    _list.SelectedIndex = i;
                    return;
                }
            }
            _list.SelectedIndex = -1;
        }

        /// <summary>Closes the list; cancelled, it tells of no item, else of the selected one.</summary>
        public void Close(bool bCancel)
        {
            IntelliSenseItem selected = bCancel ? null : _list.SelectedItem as IntelliSenseItem;
            _popup.Close();
            Done?.Invoke(this, new IntelliSenseEventArgs(selected));
        }
    }
}
