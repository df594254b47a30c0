// Stand-in for the host platform: a POU that can carry the 'subsequent' attribute.
namespace _3S.ElreVia.POUObject
{
    public interface IPOUObject2 : IPOUObject
    {
        bool AddAttributeSubsequent { get; set; }
    }
}
