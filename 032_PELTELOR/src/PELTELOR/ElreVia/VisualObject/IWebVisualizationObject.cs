using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>The web visualization client below a visualization manager.</summary>
    public interface IWebVisualizationObject : IObject, _3S.ElreVia.VisualObject.IWebVisualizationObject
    {
        IWebVisualizationViewSettings ViewSettings { get; }
    }
}
