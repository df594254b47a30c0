// Stand-in for the host platform: a declaration that variables are declared in and removed from by name.
namespace _3S.ElreVia.VarDeclObject
{
    public interface IVarDeclObject2 : IVarDeclObject
    {
        void Declare(IVarDeclaration declaration);

        void RemoveDeclaration(string stName);
    }
}
