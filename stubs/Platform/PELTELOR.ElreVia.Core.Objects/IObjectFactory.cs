// Stand-in for the host platform: a factory the frame's "add object" dialog offers; it shows a wizard page and
// makes the new object from its input.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.Core.Objects
{
    public interface IObjectFactory
    {
        string Name { get; }
        Icon SmallIcon { get; }
        Type ObjectType { get; }
        Control CreateWizardPage();
        string GetObjectName(Control wizardPage);
        IObject CreateObject(Control wizardPage, int nProjectHandle);
    }
}
