using System;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// The reference search that can leave out library visualizations. Written from its implementer
    /// (VisualizationCollector).
    /// </summary>
    public interface IVisualizationReferenceSearcher2 : IVisualizationReferenceSearcher
    {
        IVisualObjectId[] GetReferencedVisualizations(int nProjectHandle, Guid gdApplication, int nProjectHandleStartVisu, Guid gdStartVisu, bool bIgnoreLibraries);
    }
}
