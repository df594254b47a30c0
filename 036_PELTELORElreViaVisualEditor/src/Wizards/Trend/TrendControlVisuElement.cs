namespace PELTELOR.ElreVia.VisualEditor.Wizards.Trend
{
    /// <summary>Written from its callers: the element type the trend wizard inserts, by its IEC type name.</summary>
    internal sealed class TrendControlVisuElement
    {
        internal TrendControlVisuElement(string stIECTypeName)
        {
            IECTypeName = stIECTypeName;
        }

        internal string IECTypeName { get; }
    }
}
