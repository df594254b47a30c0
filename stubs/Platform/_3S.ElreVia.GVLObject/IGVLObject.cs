// Stand-in for the host platform: a global variable list object.
namespace _3S.ElreVia.GVLObject
{
    public interface IGVLObject : _3S.ElreVia.Core.Objects.IObject
    {
        _3S.ElreVia.VarDeclObject.IVarDeclObject Interface { get; }
    }
}
