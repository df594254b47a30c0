/*
 * Modal dialog with one drop-down list of options for the PLC and one for the project, plus a
 * subnet IP box that starts hidden. Callers read and set each choice as a selected index and the
 * subnet as a byte array. Escape closes the form.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Forms;
using Evsatro.Forms.Properties;
using Evsatro.Utilities;

namespace Evsatro.Forms.Cluster
{
    public partial class ClusterForm : Form
    {
        public ClusterForm()
        {
            this.InitializeComponent();
            this.ipTBSubNet.Visible = false;

            this.Icon = ProductOEMCustomization.FormIcon;
        }

        /// <summary>
        /// TextIP reads and writes the form caption, not any IP control.
        /// </summary>
        public string TextIP
        {
            get { return this.Text; }
            set { this.Text = value; }
        }
    
        public int CbOptionProject
        {
            get
            {
                return this.cbOtionProject.SelectedIndex;
            }

            set
            {
                // -1 clears the selection; any other index outside the list makes ComboBox throw
                // ArgumentOutOfRangeException.
                this.cbOtionProject.SelectedIndex = value;
            }
        }

        public int CbOptionPLC
        {
            get
            {
                return this.cbOptionPLC.SelectedIndex;
            }

            set
            {
                this.cbOptionPLC.SelectedIndex = value;
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Rule not apply.")]
        public byte[] IPTbSubNet
        {
            get
            {
                return this.ipTBSubNet.IpByteArray;
            }

            set
            {
                this.ipTBSubNet.IpByteArray = value;
            }
        }

        public void SetIpTbSubNet(string octet1, string octet2, string octet3)
        {
            this.ipTBSubNet.Text = string.Format(CultureInfo.InvariantCulture, "{0}.{1}.{2}.0", octet1, octet2, octet3);
        }

        private void IpTBSubNet_Validated(object sender, EventArgs e)
        {
            // After validation the text is rewritten through ReplaceLastOctec with "0", which
            // matches the ".0" ending written by SetIpTbSubNet.
            this.ipTBSubNet.Text = this.ipTBSubNet.ReplaceLastOctec("0");
        }

        private void ClusterForm_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is on, so Escape arrives here even while a child control has focus.
            if (e.KeyCode == Keys.Escape)
            {
                this.Close();
            }
        }
    }
}
