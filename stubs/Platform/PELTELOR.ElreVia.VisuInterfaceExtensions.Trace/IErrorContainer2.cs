// Stand-in for the host platform: the trace element's error list as the visualisation runtime reads it, and
// the checker it may hand in.
using PELTELOR.ElreVia.ConvertedIECCode;

namespace PELTELOR.ElreVia.VisuInterfaceExtensions.Trace
{
    public interface IErrorContainer2
    {
        short GetErrorCount2(IErrorChecker itfErrorChecker, IGlobalContext globalContext);

        string GetFirstError(IGlobalContext globalContext);

        string GetNextError(IGlobalContext globalContext);
    }

    public interface IErrorChecker
    {
    }
}
