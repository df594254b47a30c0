// Stand-in for the host platform: a data unit type object.
namespace _3S.ElreVia.DutObject
{
    public interface IDutObject : _3S.ElreVia.Core.Objects.IObject
    {
        _3S.ElreVia.VarDeclObject.IVarDeclObject Interface { get; }
    }

    // The import's name for the same object (a file IDUTObject.cs would clash with this one where
    // file names ignore case).
    public interface IDUTObject : IDutObject
    {
    }
}
