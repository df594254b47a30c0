// Stand-in for the host platform: a program organisation unit, with its declaration (interface) and its
// implementation as objects of their own.
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.POUObject
{
    public interface IPOUObject
    {
        IObject Interface { get; }

        IObject Implementation { get; }
    }
}
