/*
 * Shows a slave's object dictionary as a multi-select list and copies the chosen entries into the
 * caller's SDO or PDO entry objects. The caller first calls SetFormData with the entry being
 * edited. It then calls LoadXMLFile, which flattens the dictionary groups into rows and preselects
 * that entry. After showing the dialog, the caller reads the choice back through GetNumberSelected
 * and GetFormData. Each row's Tag holds the dictionary's SDOITEM, and GetFormData copies its
 * fields into the caller's targets rather than handing out that object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

namespace _3S.ElreVia.Ethercat
{
    /// <summary>
    /// Picks one or more entries of the slave's object dictionary (read from its ESI file): as
    /// startup SDOs, or, for a PDO, only the mappable entries as PDO entries.
    /// </summary>
    public class EthercatSDOSelect : Form
    {
        /// <summary>
        /// Each row's Tag holds the SDOITEM it shows, and Selected reads the choice back from
        /// there.
        /// </summary>
        private readonly ListView _lvObjects = new ListView();
        /// <summary>
        /// The entry to preselect, set by SetFormData. It is only used while LoadXMLFile adds rows,
        /// so SetFormData must be called first. An index of 0 means no preset.
        /// </summary>
        private uint _uiPresetIndex;
        private ushort _usPresetSubIndex;

        public EthercatSDOSelect()
        {
            Text = "Select entry from the object directory";
            Width = 600;
            Height = 420;
            StartPosition = FormStartPosition.CenterParent;

            _lvObjects.Dock = DockStyle.Fill;
            _lvObjects.View = View.Details;
            _lvObjects.FullRowSelect = true;
            _lvObjects.HideSelection = false;
            _lvObjects.Columns.Add(IndexHeader, 100);
            _lvObjects.Columns.Add("Name", 260);
            _lvObjects.Columns.Add("Type", 90);
            _lvObjects.Columns.Add("Default", 100);

            // With DialogResult set, either button closes the dialog with its result and needs no
            // handler. The selection is read afterwards, so OK with nothing selected still closes,
            // and GetFormData then leaves the targets untouched.
            var ok = new Button { Text = "OK", Dock = DockStyle.Right, DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", Dock = DockStyle.Right, DialogResult = DialogResult.Cancel };
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);
            Controls.Add(_lvObjects);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>The header of the column that identifies an entry.</summary>
        protected virtual string IndexHeader
        {
            get { return "Index:Subindex"; }
        }

        /// <summary>The text that identifies an entry in the list.</summary>
        protected virtual string FormatIndex(SDOITEM item)
        {
            // Gives for example 16#1600:16#01 for index 0x1600, subindex 1; a derived form can
            // override it together with IndexHeader.
            return string.Format(CultureInfo.InvariantCulture, "16#{0:X4}:16#{1:X2}", item.uiIndex, item.usSubIndex);
        }

        /// <summary>The entry to select when the list is loaded (the one being edited).</summary>
        public void SetFormData(SDOITEM item, bool bCompleteAccessAvailable)
        {
            _uiPresetIndex = item.uiIndex;
            _usPresetSubIndex = item.usSubIndex;
        }

        public void SetFormData(PDOITEMENTRY entry, bool bRxPdo)
        {
            _uiPresetIndex = entry.uiIndex;
            _usPresetSubIndex = entry.usSubIndex;
        }

        /// <summary>Lists the dictionary of the device; for PDOs only the mappable entries.</summary>
        public void LoadXMLFile(XMLFileHelper helper, bool bPdoMapping)
        {
            // Clearing first keeps a repeated load from appending duplicate rows; a null directory
            // leaves the list empty.
            _lvObjects.Items.Clear();
            ArrayList directory = helper.CreateObjectDirectoryFromXML();
            if (directory == null)
                return;
            // The directory is a list of groups, each a list of SDOITEMs; the groups are flattened
            // into one list in their order.
            foreach (ArrayList group in directory)
            {
                foreach (SDOITEM item in group)
                {
                    if (bPdoMapping && !item.bIsMappable)
                        continue;
                    var row = new ListViewItem(new[] { FormatIndex(item), item.sName, item.sDataType, item.sDefault });
                    row.Tag = item;
                    // Preselects the row that matches both the preset index and subindex. With a
                    // preset index of 0 nothing is preselected, so an entry at index 0 is never
                    // preselected.
                    row.Selected = item.uiIndex == _uiPresetIndex && item.usSubIndex == _usPresetSubIndex && _uiPresetIndex != 0;
                    _lvObjects.Items.Add(row);
                }
            }
        }

        public int GetNumberSelected()
        {
            return _lvObjects.SelectedItems.Count;
        }

        private List<SDOITEM> Selected()
        {
            var selected = new List<SDOITEM>();
            // SelectedItems yields rows in list order, so the first selected entry is the topmost
            // one.
            foreach (ListViewItem row in _lvObjects.SelectedItems)
                selected.Add((SDOITEM)row.Tag);
            return selected;
        }

        /// <summary>The first selected entry, as a startup SDO with its default as the value.</summary>
        public void GetFormData(SDOITEM target)
        {
            List<SDOITEM> selected = Selected();
            // With nothing selected the target is left unchanged.
            if (selected.Count > 0)
                Copy(selected[0], target);
        }

        public void GetFormData(SDOITEM[] targets)
        {
            List<SDOITEM> selected = Selected();
            // Fills at most the smaller of targets.Length and the selection count with new
            // objects. For example, 3 slots and 2 selected entries fill slots 0 and 1 and leave
            // slot 2 as it was.
            for (int i = 0; i < targets.Length && i < selected.Count; i++)
            {
                targets[i] = new SDOITEM();
                Copy(selected[i], targets[i]);
            }
        }

        public void GetFormData(PDOITEMENTRY target)
        {
            List<SDOITEM> selected = Selected();
            if (selected.Count > 0)
                Copy(selected[0], target);
        }

        public void GetFormData(PDOITEMENTRY[] targets)
        {
            List<SDOITEM> selected = Selected();
            for (int i = 0; i < targets.Length && i < selected.Count; i++)
            {
                targets[i] = new PDOITEMENTRY();
                Copy(selected[i], targets[i]);
            }
        }

        /// <summary>
        /// Copies field by field into the caller's object, so later edits of the target's fields do
        /// not change the entry shown in the list.
        /// </summary>
        private static void Copy(SDOITEM source, SDOITEM target)
        {
            target.uiIndex = source.uiIndex;
            target.usSubIndex = source.usSubIndex;
            target.uiSize = source.uiSize;
            target.sName = source.sName;
            // A null source type keeps whatever type the target already had.
            if (source.sDataType != null)
                target.sDataType = source.sDataType;
            target.sDefault = source.sDefault;
            // The new SDO's value starts out as the entry's default.
            target.sValue = source.sDefault;
            target.sFlags = source.sFlags;
            target.bIsSercos3 = source.bIsSercos3;
            target.iSercosChannel = source.iSercosChannel;
        }

        private static void Copy(SDOITEM source, PDOITEMENTRY target)
        {
            target.uiIndex = source.uiIndex;
            target.usSubIndex = source.usSubIndex;
            target.uiSize = source.uiSize;
            target.sName = source.sName;
            // Unlike the SDO copy, a null type becomes an empty string, and no default, value,
            // flags or Sercos fields are copied.
            target.sDataType = source.sDataType ?? string.Empty;
        }
    }
}
