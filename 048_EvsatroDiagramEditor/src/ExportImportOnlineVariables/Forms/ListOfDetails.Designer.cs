using System;
using System.Windows.Forms;
using System.Linq;

namespace Evsatro.DiagramEditor.ExportImportOnlineVariables.Forms
{
    public partial class ListOfDetails : System.Windows.Forms.Form
    {
        public ListOfDetails(string windowTitle, string list) : base()
        {
            //
            // The InitializeComponent() call is required for Windows Forms designer support.
            //
            InitializeComponent();

            foreach(string objectAndAdrress  in list.Split('\n'))
            {
                if (objectAndAdrress.Contains('\r'))
                {
                    lbDetails.Items.Add(objectAndAdrress.Replace('\r', ' '));
                }
                else
                {
                    lbDetails.Items.Add(objectAndAdrress);
                }
            }

            Text = windowTitle;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
