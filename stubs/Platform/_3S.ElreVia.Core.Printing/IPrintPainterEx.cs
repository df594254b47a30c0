// Stand-in for the host platform: the page painter a print job hands to the host's printing,
// and the context of the page being printed.
using System.Drawing;

namespace _3S.ElreVia.Core.Printing
{
    public interface IPrintContext
    {
        Graphics Graphics { get; }

        Rectangle ThisPageRect { get; }
    }

    public interface IPrintPainterEx
    {
        bool PrintPage(IPrintContext ctx, out int nConsumedHeight);
    }
}
