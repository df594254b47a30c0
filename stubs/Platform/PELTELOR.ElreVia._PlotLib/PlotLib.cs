// Stand-in for the host platform's plot library: the plot control of the old trace element. It is not drawn;
// it takes its settings from the hashtable it is made from, each under its property's name ("Axis" and
// "Graph" hold the configurations of its axis systems and graphs).
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace PELTELOR.ElreVia._PlotLib
{
    public class PlotLib : Control
    {
        private readonly Hashtable _settings;

        public PlotLib(Hashtable htPlotLib, int nMode)
        {
            _settings = htPlotLib ?? new Hashtable();
            if (_settings["BackColor"] is Color backColor)
                BackColor = backColor;
        }

        public bool BindAllXAxis => _settings["BindAllXAxis"] is bool b && b;

        public Color BackColorOnSelection => _settings["BackColorOnSelection"] is Color c ? c : BackColor;

        public bool VisibleEx => !(_settings["VisibleEx"] is bool b) || b;

        public string AppearanceName => _settings["AppearanceName"] as string;

        public AxisSystemInterface[] GetAxis()
        {
            return ((_settings["Axis"] as AxisSystemConfigClass[]) ?? new AxisSystemConfigClass[0]).Select(a => new AxisSystemInterface(a)).ToArray();
        }

        public GraphInterface[] GetGraph()
        {
            return ((_settings["Graph"] as GraphTypeConfigClass[]) ?? new GraphTypeConfigClass[0]).Select(g => new GraphInterface(g)).ToArray();
        }
    }
}
