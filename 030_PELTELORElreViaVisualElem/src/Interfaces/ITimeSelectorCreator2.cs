namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>Written from its callers (the trend wizard): a time selector creator that lays the selector out vertically or horizontally.</summary>
    public interface ITimeSelectorCreator2 : ITimeSelectorCreator
    {
        EElementOrientation Orientation { get; set; }
    }
}
