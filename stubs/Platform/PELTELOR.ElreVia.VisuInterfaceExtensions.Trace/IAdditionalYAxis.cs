// Stand-in for the host platform: an additional y axis of the trace element that a variable is drawn
// against; no member of it is called.
namespace PELTELOR.ElreVia.VisuInterfaceExtensions.Trace
{
    public interface IAdditionalYAxis
    {
    }
}
