// Stand-in for the host platform: a view the host can print, and the painter it makes for a print job (as the _3S
// ones). The stand-in's frame prints nothing, so no member of the painter is called.
namespace PELTELOR.ElreVia.Core.Printing
{
    public interface IPrintable
    {
        IPrintPainter CreatePrintPainter(long nPosition, int nLength);
    }

    public interface IPrintPainter
    {
    }
}
