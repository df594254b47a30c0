using System;
using System.Linq;
using PELTELOR.ElreVia.VisualObject;
using Xunit;

namespace Tests.Parts
{
    public class VisuDownloadTests : IDisposable
    {
        public void Dispose() => CorePlatform.CloseAll();

        /// <summary>
        /// The visualisation collector the manager's instantiation and the download use finds the visualisation
        /// below the application as directly referenced, and so as one to instantiate; the search of the references
        /// from a start visualisation returns that start too.
        /// </summary>
        [Fact]
        public void TheCollectorTakesAVisualisationBelowTheApplicationAsDirectlyReferenced()
        {
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            var om = new PELTELOR.ElreVia.Core.Objects.ObjectManager();
            Guid gdApp = Guid.NewGuid();
            om.AddObject(971, Guid.Empty, gdApp, new PELTELOR.ElreVia.ApplicationObject.ApplicationObject(), "Application");
            var mo = om.AddObject(971, gdApp, Guid.NewGuid(), new VisualObject(), "MainVisu");

            var collector = new VisualizationCollector(971, gdApp, true);

            VisualizationReference visu = Assert.Single(collector.AllVisualizations);
            Assert.Equal(mo.ObjectGuid, visu.ObjectGuid);
            Assert.True(visu.DirectlyReferenced);
            Assert.Contains(collector.VisualizationsToInstantiate, v => v.VisualObject == mo.ObjectGuid);
            Assert.Contains(new VisualizationCollector().GetReferencedVisualizations(971, gdApp, 971, mo.ObjectGuid), v => v.VisualObject == mo.ObjectGuid);
        }

        /// <summary>
        /// The project event watcher, a system instance of the platform, tells the elements of a visualisation
        /// added to the project which visualisation they stand in.
        /// </summary>
        [Fact]
        public void TheEventWatcherTellsTheElementsOfAnAddedVisualisationTheirVisualisation()
        {
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            var visu = new VisualObject();
            var elem = new Elem();
            ((PELTELOR.ElreVia.VisualElem.VisualElemList)visu.VisualElemList).Add(elem);

            var mo = new PELTELOR.ElreVia.Core.Objects.ObjectManager().AddObject(972, Guid.Empty, Guid.NewGuid(), visu, "Faceplate");

            Assert.Equal(mo.ObjectGuid, elem.OwningObjectGuid);
        }

        private class Elem : TestVisualElem, PELTELOR.ElreVia.VisualElem.IVisualElem
        {
            public Guid Identification { get; set; } = Guid.NewGuid();
            public string TypeName => "VisuFbElemSimple";
            public PELTELOR.ElreVia.VisualElem.ITypeNodeTree DescriptionTree => null;
            public bool IsFrame => false;
            public string InstanceName { get; set; }
            public PELTELOR.ElreVia.VisualElem.IInputConfiguration InputConfiguration => null;
            public PELTELOR.ElreVia.VisualElem.IVisualElemMember GetVisualElemMember(string stMemberId) => null;
            public Guid OwningObjectGuid { get; set; }
            public PELTELOR.ElreVia.VisualElem.IVisualFrameInfo FrameInformation => null;
            public bool Repaint { get; set; }
            public void GetRect(ref System.Drawing.Rectangle rect, bool bAbsolute, bool bIncludeBorder) { }
            public string ElementName => TypeName;
        }
    }
}
