// Stand-in for the host's element library: the creator of a trend's time (zoom) selector ("VisuFbElemTimeSelector").
// Its text and resolution go into the members the element creators of 030 write ("m_StaticTexts.pstText",
// "m_eEnumResolution"); its time ranges and orientation into "m_aTimes" and "m_eOrientation" (chosen here: no file names them).
using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisualElements
{
    internal sealed class TimeSelectorCreator : AttachedElementCreator, ITimeSelectorCreator2
    {
        internal const string TYPENAME = "VisuFbElemTimeSelector";

        private VisuEnumResolution? _resolution;
        private EElementOrientation? _orientation;

        internal TimeSelectorCreator(RectangleElement template)
            : base(template, TYPENAME, "TimeSelector")
        {
        }

        public VisuEnumResolution Resolution
        {
            get { return _resolution.GetValueOrDefault(); }
            set { _resolution = value; }
        }

        public string Text { get; set; }

        public long[] Times { get; set; }

        public EElementOrientation Orientation
        {
            get { return _orientation.GetValueOrDefault(); }
            set { _orientation = value; }
        }

        protected override void WriteSettings(RectangleElement elem)
        {
            base.WriteSettings(elem);
            Write(elem, "m_eEnumResolution", _resolution?.ToString());
            Write(elem, "m_StaticTexts.pstText", Text);
            Write(elem, "m_aTimes", Times);
            Write(elem, "m_eOrientation", _orientation?.ToString());
        }
    }
}
