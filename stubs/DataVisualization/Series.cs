// Stand-in for the framework's chart library: a data series with its points, drawn as a line in its area.
namespace System.Windows.Forms.DataVisualization.Charting
{
    public enum SeriesChartType
    {
        Point,
        Line,
        FastLine
    }

    public class Series : ChartNamedElement
    {
        public Series()
            : this(string.Empty)
        {
        }

        public Series(string name)
            : base(name)
        {
            Points = new DataPointCollection(this);
        }

        public SeriesChartType ChartType { get; set; } = SeriesChartType.Line;

        public string ChartArea { get; set; } = string.Empty;

        public DataPointCollection Points { get; }
    }
}
