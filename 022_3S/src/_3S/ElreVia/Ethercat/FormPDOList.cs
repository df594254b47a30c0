/*
 * Edits one PDO taken from a caller's list, identified by its position in that list. SetPDOForm
 * must be called before the dialog is shown; it loads the item's name, index, direction and flags
 * into the controls. OK first checks that the index text is hexadecimal, and only then writes the
 * fields back into the list's own item and closes. Cancel writes nothing. Afterwards getPDOForm
 * returns that same list item.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;

namespace _3S.ElreVia.Ethercat
{
    /// <summary>
    /// Edits one PDO of the process data list: its name, object index, direction and flags.
    /// The PDO is changed in place in the list when the dialog closes with OK.
    /// </summary>
    public class FormPDOList : Form
    {
        private readonly TextBox _tbName = new TextBox();
        private readonly TextBox _tbIndex = new TextBox();
        private readonly ComboBox _cbType = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly CheckBox _ckFixed = new CheckBox { Text = "Fixed" };
        private readonly CheckBox _ckMandatory = new CheckBox { Text = "Mandatory" };
        private readonly CheckBox _ckVirtual = new CheckBox { Text = "Virtual" };
        /// <summary>
        /// The caller's list and position, kept by SetPDOForm so that OnOk and getPDOForm reach the
        /// same item. Both are unset until SetPDOForm runs.
        /// </summary>
        private ArrayList _pdoItems;
        private int _index;

        public FormPDOList()
        {
            Text = "PDO";
            Width = 360;
            Height = 260;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            // The items are the boxed PDOTYPE values themselves, so OnOk can cast the selection
            // straight back.
            _cbType.Items.AddRange(new object[] { PDOTYPE.RX, PDOTYPE.TX });

            var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2 };
            layout.Controls.Add(new Label { Text = "Name" });
            layout.Controls.Add(_tbName);
            layout.Controls.Add(new Label { Text = "Index (hex)" });
            layout.Controls.Add(_tbIndex);
            layout.Controls.Add(new Label { Text = "Direction" });
            layout.Controls.Add(_cbType);
            layout.Controls.Add(_ckFixed);
            layout.Controls.Add(_ckMandatory);
            layout.Controls.Add(_ckVirtual);

            // No DialogResult is set here: OnOk sets it only after a valid index, so a bad index
            // keeps the dialog open.
            var ok = new Button { Text = "OK", Dock = DockStyle.Right };
            ok.Click += OnOk;
            var cancel = new Button { Text = "Cancel", Dock = DockStyle.Right, DialogResult = DialogResult.Cancel };
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);
            Controls.Add(layout);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>Shows the PDO at <paramref name="index"/> of the list.</summary>
        public void SetPDOForm(int index, ArrayList pdoItems, bool bIsSercos)
        {
            _index = index;
            _pdoItems = pdoItems;
            PDOITEM item = (PDOITEM)pdoItems[index];
            _tbName.Text = item.sName;
            // Four upper-case hex digits with no prefix, for example 0x1A00 becomes 1A00; OnOk
            // parses the same form back.
            _tbIndex.Text = item.uiIndex.ToString("X4", CultureInfo.InvariantCulture);
            _cbType.SelectedItem = item.Type;
            _ckFixed.Checked = item.bFixed;
            _ckMandatory.Checked = item.bMandatory;
            _ckVirtual.Checked = item.bVirtual;
        }

        /// <summary>The PDO as edited (the list's own item).</summary>
        public PDOITEM getPDOForm()
        {
            return (PDOITEM)_pdoItems[_index];
        }

        private void OnOk(object sender, EventArgs e)
        {
            uint uiIndex;
            // HexNumber accepts hex digits only. Text like 1a00 parses to 0x1A00, while a 0x
            // prefix or empty text fails and puts the focus back on the field without closing.
            if (!uint.TryParse(_tbIndex.Text, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uiIndex))
            {
                _tbIndex.Focus();
                return;
            }
            PDOITEM item = (PDOITEM)_pdoItems[_index];
            item.sName = _tbName.Text;
            item.uiIndex = uiIndex;
            // With no direction selected, the item keeps its current type.
            if (_cbType.SelectedItem != null)
                item.Type = (PDOTYPE)_cbType.SelectedItem;
            item.bFixed = _ckFixed.Checked;
            item.bMandatory = _ckMandatory.Checked;
            item.bVirtual = _ckVirtual.Checked;
            DialogResult = DialogResult.OK;
        }
    }
}
