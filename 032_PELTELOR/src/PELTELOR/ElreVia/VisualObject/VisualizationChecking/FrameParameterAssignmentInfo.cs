// Written from its caller (032's VisualizationChecker, no file held it): the value a frame gives a parameter of the
// visualisation it shows, with the type node it was taken from.
namespace PELTELOR.ElreVia.VisualObject.VisualizationChecking
{
    internal class FrameParameterAssignmentInfo
    {
        public FrameParameterAssignmentInfo(string stValue, short sTypeNodeId, long lTypeNodeCRCId)
        {
            Value = stValue;
            TypeNodeId = sTypeNodeId;
        }

        public string Value { get; }

        public short TypeNodeId { get; }
    }
}
