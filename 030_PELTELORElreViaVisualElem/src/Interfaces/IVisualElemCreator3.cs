namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>
    /// Written from its callers: a creator that takes the editor's context (project, object, active
    /// style) for the element it creates (the trend wizard hands it).
    /// </summary>
    public interface IVisualElemCreator3 : IVisualElemCreator
    {
        IVisualElemEditiorContext EditorContext { get; set; }
    }
}
