// Stand-in for the host platform: an input or output pin of a CFC element.
namespace _3S.ElreVia.CFCObject
{
    public interface ICFCPin
    {
        string Name { get; set; }

        bool IsOutput { get; }
    }
}
