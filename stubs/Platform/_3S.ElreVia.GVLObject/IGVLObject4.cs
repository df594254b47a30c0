// Stand-in for the host platform: a global variable list that can carry the 'subsequent' attribute.
namespace _3S.ElreVia.GVLObject
{
    public interface IGVLObject4 : IGVLObject
    {
        bool AddAttributeSubsequent { get; set; }
    }
}
