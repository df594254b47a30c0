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

        /// <summary>Internal mode as the application's visualisation manager says; web and HMI where such a
        /// visualisation stands below that manager.</summary>
        public EDisplayVariant GetCurrentDisplayVariants(int nProjectHandle, Guid gdApplication)
        {
            EDisplayVariant variants = (VisualModeUtilities.GetDisplayVariants(nProjectHandle, gdApplication) & DisplayVariantFlags.Internal) != 0 ? EDisplayVariant.eInternal : EDisplayVariant.eNone;
            IVisualManagerObject vmo = gdApplication == Guid.Empty ? null : Utilities.FindAccordingVisualManager(nProjectHandle, gdApplication);
            if (vmo == null)
                return variants;
            foreach (Guid gdChild in APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle, vmo.MetaObject.ObjectGuid).SubObjectGuids)
            {
                Type typeChild = APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle, gdChild).ObjectType;
                if (typeof(IWebVisualizationObject).IsAssignableFrom(typeChild))
                    variants |= EDisplayVariant.eWeb;
                if (typeof(IHMIVisualizationObject).IsAssignableFrom(typeChild))
                    variants |= EDisplayVariant.eHMITarget;
            }
            return variants;
        }
    }
}
