// Stand-in for the host platform: the redundancy configuration object of an application.
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.Redundancy
{
    public interface IRedundancyObject : IObject
    {
    }
}
