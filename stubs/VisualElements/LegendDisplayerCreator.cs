// Stand-in for the host's element library: the creator of a trend's legend ("VisuFbElemLegendDisplayer"). Its
// columns and rows go into the members "m_uiMaxNumberOfColumns" and "m_uiMaxNumberOfRows" (chosen here: no file names them).
using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisualElements
{
    internal sealed class LegendDisplayerCreator : AttachedElementCreator, ILegendDisplayerCreator
    {
        internal const string TYPENAME = "VisuFbElemLegendDisplayer";

        private ushort? _uiColumns;
        private ushort? _uiRows;

        internal LegendDisplayerCreator(RectangleElement template)
            : base(template, TYPENAME, "LegendDisplayer")
        {
        }

        public ushort MaxNumberOfColumns
        {
            get { return _uiColumns.GetValueOrDefault(); }
            set { _uiColumns = value; }
        }

        public ushort MaxNumberOfRows
        {
            get { return _uiRows.GetValueOrDefault(); }
            set { _uiRows = value; }
        }

        protected override void WriteSettings(RectangleElement elem)
        {
            base.WriteSettings(elem);
            Write(elem, "m_uiMaxNumberOfColumns", _uiColumns);
            Write(elem, "m_uiMaxNumberOfRows", _uiRows);
        }
    }
}
