/*
 * Builds a small project graph in an object manager and asks the visualisation search component,
 * created by its type GUID, for the qualified names of visualisations. It also resolves one of
 * those names back to a project handle and an object GUID. The namespace prefixes come from
 * library manager entries: the application's own reference comes first, then the reference each
 * nested library holds. The platform's engine is fetched first, because the project manager is
 * read from APEnvironment.Engine straight after. Each test uses its own project handles.
 */
using System;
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
            // The application project is added with true and the library project with false. The
            // library project's name spells the same title, version and vendor as the
            // ManagedLibrary that the library manager references below.
            projects.Add(new PELTELOR.ElreVia.Core.Project.Project(962, "Line"), true);
            projects.Add(new PELTELOR.ElreVia.Core.Project.Project(963, "Symbols, 1.0.0.0 (Vendor).library", true), false);
            var om = new PELTELOR.ElreVia.Core.Objects.ObjectManager();
            Guid gdApp = Guid.NewGuid();
            // A Guid.Empty parent makes the application a root object of project 962. Its GUID is
            // the context that every search below runs in.
            om.AddObject(962, Guid.Empty, gdApp, new PELTELOR.ElreVia.ApplicationObject.ApplicationObject(), "Application");
            var libMan = new LibManObject();
            // "Sym" is the reference's namespace, and it becomes the prefix of every visualisation
            // found in the Symbols library.
            libMan.Add(new ManagedLibManItem(1, "Sym", new ManagedLibrary("Symbols", new Version(1, 0, 0, 0), "Vendor")));
            om.AddObject(962, gdApp, Guid.NewGuid(), libMan, "Library Manager");
            var own = om.AddObject(962, gdApp, Guid.NewGuid(), new VisualObject(), "LineVisu");
            // The library visualisation sits at the root of project 963, not under the
            // application. It is reachable only through the reference.
            var lib = om.AddObject(963, Guid.Empty, Guid.NewGuid(), new VisualObject(), "ValveSymbol");
            var search = _3S.ElreVia.Core.Components.ComponentManager.Singleton.CreateInstance<IVisualObjectSearchAlgorithms2>(new Guid("{BDF35711-9D78-4929-A9B3-FBEA729D6915}"));

            // The visualisation lives in 963, which the application reaches through the "Sym"
            // reference, so its name is "Sym" + "." + "ValveSymbol". The application's own
            // visualisation gets no prefix.
            Assert.Equal("Sym.ValveSymbol", search.GetVisualizationPathWithContext(963, lib.ObjectGuid, 962, gdApp));
            Assert.Equal("LineVisu", search.GetVisualizationPathWithContext(962, own.ObjectGuid, 962, gdApp));
            // The reverse lookup splits the prefix off again and returns the library's handle 963
            // together with the visualisation's GUID.
            Assert.True(search.FindVisualization("Sym.ValveSymbol", 962, gdApp, out int nProject, out Guid gdVisu));
            Assert.Equal(963, nProject);
            Assert.Equal(lib.ObjectGuid, gdVisu);
        }

        /// <summary>
        /// A visualisation of a library that the application reaches through another library is named with the
        /// namespaces of both references, the outer one first.
        /// </summary>
        [Fact]
        public void ALibraryReachedThroughAnotherGetsBothNamespaces()
        {
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            var projects = (PELTELOR.ElreVia.Core.ProjectManager)APEnvironment.Engine.Projects;
            projects.Add(new PELTELOR.ElreVia.Core.Project.Project(964, "Press"), true);
            projects.Add(new PELTELOR.ElreVia.Core.Project.Project(965, "Controls, 2.1.0.0 (Vendor).library", true), false);
            projects.Add(new PELTELOR.ElreVia.Core.Project.Project(966, "Gauges, 1.3.0.0 (Vendor).library", true), false);
            var om = new PELTELOR.ElreVia.Core.Objects.ObjectManager();
            Guid gdApp = Guid.NewGuid();
            om.AddObject(964, Guid.Empty, gdApp, new PELTELOR.ElreVia.ApplicationObject.ApplicationObject(), "Application");
            var appLibMan = new LibManObject();
            appLibMan.Add(new ManagedLibManItem(11, "Ctl", new ManagedLibrary("Controls", new Version(2, 1, 0, 0), "Vendor")));
            om.AddObject(964, gdApp, Guid.NewGuid(), appLibMan, "Library Manager");
            // This library manager belongs to the Controls project (965), not the application. It
            // references Gauges under the namespace "Gauges".
            var controlsLibMan = new LibManObject();
            controlsLibMan.Add(new ManagedLibManItem(12, "Gauges", new ManagedLibrary("Gauges", new Version(1, 3, 0, 0), "Vendor")));
            om.AddObject(965, Guid.Empty, Guid.NewGuid(), controlsLibMan, "Library Manager");
            var gauge = om.AddObject(966, Guid.Empty, Guid.NewGuid(), new VisualObject(), "RoundGauge");
            var search = _3S.ElreVia.Core.Components.ComponentManager.Singleton.CreateInstance<IVisualObjectSearchAlgorithms2>(new Guid("{BDF35711-9D78-4929-A9B3-FBEA729D6915}"));

            // The trace runs application → "Ctl" (Controls) → "Gauges" (Gauges) → "RoundGauge",
            // which gives "Ctl.Gauges.RoundGauge".
            Assert.Equal("Ctl.Gauges.RoundGauge", search.GetVisualizationPathWithContext(966, gauge.ObjectGuid, 964, gdApp));
        }
    }
}
