// Stand-in for the host platform: the old trace element's plot configuration as the visualisation runtime
// reads it (axes with their subdivisions, graphs).
namespace PELTELOR.ElreVia.VisuInterfaceExtensions.Trace
{
    public interface IPlotLib
    {
        void Initialize(System.Collections.Hashtable htPlotLib);

        bool GetBindAllXAxis();

        IAxisSystemInterface[] GetAxis();
    }

    public interface IAxisSystemInterface
    {
        IAxisSystemConfigClass GetProperties();
    }

    public interface IAxisSystemConfigClass
    {
        ISubDivisionConfigClass[] GetPsubX();

        string GetDescriptionXText();
    }

    public interface ISubDivisionConfigClass
    {
        float GetDistance();

        bool GetGrid();
    }

    public interface IGraphInterface
    {
    }

    public interface IGraphTypeConfigClass
    {
    }
}
