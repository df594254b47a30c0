using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// The remote target visualization client below a visualization manager. Written from its callers (the
    /// cross reference provider, which names its start visualisation).
    /// </summary>
    public interface IRemoteTargetVisualizationObject : IObject, _3S.ElreVia.VisualObject.IRemoteTargetVisualizationObject
    {
        /// <summary>The client's settings, or null where it has none.</summary>
        IRemoteTargetVisualizationViewSettings ViewSettings { get; }
    }
}
