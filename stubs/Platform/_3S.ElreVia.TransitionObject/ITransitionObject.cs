// Stand-in for the host platform: a transition of an SFC POU.
namespace _3S.ElreVia.TransitionObject
{
    public interface ITransitionObject : _3S.ElreVia.Core.Objects.IObject
    {
        _3S.ElreVia.Core.Objects.IObject Implementation { get; }
    }

    public interface ITransitionObject2 : ITransitionObject
    {
        void SetImplementation(_3S.ElreVia.ImplementationObject.IImplementationObject implementation);
    }
}
