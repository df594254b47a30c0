/*
 * Declares one printing callback that takes a PrintContext and returns a bool.
 */
namespace Evsatro.Utilities.Print
{
    public interface IPrintableObject
    {
        bool PrintPage(PrintContext ctx);
    }
}
