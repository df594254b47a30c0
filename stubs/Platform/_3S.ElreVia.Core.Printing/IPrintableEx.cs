// Stand-in for the host platform: a view that makes the painter of a print job for a range of
// its content.
namespace _3S.ElreVia.Core.Printing
{
    public interface IPrintableEx
    {
        IPrintPainterEx CreatePrintPainter(long nPosition, int nLength);
    }
}
