using System;
using PELTELOR.ElreVia.Core.Components;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// The visualisation information service the plug-ins get by its TypeGuid. Written from its callers (the
    /// cross reference provider and the input box's input action): the integrated visualisation is the
    /// internal mode of the application's visualisation manager.
    /// </summary>
    [TypeGuid("{7124FF99-556F-4800-8928-EDE4382006C8}")]
    public class VisualizationInformationService : IVisualInformationService2
    {
        public bool UsesIntegratedVisualization(int nProjectHandle, Guid gdApplication)
        {
            return VisualModeUtilities.IsVisualizationUsedInInternalMode(APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle, gdApplication));
        }
    }
}
