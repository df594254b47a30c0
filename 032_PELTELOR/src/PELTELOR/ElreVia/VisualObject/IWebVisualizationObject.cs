using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>The web visualization client below a visualization manager.</summary>
    public interface IWebVisualizationObject : IObject
    {
        IWebVisualizationViewSettings ViewSettings { get; }
    }
}
