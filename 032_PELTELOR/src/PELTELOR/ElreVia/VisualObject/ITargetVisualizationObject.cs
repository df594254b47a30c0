using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>The target visualization client below a visualization manager.</summary>
    public interface ITargetVisualizationObject : IObject, _3S.ElreVia.VisualObject.ITargetVisualizationObject
    {
        ITargetVisualizationViewSettings ViewSettings { get; }
    }
}
