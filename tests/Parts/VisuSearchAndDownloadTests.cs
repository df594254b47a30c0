using System;
using PELTELOR.ElreVia.VisualObject;
using Xunit;

namespace Tests.Parts
{
    public class VisuSearchAndDownloadTests
    {
        /// <summary>
        /// The caching visualisation search the editor and the runtime model are handed (by its type
        /// GUID) finds a visualisation below the application by the name a frame gives it, and names
        /// it back the same way; a name no visualisation has is not found.
        /// </summary>
        [Fact]
        public void TheVisualisationSearchFindsAVisualisationByItsName()
        {
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            var projects = (PELTELOR.ElreVia.Core.ProjectManager)APEnvironment.Engine.Projects;
            projects.Add(new PELTELOR.ElreVia.Core.Project.Project(961, "Plant"), true);
            var om = new PELTELOR.ElreVia.Core.Objects.ObjectManager();
            Guid gdApp = Guid.NewGuid();
            om.AddObject(961, Guid.Empty, gdApp, new PELTELOR.ElreVia.ApplicationObject.ApplicationObject(), "Application");
            var mo = om.AddObject(961, gdApp, Guid.NewGuid(), new VisualObject(), "MainVisu");
            var search = _3S.ElreVia.Core.Components.ComponentManager.Singleton.CreateInstance<IVisualObjectSearchAlgorithms2>(new Guid("{BDF35711-9D78-4929-A9B3-FBEA729D6915}"));

            Assert.True(search.FindVisualization("mainvisu", 961, gdApp, out int nProject, out Guid gdVisu));
            Assert.Equal(mo.ObjectGuid, gdVisu);
            Assert.Equal("MainVisu", search.GetVisualizationPathWithContext(nProject, gdVisu, 961, gdApp));
            Assert.False(search.FindVisualization("AlarmVisu", 961, gdApp, out nProject, out gdVisu));
        }
    }
}
