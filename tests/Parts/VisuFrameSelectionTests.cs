using System;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using PELTELOR.ElreVia.VisualElem;
using Xunit;

namespace Tests.Parts
{
    public class VisuFrameSelectionTests
    {
        /// <summary>
        /// A global frame selection the archive creates by its type guid, holding only the older
        /// direct assignment (whose path was joined twice), gets the path without the doubled
        /// prefix once the archive has filled it.
        /// </summary>
        [Fact]
        public void AnOlderGlobalFrameSelectionGetsItsDirectAssignmentOnLoad()
        {
            CorePlatform.Get<IEngine>();
            var selection = (GlobalFrameSelection)ComponentManager.Singleton.CreateInstance(new Guid("{F8C6F6C5-051B-44D6-BA67-8D147EE35427}"));
            selection.stAssignDirectlyOld = "Visu.Frame.Inner.GenElemInst_1.Index";

            selection.AfterDeserialize();

            Assert.Equal("Inner.GenElemInst_1.Index", selection.AssignDirectly);
        }
    }
}
