// Stand-in for the host platform: an interface with its textual declaration, and its factory.
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.InterfaceObject
{
    [TypeGuid("{6654496c-404d-479a-aad2-8551054e5f1e}")]
    public class InterfaceObject : IInterfaceObject
    {
        public IMetaObject MetaObject { get; set; }

        public IObject Interface { get; } = new VarDeclObject.TextVarDeclObject();
    }

    [TypeGuid("{BA500454-239A-4e1c-91E7-B63C8126B31B}")]
    public class InterfaceObjectFactory : ObjectFactory
    {
        public InterfaceObjectFactory()
            : base("Interface", typeof(InterfaceObject), typeof(ApplicationObject.IApplicationObject), typeof(IFolderObject))
        {
        }
    }
}
