using System.Drawing;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// The visualisation manager's settings of the visualisations of its application: the start visualisation, the
    /// client size and the buffers; each later version adds the settings its callers test it for.
    /// </summary>
    public interface IVisualManagerViewSettings
    {
        string StartVisu { get; set; }

        Size ClientSize { get; set; }

        VisualClientSizeMode ClientSizeMode { get; set; }

        bool BestFit { get; set; }

        int PaintBufferSize { get; set; }

        int MemoryBufferSize { get; set; }

        /// <summary>Whether the target visualisation starts on the device.</summary>
        bool OpenTargetvisu { get; set; }
    }

    public interface IVisualManagerViewSettings2 : IVisualManagerViewSettings
    {
    }

    public interface IVisualManagerViewSettings3 : IVisualManagerViewSettings2
    {
        /// <summary>Whether the current visualisation variable is one for all clients.</summary>
        bool UseCurrentVisuGlobally { get; set; }
    }

    public interface IVisualManagerViewSettings4 : IVisualManagerViewSettings3
    {
    }

    public interface IVisualManagerViewSettings5 : IVisualManagerViewSettings4
    {
        /// <summary>The name of the visualisation style the visualisations are drawn with.</summary>
        string VisualizationStyle { get; set; }
    }

    public interface IVisualManagerViewSettings6 : IVisualManagerViewSettings5
    {
        int MaxNumOfClients { get; set; }
    }

    public interface IVisualManagerViewSettings7 : IVisualManagerViewSettings6
    {
    }

    public interface IVisualManagerViewSettings8 : IVisualManagerViewSettings7
    {
        /// <summary>The dialogs an input opens (empty: the library's standard dialog).</summary>
        string InputWithLimitsDialog { get; set; }

        string KeypadDialog { get; set; }

        string NumpadDialog { get; set; }
    }

    public interface IVisualManagerViewSettings9 : IVisualManagerViewSettings8
    {
        bool TouchHandlingActive { get; set; }
    }

    public interface IVisualManagerViewSettings10 : IVisualManagerViewSettings9
    {
        bool SemiTransparentDrawingActive { get; set; }
    }

    public interface IVisualManagerViewSettings11 : IVisualManagerViewSettings10
    {
        /// <summary>The user management's dialogs (empty: the user management library's standard dialog).</summary>
        string LoginDialog { get; set; }

        string ChangePasswordDialog { get; set; }

        string ChangeConfigDialog { get; set; }
    }

    public interface IVisualManagerViewSettings12 : IVisualManagerViewSettings11
    {
    }

    public interface IVisualManagerViewSettings13 : IVisualManagerViewSettings12
    {
        bool PaintDeactiveElementsGrayedOut { get; set; }
    }

    public interface IVisualManagerViewSettings14 : IVisualManagerViewSettings13
    {
        GlobalOpenNumpadKeypadType GlobalOpenNumpadKeypadType { get; set; }

        /// <summary>The fixed position's expressions (an IEC expression each).</summary>
        string PositionX { get; set; }

        string PositionY { get; set; }
    }
}
