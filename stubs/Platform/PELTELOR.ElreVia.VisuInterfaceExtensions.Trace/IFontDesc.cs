// Stand-in for the host platform: a font of the trace element as the visualisation runtime reads it.
using PELTELOR.ElreVia.ConvertedIECCode;

namespace PELTELOR.ElreVia.VisuInterfaceExtensions.Trace
{
    public interface IFontDesc
    {
        string GetName(IGlobalContext globalContext);

        sbyte GetSize(IGlobalContext globalContext);

        long GetFlags(IGlobalContext globalContext);
    }
}
