// Stand-in for the framework's chart library: the chart's collections of areas, series and legends, found by index or name; a change repaints the chart.
using System.Collections.ObjectModel;
using System.Linq;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public class ChartNamedElementCollection<T> : Collection<T>
        where T : ChartNamedElement
    {
        private readonly Chart _chart;

        internal ChartNamedElementCollection(Chart chart)
        {
            _chart = chart;
        }

        public T this[string name] => this.First(e => e.Name == name);

        protected override void InsertItem(int index, T item)
        {
            item.Chart = _chart;
            base.InsertItem(index, item);
            _chart.Invalidate();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            _chart.Invalidate();
        }
    }

    public abstract class ChartNamedElement
    {
        protected ChartNamedElement(string name)
        {
            Name = name;
        }

        public string Name { get; set; }

        internal Chart Chart { get; set; }

        internal void Invalidate() => Chart?.Invalidate();
    }
}
