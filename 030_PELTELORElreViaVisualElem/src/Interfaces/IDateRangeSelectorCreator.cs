namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>Written from its callers (the trend wizard): the creator of a trend's date range selector.</summary>
    public interface IDateRangeSelectorCreator : ISimpleRectangularElementCreator, ITimeResolutionElementCreator, IAttachedElementSupportingElementCreator
    {
    }
}
