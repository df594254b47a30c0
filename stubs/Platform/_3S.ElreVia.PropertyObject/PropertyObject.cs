// Stand-in for the host platform: properties of POUs and interfaces (one class for both, as the
// host makes both from one type), their get/set accessors, and the factory that places
// properties below POUs and interfaces.
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.PropertyObject
{
    [TypeGuid("{5a3b8626-d3e9-4f37-98b5-66420063d91e}")]
    public class PropertyObject : IPropertyObject, IInterfacePropertyObject
    {
        public IMetaObject MetaObject { get; set; }

        public IObject Interface { get; } = new VarDeclObject.TextVarDeclObject();
    }

    [TypeGuid("{792f2eb6-721e-4e64-ba20-bc98351056db}")]
    public class PropertyAccessorObject : IPropertyAccessorObject
    {
        public IMetaObject MetaObject { get; set; }

        public IObject Interface { get; } = new VarDeclObject.TextVarDeclObject();

        public IObject Implementation { get; set; } = new STObject.STImplementationObject();
    }

    [TypeGuid("{28747452-a93d-4b34-8d05-d2c6018edd7d}")]
    public class InterfacePropertyAccessorObject : IInterfacePropertyAccessorObject
    {
        public IMetaObject MetaObject { get; set; }

        public IObject Interface { get; } = new VarDeclObject.TextVarDeclObject();
    }

    [TypeGuid("{e2c7a914-3f58-4b0d-a6e1-95d4b7c3f826}")]
    public class PropertyObjectFactory : ObjectFactory
    {
        public PropertyObjectFactory()
            : base("Property", typeof(PropertyObject), typeof(POUObject.IPOUObject), typeof(InterfaceObject.IInterfaceObject))
        {
        }
    }
}
