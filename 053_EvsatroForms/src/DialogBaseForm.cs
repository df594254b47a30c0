/*
 * Base dialog form that takes its window icon from the product's OEM customization after designer
 * layout.
 */
using System.Windows.Forms;

namespace Evsatro.Forms
{
    public partial class DialogBaseForm : Form
    {
        public DialogBaseForm()
        {
            InitializeComponent();
            this.Icon = Evsatro.Utilities.ProductOEMCustomization.FormIcon;
        }
    }
}
