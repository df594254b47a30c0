// Stand-in for the host platform: the declaration embedded in a POU or a variable list.
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.VarDeclObject
{
    public interface IVarDeclObject : IEmbeddedObject
    {
        string GetContentString(ref long nPosition, ref int nLength, bool bWord);

        string GetPositionText(long nPosition);

        void HandleRenamed();

        string GetDeclarationSnippet();
    }
}
