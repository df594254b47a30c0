// Stand-in for the host platform: the language model manager that compiles applications.
using System;

namespace _3S.ElreVia.Core.LanguageModel
{
    public interface ILanguageModelManager
    {
        event CompileEventHandler BeforeCompile;

        event CompileEventHandler AfterCompile;

        IScanner CreateScanner(string stText, bool bIncludeComments, bool bIncludePragmas, bool bIncludeWhitespace, bool bIncludeEndOfLine);

        IVarRef GetVarReference(Guid applicationGuid, string stExpression);

        IVarRef[] GetAllVarReferences(string stInstancePath, string[] filter);
    }
}
