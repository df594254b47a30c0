/*
 * Shows the adapters the caller adds with AddAdapter and returns the one the user confirms.
 * Double-click and OK both go through Accept. Accept takes the selected row's adapter from its Tag
 * and closes with OK, but only when a row is selected. GetSelectedAdapter returns null after
 * Cancel or when nothing was confirmed.
 */
using System;
using System.Windows.Forms;

namespace _3S.ElreVia.Ethercat
{
    /// <summary>
    /// Lists the network adapters of the controller (name, description, MAC address) and lets the
    /// user pick the one the EtherCAT master uses.
    /// </summary>
    public class NetworkAdaptersForm : Form
    {
        private readonly ListView _lvAdapters = new ListView();
        private NetworkAdapter _selected;

        public NetworkAdaptersForm()
        {
            Text = "Network adapters";
            Width = 520;
            Height = 300;
            StartPosition = FormStartPosition.CenterParent;

            _lvAdapters.Dock = DockStyle.Fill;
            _lvAdapters.View = View.Details;
            _lvAdapters.FullRowSelect = true;
            // Single selection, so the first selected row in Accept is the only one.
            _lvAdapters.MultiSelect = false;
            _lvAdapters.Columns.Add("Name", 150);
            _lvAdapters.Columns.Add("Description", 200);
            _lvAdapters.Columns.Add("MAC address", 130);
            _lvAdapters.DoubleClick += (s, e) => Accept();

            // DialogResult None keeps the button from closing the dialog by itself; Accept
            // decides, so OK with no row selected does nothing.
            var ok = new Button { Text = "OK", Dock = DockStyle.Right, DialogResult = DialogResult.None };
            ok.Click += (s, e) => Accept();
            var cancel = new Button { Text = "Cancel", Dock = DockStyle.Right, DialogResult = DialogResult.Cancel };
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);

            Controls.Add(_lvAdapters);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public void AddAdapter(NetworkAdapter adapter)
        {
            var item = new ListViewItem(new[] { adapter.stName, adapter.stDescription, adapter.stMacAddress });
            // The row's Tag keeps the adapter object so Accept can return it as it was added.
            item.Tag = adapter;
            _lvAdapters.Items.Add(item);
        }

        /// <summary>The adapter chosen with OK, or null.</summary>
        public NetworkAdapter GetSelectedAdapter()
        {
            return _selected;
        }

        private void Accept()
        {
            if (_lvAdapters.SelectedItems.Count > 0)
            {
                _selected = (NetworkAdapter)_lvAdapters.SelectedItems[0].Tag;
                DialogResult = DialogResult.OK;
            }
        }
    }
}
