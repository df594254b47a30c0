// Stand-in for the host platform: one declaration of a variable list (name, optional address, type
// and comment), with its flags and scope.
namespace _3S.ElreVia.VarDeclObject
{
    public interface IVarDeclaration
    {
        string Name { get; }

        string Address { get; }

        string Type { get; }

        string Comment { get; }
    }

    [System.Flags]
    public enum VarDeclarationFlags
    {
        None = 0,
        Retain = 1,
        Persistent = 2,
        PersistentSet = 4
    }

    public enum VarDeclarationScope
    {
        Global,
        Application,
        Library
    }
}
