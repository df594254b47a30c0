// Stand-in for the host platform: a global variable list with its textual declaration.
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.VarDeclObject;

namespace _3S.ElreVia.GVLObject
{
    [TypeGuid("{ffbfa93a-b94d-45fc-a329-229860183b1d}")]
    public class GVLObject : IGVLObject
    {
        public GVLObject()
        {
            ((TextVarDeclObject)Interface).OwnerObject = this;
        }

        public IMetaObject MetaObject { get; set; }

        public IVarDeclObject Interface { get; } = new TextVarDeclObject();
    }
}
