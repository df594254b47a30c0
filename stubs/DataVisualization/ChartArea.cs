// Stand-in for the framework's chart library: a drawing area with its axes and cursors.
namespace System.Windows.Forms.DataVisualization.Charting
{
    public class ChartArea : ChartNamedElement
    {
        public ChartArea()
            : this(string.Empty)
        {
        }

        public ChartArea(string name)
            : base(name)
        {
        }

        public Axis AxisX { get; } = new Axis();

        public Axis AxisY { get; } = new Axis();

        public Axis AxisY2 { get; } = new Axis();

        public Cursor CursorX { get; } = new Cursor();

        public Cursor CursorY { get; } = new Cursor();
    }
}
