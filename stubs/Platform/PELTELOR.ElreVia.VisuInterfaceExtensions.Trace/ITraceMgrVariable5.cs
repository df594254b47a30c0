// Stand-in for the host platform: a variable of the trace element as the visualisation runtime reads
// it (versions 1, 2 and 5 of the contract).
using PELTELOR.ElreVia.ConvertedIECCode;

namespace PELTELOR.ElreVia.VisuInterfaceExtensions.Trace
{
    public interface ITraceMgrVariable
    {
    }

    public interface ITraceMgrVariable2 : ITraceMgrVariable
    {
        int GetGraphColor(IGlobalContext globalContext);
        short GetGraphType(IGlobalContext globalContext);
        float GetMinWarningArea(IGlobalContext globalContext);
        int GetMinColor(IGlobalContext globalContext);
        bool IsActivateMinWarning(IGlobalContext globalContext);
        float GetMaxWarningArea(IGlobalContext globalContext);
        int GetMaxColor(IGlobalContext globalContext);
        bool IsActivateMaxWarning(IGlobalContext globalContext);
        string GetVariableName(IGlobalContext globalContext);
        bool IsVisible(IGlobalContext globalContext);
        bool IsDisplayVariableName(IGlobalContext globalContext);
        string GetDescriptionTextID(IGlobalContext globalContext);
        void SetYAxis(IAdditionalYAxis itfAdditionalYAxis, IGlobalContext globalContext);
        IAdditionalYAxis GetYAxis(IGlobalContext globalContext);
    }

    public interface ITraceMgrVariable5 : ITraceMgrVariable2
    {
        short GetLineStyle(IGlobalContext globalContext);
        short GetLineWidth(IGlobalContext globalContext);
        void SetLineStyle(short sLineStyle);
        void SetLineWidth(short sLineWidth);
    }
}
