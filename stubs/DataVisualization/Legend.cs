// Stand-in for the framework's chart library: the chart's legend of its series.
namespace System.Windows.Forms.DataVisualization.Charting
{
    public class Legend : ChartNamedElement
    {
        public Legend()
            : base(string.Empty)
        {
        }
    }
}
