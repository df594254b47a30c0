// Stand-in for the framework's chart library: the chart control. It holds its areas, series and legends, and draws each series as a line over the first area's axes.
using System.Drawing;
using System.Linq;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public class Chart : Control
    {
        private static readonly Color[] Palette = { Color.Blue, Color.Green, Color.Red, Color.Orange, Color.Purple };

        public Chart()
        {
            DoubleBuffered = true;
            BackColor = Color.White;
            ChartAreas = new ChartNamedElementCollection<ChartArea>(this);
            Series = new ChartNamedElementCollection<Series>(this);
            Legends = new ChartNamedElementCollection<Legend>(this);
        }

        public ChartNamedElementCollection<ChartArea> ChartAreas { get; }

        public ChartNamedElementCollection<Series> Series { get; }

        public ChartNamedElementCollection<Legend> Legends { get; }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (ChartAreas.Count == 0)
                return;
            // Only the first area is drawn, and every series becomes a 2-pixel line in it whatever
            // its chart type or area, with no legend; the library's Chart draws each series by its
            // ChartType in its own ChartArea and draws legends.
            ChartArea area = ChartAreas[0];
            Rectangle plot = new Rectangle(40, 10, Math.Max(1, Width - 50), Math.Max(1, Height - 40));
            e.Graphics.DrawRectangle(Pens.Gray, plot);
            var points = Series.SelectMany(s => s.Points).ToList();
            double xMin = Bound(area.AxisX.Minimum, points.Select(p => p.XValue), true);
            double xMax = Bound(area.AxisX.Maximum, points.Select(p => p.XValue), false);
            double yMin = Bound(area.AxisY.Minimum, points.Select(p => p.YValues[0]), true);
            double yMax = Bound(area.AxisY.Maximum, points.Select(p => p.YValues[0]), false);
            if (xMax <= xMin || yMax <= yMin)
                return;
            for (int s = 0; s < Series.Count; s++)
            {
                PointF[] line = Series[s].Points
                    .Where(p => p.XValue >= xMin && p.XValue <= xMax)
                    .Select(p => new PointF(
                        plot.Left + (float)((p.XValue - xMin) / (xMax - xMin) * plot.Width),
                        plot.Bottom - (float)((Math.Min(Math.Max(p.YValues[0], yMin), yMax) - yMin) / (yMax - yMin) * plot.Height)))
                    .ToArray();
                if (line.Length > 1)
                {
                    using (var pen = new Pen(Palette[s % Palette.Length], 2))
                        e.Graphics.DrawLines(pen, line);
                }
            }
            e.Graphics.DrawString(yMax.ToString("0.##"), Font, Brushes.Black, 2, plot.Top);
            e.Graphics.DrawString(yMin.ToString("0.##"), Font, Brushes.Black, 2, plot.Bottom - Font.Height);
            e.Graphics.DrawString(xMin.ToString("0.##"), Font, Brushes.Black, plot.Left, plot.Bottom + 2);
            e.Graphics.DrawString(xMax.ToString("0.##"), Font, Brushes.Black, plot.Right - 40, plot.Bottom + 2);
        }

        /// <summary>The axis' set bound, or the data's when the axis is automatic (NaN).</summary>
        private static double Bound(double set, System.Collections.Generic.IEnumerable<double> values, bool minimum)
        {
            // An automatic axis here spans the raw data minimum to maximum, or 0 to 1 with no
            // points; the library widens an automatic range to round interval steps.
            if (!double.IsNaN(set))
                return set;
            var list = values.ToList();
            if (list.Count == 0)
                return minimum ? 0 : 1;
            return minimum ? list.Min() : list.Max();
        }
    }
}
