using System;
using System.Linq;
using PELTELOR.ElreVia.VisualObject;
using Xunit;

namespace Tests.Parts
{
    public class DiagramEditorVisuTests
    {
        private const int Handle = 991;

        /// <summary>
        /// A visualisation manager and a visualisation the frame adds through 032's factories are the visualisation
        /// objects the diagram editor's visualisation checks (048) look for by the host's contracts.
        /// </summary>
        [Fact]
        public void TheVisualisationsTheFrameAddsAreTheOnesTheDiagramEditorChecksLookFor()
        {
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            ((PELTELOR.ElreVia.Core.ProjectManager)APEnvironment.Engine.Projects).Add(new PELTELOR.ElreVia.Core.Project.Project(Handle, "Plant" + Handle), true);
            Guid gdApp = Guid.NewGuid();
            new PELTELOR.ElreVia.Core.Objects.ObjectManager().AddObject(Handle, Guid.Empty, gdApp, new PELTELOR.ElreVia.ApplicationObject.ApplicationObject(), "Application");
            var frame = (PELTELOR.ElreVia.Core.Views.Frame)PELTELOR.ElreVia.Core.SystemInstances.Engine.Frame;
            var factories = ((_3S.ElreVia.Frame.Frame)CorePlatform.Get<_3S.ElreVia.Core.IEngine>().Frame).ObjectFactories;
            var managerFactory = factories.OfType<VisualManagerObjectFactory>().Single();
            var visuFactory = factories.OfType<VisualObjectFactory>().Single();
            var page = (VisualWizardPage)visuFactory.CreateWizardPage();
            page.ObjectNameControl.Text = "MainVisu";

            var manager = frame.AddObject(managerFactory, Handle, gdApp, managerFactory.CreateWizardPage(), out _);
            var visu = frame.AddObject(visuFactory, Handle, gdApp, page, out _);

            Assert.True(typeof(_3S.ElreVia.VisualObject.IVisualManagerObject).IsAssignableFrom(manager.Object.GetType()));
            Assert.True(typeof(_3S.ElreVia.VisualObject.IVisualObject).IsAssignableFrom(visu.Object.GetType()));
            Assert.False(typeof(_3S.ElreVia.VisualObject.IHMIVisualizationObject).IsAssignableFrom(visu.Object.GetType()));
        }
    }
}
