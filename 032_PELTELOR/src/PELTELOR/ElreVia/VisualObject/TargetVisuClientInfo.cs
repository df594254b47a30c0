/*
 * Copies the view-settings reference from the target visualisation at construction. StartVisu then
 * reads through that reference on every call, so later changes to those settings are seen. A null
 * targetVisu throws in the constructor.
 */
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>A target visualisation below a visualisation manager. Written from its callers.</summary>
    internal class TargetVisuClientInfo : ClientInfoBase
    {
        internal TargetVisuClientInfo(IMetaObjectStub client, ITargetVisualizationObject targetVisu)
            : base(client)
        {
            ViewSettings = targetVisu.ViewSettings;
        }

        internal ITargetVisualizationViewSettings ViewSettings { get; private set; }

        internal override string StartVisu
        {
            get { return ViewSettings.StartVisu; }
        }
    }
}
