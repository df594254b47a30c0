/*
 * Fixed dialog hosting the variables grid with a Close button that acts as Cancel. Both properties
 * pass straight through to the hosted control, so set them before the form is shown.
 */
using System.Windows.Forms;
using _3S.ElreVia.Core.Online;

namespace Evsatro.DiagramEditor.Online
{
    public partial class WriteOrForceVariablesDetailsForm : Form
    {
        public WriteOrForceVariablesDetailsForm()
        {
            InitializeComponent();
        }

        public bool IsForce
        {
            get => WriteOrForceVariablesControl.IsForce;
            set => WriteOrForceVariablesControl.IsForce = value;
        }

        public IOnlineVarRef[] PreparedVarRefs
        {
            get => WriteOrForceVariablesControl.PreparedVarRefs;
            set => WriteOrForceVariablesControl.PreparedVarRefs = value;
        }
    }
}
