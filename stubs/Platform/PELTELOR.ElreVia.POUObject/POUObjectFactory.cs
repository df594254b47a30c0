// Stand-in for the host platform: the factory of the structured-text POUs, as the frame's "add object" dialog finds
// it by its TypeGuid. The wizard page is the POU's name; the new POU is a program of that name with an empty
// variable list and body, which its editor changes.
using System;
using System.Drawing;
using System.Windows.Forms;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.POUObject
{
    [TypeGuid("{87451333-194E-486E-B68E-052A3810A420}")]
    public class POUObjectFactory : IObjectFactory
    {
        public string Name => "POU (ST)";
        public Icon SmallIcon => null;
        public Type ObjectType => typeof(POUObject);
        public Control CreateWizardPage() => new TextBox { Text = "POU", Dock = DockStyle.Top };
        public string GetObjectName(Control wizardPage) => wizardPage.Text;
        public IObject CreateObject(Control wizardPage, int nProjectHandle) => new POUObject("PROGRAM " + wizardPage.Text + "\nVAR\nEND_VAR", string.Empty);
    }
}
