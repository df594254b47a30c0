// Stand-in for the host platform: an object embedded in another (a POU's declaration or implementation).
namespace _3S.ElreVia.Core.Objects
{
    public interface IEmbeddedObject : IObject
    {
        IObject OwnerObject { get; set; }
    }
}
