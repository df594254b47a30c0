using System;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// What is known about how an application's visualisations are used. Written from its callers (the
    /// cross reference provider and the input box's input action).
    /// </summary>
    public interface IVisualInformationService
    {
        /// <summary>Whether the application's visualisations are used in the integrated (internal) mode.</summary>
        bool UsesIntegratedVisualization(int nProjectHandle, Guid gdApplication);
    }
}
