// Stand-in for the host platform: a variable of an old trace object's record as it was set.
namespace PELTELOR.ElreVia.TraceObject
{
    public class TraceVariable : ITraceVariable2
    {
        public string stVariableName { get; set; }

        public bool bVisible { get; set; }

        public bool bActivateMaxWarning { get; set; }

        public bool bActivateMinWarning { get; set; }
    }
}
