// Stand-in for the host platform: a view the host can print, and the painter it makes for a
// print job. The stand-in's frame prints nothing, so no member of them is called yet.
namespace _3S.ElreVia.Core.Printing
{
    public interface IPrintable
    {
    }

    public interface IPrintPainter
    {
    }
}
