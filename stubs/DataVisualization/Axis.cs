// Stand-in for the framework's chart library: an axis: its bounds (NaN: taken from the data), title, label format and zoom view.
namespace System.Windows.Forms.DataVisualization.Charting
{
    public class Axis
    {
        public double Minimum { get; set; } = double.NaN;

        public double Maximum { get; set; } = double.NaN;

        public string Title { get; set; } = string.Empty;

        public LabelStyle LabelStyle { get; } = new LabelStyle();

        public AxisScaleView ScaleView { get; } = new AxisScaleView();
    }

    public class LabelStyle
    {
        public string Format { get; set; } = string.Empty;
    }

    /// <summary>The zoomed part of an axis; resetting leaves the whole axis shown.</summary>
    public class AxisScaleView
    {
        public bool Zoomable { get; set; } = true;

        public bool IsZoomed { get; private set; }

        public void Zoom(double viewStart, double viewEnd)
        {
            IsZoomed = true;
        }

        public void ZoomReset(int numberOfViews)
        {
            IsZoomed = false;
        }

        public void ZoomReset() => ZoomReset(1);
    }
}
