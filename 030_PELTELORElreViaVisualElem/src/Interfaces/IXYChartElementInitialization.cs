using PELTELOR.ElreVia.VisualElem.XYChart;

namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>The XY chart's code generation as the editor and its dialogs ask it for names and runtime values.</summary>
    public interface IXYChartElementInitialization
    {
        string ElemName { get; }

        string ElemStructName { get; }

        string AxisStructName { get; }

        string CurveStructName { get; }

        int GetEnumValueRT(EXYEnumForConversion useEnum, int value);

        int GetNumAxisOption();
    }
}
