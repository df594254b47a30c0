// Stand-in for the host platform: a program organisation unit with its declaration and implementation.
namespace _3S.ElreVia.POUObject
{
    public interface IPOUObject : _3S.ElreVia.Core.Objects.IObject, System.ICloneable
    {
        _3S.ElreVia.VarDeclObject.IVarDeclObject Interface { get; }

        _3S.ElreVia.ImplementationObject.IImplementationObject Implementation { get; set; }
    }
}
