// Written from its caller (032's VisualizationChecker, no file held it): the trace configuration of a trace element,
// read from its "Trace" member as the visualisation object reads it.
using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisualObject.HMI
{
    internal static class HMIUtilities
    {
        /// <summary>The element's trace packet, or null where it has no trace member holding one.</summary>
        public static ITraceMgrPacket GetTraceMgrPacket(IVisualElem elem)
        {
            return (elem.GetVisualElemMember("Trace")?.Value as ITraceMgrPacketContainer)?.Packet;
        }
    }
}
