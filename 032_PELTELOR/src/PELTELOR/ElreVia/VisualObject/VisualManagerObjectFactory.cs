using System;
using System.Drawing;
using System.Windows.Forms;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// The "add object" entry of the visualisation manager (the frame lists the registered object factories): it
    /// needs no input, so it shows no wizard page; the new manager is named as the factory and goes below an
    /// application (ManagerCommon's rule, one manager each). Written for the frame's Add Object, as the HMI
    /// visualisation's factory does it.
    /// </summary>
    [TypeGuid("{A101E929-0AAC-4BF8-9742-5D4CB4062B41}")]
    public class VisualManagerObjectFactory : IObjectFactory
    {
        public string Name
        {
            get { return Strings.VisualManagerObjectName; }
        }

        public Icon SmallIcon
        {
            get { return APEnvironment.Engine.ResourceManager.GetIcon(GetType(), "PELTELOR.ElreVia.VisualObject.Resources.VisualManagerSmall.ico"); }
        }

        public Type ObjectType
        {
            get { return typeof(VisualManagerObject); }
        }

        public Control CreateWizardPage()
        {
            return null;
        }

        public string GetObjectName(Control wizardPage)
        {
            return Name;
        }

        public IObject CreateObject(Control wizardPage, int nProjectHandle)
        {
            return new VisualManagerObject();
        }
    }
}
