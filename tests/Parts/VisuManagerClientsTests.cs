/*
 * Checks what a collection of a visualisation manager's clients reports when the manager has three
 * web visualisations below it, two of them marked as the main start page.
 */
using System;
using System.Linq;
using PELTELOR.ElreVia.VisualObject;
using Xunit;

namespace Tests.Parts
{
    /// <summary>
    /// Without IDisposable this class leaves the platform it starts open after its test.
    /// </summary>
    public class VisuManagerClientsTests
    {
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

            // Plain.htm is not marked, Main.htm is the first marked and is returned, and
            // Second.htm, marked too, sets the out flag.
            Assert.Equal("Main.htm", clients.GetWebVisuStartHtm(out bool bSeveral));
            Assert.True(bSeveral);
            Assert.True(clients.ContainsWebvisu && clients.AnyRequiresFilesDownload);
            Assert.False(clients.ContainsTargetvisu);
            // With only web clients there is no target visualisation, so no remote one either.
            Assert.Null(clients.GetRemoteTargetVisu());
        }

        private static void AddWebVisu(PELTELOR.ElreVia.Core.Objects.ObjectManager om, Guid gdManager, string stPage, bool bMainStartHtm)
        {
            var webVisu = new WebVisualizationObject();
            webVisu.ViewSettings.HtmFileName = stPage;
            webVisu.ViewSettings.MainStartHtm = bMainStartHtm;
            // Each web visualisation is named after its page, directly below the manager.
            om.AddObject(972, gdManager, Guid.NewGuid(), webVisu, stPage);
        }
    }
}
