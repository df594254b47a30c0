// Stand-in for the host platform: a connection from an output pin of one CFC element to an input
// pin of another (an empty pin name is the element's only pin).
namespace _3S.ElreVia.CFCObject
{
    public interface ICFCConnection
    {
        int SourceId { get; set; }

        string SourcePin { get; set; }

        int TargetId { get; set; }

        string TargetPin { get; set; }
    }
}
