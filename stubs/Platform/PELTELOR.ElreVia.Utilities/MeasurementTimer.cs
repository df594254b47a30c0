// Stand-in for the host platform: a timer for measuring how long parts of the program take.
namespace PELTELOR.ElreVia.Utilities
{
    public class MeasurementTimer
    {
    }
}
