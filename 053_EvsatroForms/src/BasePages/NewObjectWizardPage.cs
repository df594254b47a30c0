/*
 * User control with a labelled name text box, exposed through ObjectNameControl so a host can read
 * or focus it.
 */
namespace Evsatro.Forms.BasePages 
{
    using System.Windows.Forms;

    public partial class NewObjectWizardPage : UserControl 
    {
        public NewObjectWizardPage()
        {
            this.InitializeComponent();
        }

        public Control ObjectNameControl
        {
            get { return this.objectNameText; }
        }
    }
}
