using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.VisualElem;
using Xunit;

namespace Tests.Parts
{
    /// <summary>The visualisation object's chain (032): its element properties' listeners, its searchable texts.</summary>
    public class VisualObjectTests
    {
        /// <summary>
        /// The time resolution's listener, found by its type GUID as the visualisation hands a complex property to it,
        /// turns the element's times into microseconds when the box is checked and back into milliseconds (truncated).
        /// </summary>
        [Fact]
        public void TheResolutionListenerConvertsTheElementsTimesBetweenMillisecondsAndMicroseconds()
        {
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            PELTELOR.ElreVia.Core.Components.ComponentManager.Singleton.RegisterAssembly(typeof(PELTELOR.ElreVia.VisualObject.APEnvironment).Assembly);
            IComplexPropertyChangeListener listener = PELTELOR.ElreVia.VisualObject.APEnvironment.TryCreateComplexPropertyChangeListener(new Guid("{F5216668-7FA1-4559-AA44-8E449E2CAD3B}"));
            var times = new Times { 1500L, 2L };

            object microseconds = 1;
            Assert.False(listener.PropertyChanged(times, Guid.Empty, null, null, 0, null, ref microseconds));
            Assert.Equal(new object[] { 1500000L, 2000L }, times.ToArray());

            object milliseconds = 0;
            listener.PropertyChanged(times, Guid.Empty, null, null, 0, null, ref milliseconds);
            Assert.Equal(new object[] { 1500L, 2L }, times.ToArray());
        }

        /// <summary>
        /// The visualisation manager's numpad/keypad settings, made by their type GUID as the archive makes a stored
        /// object, go into a copy with their type, while the copy's positions stay empty (their duplication is Empty).
        /// </summary>
        [Fact]
        public void TheNumpadKeypadSettingsAreCopiedWithTheirTypeAndWithoutTheirPositions()
        {
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            PELTELOR.ElreVia.Core.Components.ComponentManager.Singleton.RegisterAssembly(typeof(PELTELOR.ElreVia.VisualObject.APEnvironment).Assembly);
            var settings = Assert.IsType<PELTELOR.ElreVia.VisualObject.VisualManagerGlobalOpenNumpadKeypadSettings>(
                _3S.ElreVia.Core.Components.ComponentManager.Singleton.CreateInstance(new Guid("{422ED780-41E9-4352-8132-B322B16154C1}")));
            settings.GlobalOpenNumpadKeypadType = PELTELOR.ElreVia.VisualObject.GlobalOpenNumpadKeypadType.PositionFixed;
            settings.PositionX = "100";
            settings.PositionY = "50";

            var copy = (PELTELOR.ElreVia.VisualObject.VisualManagerGlobalOpenNumpadKeypadSettings)settings.Clone();

            Assert.Equal(PELTELOR.ElreVia.VisualObject.GlobalOpenNumpadKeypadType.PositionFixed, copy.GlobalOpenNumpadKeypadType);
            Assert.Null(copy.PositionX);
            Assert.Null(copy.PositionY);
        }

        /// <summary>
        /// Find and replace in a visualisation, as the platform runs it: a match inside an element's name, named by the
        /// position of the name's searchable text and the match's offset in it, is replaced in the element's name.
        /// </summary>
        [Fact]
        public void AReplaceInsideAnElementsNameRenamesTheElement()
        {
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            var visu = new PELTELOR.ElreVia.VisualObject.VisualObject();
            var elem = new VisuJobsTests.Elem("VisuFbElemSimple", "Rectangle", "GenElemInst_1");
            visu.VisualElemList.Add(elem);
            var block = Assert.Single(((PELTELOR.ElreVia.Core.Objects.IFindReplace)visu).GetSearchableTextBlocks(), b => b.Text == "GenElemInst_1");

            visu.Replace(PELTELOR.ElreVia.Utilities.PositionHelper.CombinePosition(block.PositionIds[1], 3), 4, "Lamp");

            Assert.Equal("GenLampInst_1", elem.InstanceName);
        }

        /// <summary>An element's time members m_Times.m_Times.m_paTimes.[i].m_liTime, one per entry.</summary>
        private class Times : List<object>, IVisualElemMemberProvider
        {
            public IVisualElemMember GetVisualElemMember(string stMemberId, bool bCreate, object defaultValue)
            {
                for (int i = 0; i < Count; i++)
                    if (stMemberId == string.Format("m_Times.m_Times.m_paTimes.[{0}].m_liTime", i))
                        return new Member(this, i);
                return null;
            }

            public IVisualElemMember GetVisualElemMember(long lCRCIdNumber, string stMemberId, bool bCreate, object defaultValue) => null;

            private class Member : IVisualElemMember
            {
                private readonly Times _times;
                private readonly int _index;
                public Member(Times times, int index) { _times = times; _index = index; }
                public object Value { get => _times[_index]; set => _times[_index] = value; }
                public long Id => _index;
            }
        }
    }
}
