// Stand-in for the host platform: how a member is duplicated.
namespace _3S.ElreVia.Core.Objects
{
    public enum DuplicationMethod
    {
        Copy,
        Clone,
        Deep
    }
}
