// Stand-in for the host platform: an action of a POU.
namespace _3S.ElreVia.ActionObject
{
    public interface IActionObject : _3S.ElreVia.Core.Objects.IObject
    {
        _3S.ElreVia.Core.Objects.IObject Implementation { get; }
    }

    public interface IActionObject2 : IActionObject
    {
        void SetImplementation(_3S.ElreVia.ImplementationObject.IImplementationObject implementation);
    }
}
