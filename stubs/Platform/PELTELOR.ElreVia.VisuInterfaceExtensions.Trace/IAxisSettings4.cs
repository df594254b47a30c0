// Stand-in for the host platform: an axis of the trace element as the visualisation runtime reads and
// sets it (versions 2 to 4 of the contract).
using PELTELOR.ElreVia.ConvertedIECCode;

namespace PELTELOR.ElreVia.VisuInterfaceExtensions.Trace
{
    public interface IAxisSettings2
    {
        char[] GetDescription2(IGlobalContext globalContext);
        void SetRange2(long liRange, IGlobalContext globalContext);
        void SetMinVal2(long liVal, IGlobalContext globalContext);
        long GetMinVal2(IGlobalContext globalContext);
        void SetMaxVal2(long liVal, IGlobalContext globalContext);
        long GetMaxVal2(IGlobalContext globalContext);
        long GetRange2(IGlobalContext globalContext);
    }

    public interface IAxisSettings3 : IAxisSettings2
    {
        long GetColor(IGlobalContext globalContext);
        bool IsDrawGrid(IGlobalContext globalContext);
        bool IsDrawDescription(IGlobalContext globalContext);
    }

    public interface IAxisSettings4 : IAxisSettings3
    {
        bool IsTickMarkFixedSpacing(IGlobalContext globalContext);
        float GetMinVal(IGlobalContext globalContext);
        void SetMinVal(float rVal, IGlobalContext globalContext);
        float GetTickMarkFixedDistance(IGlobalContext globalContext);
        char[] GetDescription(IGlobalContext globalContext);
        long GetGridColor(IGlobalContext globalContext);
        float GetMaxVal(IGlobalContext globalContext);
        void SetMaxVal(float rVal, IGlobalContext globalContext);
        float GetRange(IGlobalContext globalContext);
        void SetRange(float rRange, IGlobalContext globalContext);
        short GetMode(IGlobalContext globalContext);
        IFontDesc GetFont(IGlobalContext globalContext);
        long GetTickMarkFixedSubdivisions(IGlobalContext globalContext);
    }
}
