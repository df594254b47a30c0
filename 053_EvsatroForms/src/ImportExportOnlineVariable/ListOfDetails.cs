/*
 * Shows multi-line text in a fixed-size dialog, one list entry per line, with the window title
 * supplied by the caller.
 */
using System;
using System.Windows.Forms;

namespace Evsatro.Forms.ImportExportOnlineVariable
{
    public partial class ListOfDetails : Form
    {
        public ListOfDetails(string windowTitle, string list)
        {
            InitializeComponent();
            string[] allLines = list.Split('\n');
            foreach (string line in allLines)
            {
                // Only segments ending in a carriage return are shown, so "a\r\nb" lists "a " and
                // drops "b".
                if (line.Contains("\r"))
                {
                    lbDetails.Items.Add(line.Replace('\r', ' '));
                }
            }
            this.Text = windowTitle;
        }
    }
}
