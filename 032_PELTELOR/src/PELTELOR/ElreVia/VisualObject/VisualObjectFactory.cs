using System;
using System.Drawing;
using System.Windows.Forms;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// Adds visualisations: the add-object dialog shows the visualisation's wizard page (its name and
    /// the symbol libraries to use), and the factory makes a new, empty visualisation, handing the
    /// page's library selection to the library manager. Written from the page and the object it
    /// makes (VisualWizardPage, VisualObject); a visualisation goes where its relationships allow
    /// (the project's top, a folder or an application).
    /// </summary>
    [TypeGuid("{452E86C6-0E0D-4460-9627-2A4DA05A6375}")]
    public class VisualObjectFactory : IObjectFactory
    {
        public string Name
        {
            get { return APEnvironment.Engine.ResourceManager.GetString(typeof(Strings), "VisualObjectFactory_Name"); }
        }

        /// <summary>No icon of the visualisation is among the plug-in's files, so the dialog shows none.</summary>
        public Icon SmallIcon
        {
            get { return null; }
        }

        public Type ObjectType
        {
            get { return typeof(VisualObject); }
        }

        public Control CreateWizardPage()
        {
            return new VisualWizardPage();
        }

        public string GetObjectName(Control wizardPage)
        {
            return ((VisualWizardPage)wizardPage).ObjectNameControl.Text;
        }

        /// <summary>
        /// A new visualisation, of the current language model version (the latest of MajorLanguageModelVersion; a
        /// stored one keeps the version it was stored with); the symbol libraries selected on the page are loaded
        /// into (or unloaded from) the library manager first.
        /// </summary>
        public IObject CreateObject(Control wizardPage, int nProjectHandle)
        {
            VisualWizardPage page = (VisualWizardPage)wizardPage;
            if (page.IsAvailableSymbolLibrariesControlVisible)
            {
                Common.MergeSymbolLibrarysInLibraryManager(page.VisuSymbolLibraryInfos, true);
            }
            VisualObject visu = new VisualObject();
            visu.MajorLanguageModelVersion = (int)MajorLanguageModelVersion.Version_1;
            return visu;
        }
    }
}
