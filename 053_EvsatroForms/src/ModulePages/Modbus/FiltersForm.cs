using System.Windows.Forms;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Resources;

namespace Evsatro.Forms.ModulePages.Modbus
{
    /// <summary>
    /// The IP filters of a Modbus server mapping: the address and mask a writing client and a reading
    /// client must match. The values come and go in the parameters' own form ([192, 168, 0, 1]).
    /// </summary>
    public class FiltersForm : DialogBaseForm
    {
        private readonly GroupBox filtersGroup = new GroupBox();
        private readonly Label[] labels = { new Label(), new Label(), new Label(), new Label() };
        private readonly iptb.IPTextBox[] boxes = { new iptb.IPTextBox(), new iptb.IPTextBox(), new iptb.IPTextBox(), new iptb.IPTextBox() };

        public FiltersForm()
        {
            Text = Strings.FiltersForm_FormTitle;
            lblTitle.Text = Strings.FiltersForm_FormTitle;
            ClientSize = new System.Drawing.Size(520, 260);
            filtersGroup.Text = Strings.FiltersForm_GroupTitle;
            filtersGroup.SetBounds(8, 68, 504, 140);
            for (int i = 0; i < boxes.Length; i++)
            {
                labels[i].SetBounds(12, 24 + (i * 28), 220, 20);
                boxes[i].SetBounds(240, 22 + (i * 28), 160, 22);
                filtersGroup.Controls.Add(labels[i]);
                filtersGroup.Controls.Add(boxes[i]);
            }
            Controls.Add(filtersGroup);
            filtersGroup.BringToFront();
        }

        public string WriteIPvalue => boxes[0].Text.FromIPAddress();

        public string WriteMaskValue => boxes[1].Text.FromIPAddress();

        public string ReadIPvalue => boxes[2].Text.FromIPAddress();

        public string ReadMaskValue => boxes[3].Text.FromIPAddress();

        /// <summary>Shows each filter's name and value (write address, write mask, read address, read mask).</summary>
        public void SetupFields(string writeName, string writeValue, string writeMaskName, string writeMaskValue,
                                string readName, string readValue, string readMaskName, string readMaskValue)
        {
            string[] names = { writeName, writeMaskName, readName, readMaskName };
            string[] values = { writeValue, writeMaskValue, readValue, readMaskValue };
            for (int i = 0; i < boxes.Length; i++)
            {
                labels[i].Text = names[i];
                boxes[i].Text = (values[i] ?? string.Empty).ToIPAddress();
            }
        }

        /// <summary>Data that cannot be written keeps its write filter as it is.</summary>
        public void DisableWriteFilter()
        {
            boxes[0].Enabled = boxes[1].Enabled = false;
        }

        public void SetReadOnlyForm()
        {
            btnOk.Enabled = false;
            foreach (var box in boxes)
            {
                box.Enabled = false;
            }
        }
    }
}
