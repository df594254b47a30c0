namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// A visualisation as the runtime model builder sees it: the visual object with the project that
    /// holds it and the application in which references are searched.
    /// </summary>
    public interface IVisualObjectWrapper
    {
        void Initialize(int nProjectHandle, IVisualObject visualObject, System.Guid gdSearchApplication);

        IVisualObject VisualObject { get; }
    }
}
