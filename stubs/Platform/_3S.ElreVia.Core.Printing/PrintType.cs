// Stand-in for the host platform: what a print job prints, as the host's print documents take it.
namespace _3S.ElreVia.Core.Printing
{
    public enum PrintType
    {
        DocumentProject
    }
}
