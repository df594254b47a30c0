namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>Written from its callers (the trend wizard): the creator of a trend's time (zoom) selector.</summary>
    public interface ITimeSelectorCreator : ISimpleRectangularElementCreator, ITimeResolutionElementCreator, IAttachedElementSupportingElementCreator
    {
        string Text { get; set; }

        /// <summary>The time ranges offered, in the unit of Resolution.</summary>
        long[] Times { get; set; }
    }
}
