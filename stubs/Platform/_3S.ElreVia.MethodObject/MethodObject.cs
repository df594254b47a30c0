// Stand-in for the host platform: the methods of POUs (declaration and implementation) and of
// interfaces (declaration only), and the factory that places methods below POUs and interfaces.
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.MethodObject
{
    [TypeGuid("{f8a58466-d7f6-439f-bbb8-d4600e41d099}")]
    public class POUMethodObject : IPOUMethodObject
    {
        public IMetaObject MetaObject { get; set; }

        public IObject Interface { get; } = new VarDeclObject.TextVarDeclObject();

        public IObject Implementation { get; set; } = new STObject.STImplementationObject();
    }

    [TypeGuid("{f89f7675-27f1-46b3-8abb-b7da8e774ffd}")]
    public class InterfaceMethodObject : IInterfaceMethodObject
    {
        public IMetaObject MetaObject { get; set; }

        public IObject Interface { get; } = new VarDeclObject.TextVarDeclObject();
    }

    [TypeGuid("{f8a5c2d1-6b3e-4a59-9d07-2e41c8b6a3f0}")]
    public class MethodObjectFactory : ObjectFactory
    {
        public MethodObjectFactory()
            : base("Method", typeof(IPOUMethodObject), typeof(POUObject.IPOUObject), typeof(InterfaceObject.IInterfaceObject))
        {
        }
    }
}
