namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>Written from its callers (the trend wizard): the creator of a trend's legend.</summary>
    public interface ILegendDisplayerCreator : ISimpleRectangularElementCreator
    {
        ushort MaxNumberOfColumns { get; set; }

        ushort MaxNumberOfRows { get; set; }
    }
}
