// Stand-in for the host platform: a data unit type with its textual declaration, and its factory.
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.DutObject
{
    [TypeGuid("{2db5746d-d284-4425-9f7f-2663a34b0ebc}")]
    public class DUTObject : IDUTObject
    {
        public IMetaObject MetaObject { get; set; }

        public VarDeclObject.IVarDeclObject Interface { get; } = new VarDeclObject.TextVarDeclObject();
    }

    [TypeGuid("{661FEE33-9787-4975-9672-A21A5E4D3FB2}")]
    public class DUTObjectFactory : ObjectFactory
    {
        public DUTObjectFactory()
            : base("DUT", typeof(DUTObject), typeof(ApplicationObject.IApplicationObject), typeof(IFolderObject))
        {
        }
    }
}
