using System;
using System.Drawing;
using PELTELOR.ElreVia.LibManObject;
using PELTELOR.ElreVia.VisualObject;
using Xunit;

namespace Tests.Parts
{
    public class VisualManagerTests
    {
        /// <summary>
        /// The caching visualisation search (by its type GUID) names a visualisation of a library the application's
        /// library manager references with the namespace of that reference, and finds it by that name; the
        /// application's own visualisation keeps its plain name.
        /// </summary>
        [Fact]
        public void ALibraryVisualisationIsNamedAndFoundUnderItsReferencesNamespace()
        {
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            var projects = (PELTELOR.ElreVia.Core.ProjectManager)APEnvironment.Engine.Projects;
            projects.Add(new PELTELOR.ElreVia.Core.Project.Project(962, "Line"), true);
            projects.Add(new PELTELOR.ElreVia.Core.Project.Project(963, "Symbols, 1.0.0.0 (Vendor).library", true), false);
            var om = new PELTELOR.ElreVia.Core.Objects.ObjectManager();
            Guid gdApp = Guid.NewGuid();
            om.AddObject(962, Guid.Empty, gdApp, new PELTELOR.ElreVia.ApplicationObject.ApplicationObject(), "Application");
            var libMan = new LibManObject();
            libMan.Add(new ManagedLibManItem(1, "Sym", new ManagedLibrary("Symbols", new Version(1, 0, 0, 0), "Vendor")));
            om.AddObject(962, gdApp, Guid.NewGuid(), libMan, "Library Manager");
            var own = om.AddObject(962, gdApp, Guid.NewGuid(), new Visu(), "LineVisu");
            var lib = om.AddObject(963, Guid.Empty, Guid.NewGuid(), new Visu(), "ValveSymbol");
            var search = _3S.ElreVia.Core.Components.ComponentManager.Singleton.CreateInstance<IVisualObjectSearchAlgorithms2>(new Guid("{BDF35711-9D78-4929-A9B3-FBEA729D6915}"));

            Assert.Equal("Sym.ValveSymbol", search.GetVisualizationPathWithContext(963, lib.ObjectGuid, 962, gdApp));
            Assert.Equal("LineVisu", search.GetVisualizationPathWithContext(962, own.ObjectGuid, 962, gdApp));
            Assert.True(search.FindVisualization("Sym.ValveSymbol", 962, gdApp, out int nProject, out Guid gdVisu));
            Assert.Equal(963, nProject);
            Assert.Equal(lib.ObjectGuid, gdVisu);
        }

        // A visualisation as the object manager holds it (the visualisation object is not in the build yet).
        private class Visu : IVisualObject
        {
            public PELTELOR.ElreVia.Core.Objects.IMetaObject MetaObject => null;
            public PELTELOR.ElreVia.VisualElem.IVisualElemList VisualElemList { get; set; }
            public Size Size => Size.Empty;
            public PELTELOR.ElreVia.TextDocument.ITextDocument Interface => null;
            public string UniqueIdentifier => null;
        }
    }
}
