using System;
using System.Drawing;
using System.Windows.Forms;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// The "add object" entry of the web visualisation, the client below a visualisation manager that needs the
    /// manager's visualisations downloaded (the manager's code generation, clients and download read it): it needs no
    /// input, so it shows no wizard page, and the new client is named as the factory. Written for the frame's Add
    /// Object, as the manager's factory; its TypeGuid was chosen, no file gives it.
    /// </summary>
    [TypeGuid("{6C0B2F8E-5D1A-4E37-9B64-2A8F0C3D7E15}")]
    public class WebVisualizationObjectFactory : IObjectFactory
    {
        public string Name
        {
            get { return Strings.WebVisualizationObjectName; }
        }

        /// <summary>No icon of the web visualisation is among the plug-in's files, so the dialog shows none.</summary>
        public Icon SmallIcon
        {
            get { return null; }
        }

        public Type ObjectType
        {
            get { return typeof(WebVisualizationObject); }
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
            return new WebVisualizationObject();
        }
    }
}
