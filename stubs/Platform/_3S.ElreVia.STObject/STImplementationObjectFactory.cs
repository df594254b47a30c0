// Stand-in for the host platform: creates structured-text implementations.
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.ImplementationObject;

namespace _3S.ElreVia.STObject
{
    [TypeGuid("{cc393387-a21c-4f68-a3e3-84c36951965d}")]
    public class STImplementationObjectFactory : IImplementationObjectFactory
    {
        public IImplementationObject Create() => new STImplementationObject();

        public string Name => "Structured Text (ST)";
    }
}
