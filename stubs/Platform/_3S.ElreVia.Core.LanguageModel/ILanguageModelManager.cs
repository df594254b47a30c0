// Stand-in for the host platform: the language model manager that compiles applications, scans IEC text and converts IEC literals.
using System;

namespace _3S.ElreVia.Core.LanguageModel
{
    public interface ILanguageModel
    {
        IScanner CreateScanner(string stText, bool bVerbatimPragmas, bool bVerbatimComments, bool bVerbatimWhitespaces, bool bEnableIncrementalCompile);

        void AddPou(ILMPOU pou);

        void AddGlobalVariableList(ILMGlobVarlist gvl);
    }

    public interface ILanguageModelManager : ILanguageModel
    {
        event CompileEventHandler BeforeCompile;

        event CompileEventHandler AfterCompile;
        /// <summary>Raised during a compile, after the regular language models, for the late ones.</summary>
        event AddLanguageModelEventHandler AddLateLanguageModel;

        void PutLanguageModel(ILanguageModelProvider provider, bool bUpdateNow);

        void RemoveLanguageModelOfObject(int nProjectHandle, System.Guid objectGuid);
        IConverterFromIEC GetConverterFromIEC();

        IConverterToIEC GetConverterToIEC(bool fConvert, bool bMessage, DisplayMode eDisplayMode);

        IParser CreateParser(IScanner scanner);

        ICompileContext GetCompileContext(System.Guid applicationGuid);

        IVarRef GetVarReference(Guid applicationGuid, string stExpression);

        IVarRef[] GetAllVarReferences(string stInstancePath, string[] filter);
        IPreCompileContext GetPrecompileContext(System.Guid applicationGuid);
        IScope CreateScope(ISignature signature, System.Guid applicationGuid);

        /// <summary>The precompiled signatures of all applications.</summary>
        ISignature[] AllPrecompiledSignatures(bool includeLibraries, bool includeHidden);
    }
}
