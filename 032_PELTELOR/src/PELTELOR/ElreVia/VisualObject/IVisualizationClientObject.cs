using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// A client of the visualisation manager (an object below it that shows the visualisations: on the target, in a
    /// browser, ...).
    /// </summary>
    public interface IVisualizationClientObject : IObject, _3S.ElreVia.VisualObject.IVisualizationClientObject
    {
        /// <summary>Whether the client shows the visualisations from files downloaded to the device.</summary>
        bool RequiresDownloadedVisualization { get; }
    }
}
