// Stand-in for the host platform: the visualisation settings of a target device. The device descriptions here carry
// no visualisation settings, so each setting reads as not set.
namespace PELTELOR.ElreVia.Core.Objects
{
    public class VisualizationTargetsettings
    {
        public VisualizationTargetsettings(IMetaObject metaObject)
        {
        }

        /// <summary>Whether the target refuses trend recording; not set, it records.</summary>
        public bool IsTrendRecordingDisabled { get; private set; }
    }
}
