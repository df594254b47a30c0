using System;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// Finds the visualizations an application's visualization references. Written from its implementer
    /// (VisualizationCollector).
    /// </summary>
    public interface IVisualizationReferenceSearcher
    {
        IVisualObjectId[] GetReferencedVisualizations(int nProjectHandle, Guid gdApplication, int nProjectHandleStartVisu, Guid gdStartVisu);
    }
}
