// Stand-in for the host's element library: the creator of a trend's date range selector ("VisuFbElemDateRangeSelector").
// Its time resolution is written as the member "m_eEnumResolution" holds it (the enum's name, as 030's element creators write it).
using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisualElements
{
    internal sealed class DateRangeSelectorCreator : AttachedElementCreator, IDateRangeSelectorCreator
    {
        internal const string TYPENAME = "VisuFbElemDateRangeSelector";

        private VisuEnumResolution? _resolution;

        internal DateRangeSelectorCreator(RectangleElement template)
            : base(template, TYPENAME, "DateRangeSelector")
        {
        }

        public VisuEnumResolution Resolution
        {
            get { return _resolution.GetValueOrDefault(); }
            set { _resolution = value; }
        }

        protected override void WriteSettings(RectangleElement elem)
        {
            base.WriteSettings(elem);
            Write(elem, "m_eEnumResolution", _resolution?.ToString());
        }
    }
}
