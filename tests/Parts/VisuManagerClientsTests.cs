using System;
using System.Linq;
using PELTELOR.ElreVia.VisualObject;
using Xunit;

namespace Tests.Parts
{
    public class VisuManagerClientsTests
    {
        /// <summary>
        /// The frame's "add object" lists the visualisation manager's factory (registered by its type GUID); the
        /// manager it makes goes below the application it is added to.
        /// </summary>
        [Fact]
        public void TheFrameOffersTheVisualisationManager()
        {
            var engine = CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            var projects = (PELTELOR.ElreVia.Core.ProjectManager)APEnvironment.Engine.Projects;
            projects.Add(new PELTELOR.ElreVia.Core.Project.Project(971, "Line"), true);
            var om = new PELTELOR.ElreVia.Core.Objects.ObjectManager();
            Guid gdApp = Guid.NewGuid();
            om.AddObject(971, Guid.Empty, gdApp, new PELTELOR.ElreVia.ApplicationObject.ApplicationObject(), "Application");

            var factory = ((_3S.ElreVia.Frame.Frame)engine.Frame).ObjectFactories.OfType<VisualManagerObjectFactory>().Single();
            var frame = (PELTELOR.ElreVia.Core.Views.Frame)PELTELOR.ElreVia.Core.SystemInstances.Engine.Frame;
            var mo = frame.AddObject(factory, 971, gdApp, factory.CreateWizardPage(), out string stMessage);

            Assert.Null(stMessage);
            Assert.IsType<VisualManagerObject>(mo.Object);
            Assert.Equal(gdApp, mo.ParentObjectGuid);
            Assert.Equal(factory.Name, mo.Name);
        }

        /// <summary>
        /// The manager's clients: its web visualisations need files downloaded; the page of the first one marked as
        /// the main start page is the application's, and a second one so marked is told.
        /// </summary>
        [Fact]
        public void TheFirstMainStartPageOfTheWebClientsIsTakenAndASecondIsTold()
        {
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            var om = new PELTELOR.ElreVia.Core.Objects.ObjectManager();
            Guid gdApp = Guid.NewGuid();
            om.AddObject(972, Guid.Empty, gdApp, new PELTELOR.ElreVia.ApplicationObject.ApplicationObject(), "Application");
            var manager = om.AddObject(972, gdApp, Guid.NewGuid(), new VisualManagerObject(), "Visualization Manager");
            AddWebVisu(om, manager.ObjectGuid, "Plain.htm", false);
            AddWebVisu(om, manager.ObjectGuid, "Main.htm", true);
            AddWebVisu(om, manager.ObjectGuid, "Second.htm", true);

            var clients = new ClientsCollection(972, manager.ObjectGuid);

            Assert.Equal("Main.htm", clients.GetWebVisuStartHtm(out bool bSeveral));
            Assert.True(bSeveral);
            Assert.True(clients.ContainsWebvisu && clients.AnyRequiresFilesDownload);
            Assert.False(clients.ContainsTargetvisu);
            Assert.Null(clients.GetRemoteTargetVisu());
        }

        private static void AddWebVisu(PELTELOR.ElreVia.Core.Objects.ObjectManager om, Guid gdManager, string stPage, bool bMainStartHtm)
        {
            var webVisu = new WebVisualizationObject();
            webVisu.ViewSettings.HtmFileName = stPage;
            webVisu.ViewSettings.MainStartHtm = bMainStartHtm;
            om.AddObject(972, gdManager, Guid.NewGuid(), webVisu, stPage);
        }
    }
}
