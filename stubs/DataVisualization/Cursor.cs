// Stand-in for the framework's chart library: an area's cursor and the selection the user drags with it.
using System.Drawing;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public class Cursor
    {
        public Color SelectionColor { get; set; } = Color.LightGray;

        public double SelectionStart { get; set; } = double.NaN;

        public double SelectionEnd { get; set; } = double.NaN;

        public bool IsUserEnabled { get; set; }

        public bool IsUserSelectionEnabled { get; set; }
    }
}
