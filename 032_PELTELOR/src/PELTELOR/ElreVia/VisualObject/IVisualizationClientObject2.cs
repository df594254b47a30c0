namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>A visualization client whose settings common to all kinds of clients can be read.</summary>
    public interface IVisualizationClientObject2
    {
        ICommonVisualizationClientViewSettings CommonViewSettings { get; }
    }
}
