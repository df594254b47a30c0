using System.Collections.Generic;
using System.Windows.Forms;
using Evsatro.Resources;

namespace Evsatro.Forms.ModulePages.Modbus
{
    /// <summary>
    /// Lets the user pick the kind of mapping to add (coil, input status, holding or input register,
    /// a Modbus device ...) from the module id and name pairs the page hands in.
    /// </summary>
    public class AddMappingForm : DialogBaseForm
    {
        private readonly ListBox mappingList = new ListBox();

        public AddMappingForm()
        {
            Text = Strings.AddMappingForm_FormTitle;
            lblTitle.Text = Strings.AddMappingForm_TitleText;
            ClientSize = new System.Drawing.Size(400, 300);
            mappingList.SetBounds(8, 68, 384, 172);
            mappingList.DisplayMember = "Value";
            mappingList.DoubleClick += (sender, e) => { if (mappingList.SelectedItem != null) { DialogResult = DialogResult.OK; } };
            mappingList.SelectedIndexChanged += (sender, e) => btnOk.Enabled = mappingList.SelectedItem != null;
            Controls.Add(mappingList);
            mappingList.BringToFront();
        }

        /// <summary>The module id of the chosen mapping.</summary>
        public string SelectedValue => mappingList.SelectedItem == null ? null : ((KeyValuePair<string, string>)mappingList.SelectedItem).Key;

        /// <summary>Lists the mappings (module id, name); the first is chosen.</summary>
        public void SetupMappingList(Dictionary<string, string> mappings)
        {
            mappingList.Items.Clear();
            foreach (KeyValuePair<string, string> mapping in mappings)
            {
                mappingList.Items.Add(mapping);
            }
            mappingList.SelectedIndex = mappingList.Items.Count > 0 ? 0 : -1;
            btnOk.Enabled = mappingList.SelectedItem != null;
        }
    }
}
