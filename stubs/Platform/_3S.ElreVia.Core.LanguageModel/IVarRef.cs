// Stand-in for the host platform: the reference to a variable of a compiled application, and the compile context it comes from.
namespace _3S.ElreVia.Core.LanguageModel
{
    public interface IVarRef
    {
        string Expression { get; }
    }

    public interface ICompileContext
    {
        System.Guid ApplicationGuid { get; }
    }
}
