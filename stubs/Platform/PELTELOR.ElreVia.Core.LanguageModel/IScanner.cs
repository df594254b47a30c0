// Stand-in for the host platform: scanner, parser and the language model manager.
namespace PELTELOR.ElreVia.Core.LanguageModel
{
    public interface IToken
    {
        TokenType Type { get; }
        int SourceOffset { get; }
        int Length { get; }
        /// <summary>The token's offset in the scanned source.</summary>
        int PositionOffset { get; }
    }

    public interface IScanner
    {
        bool AllowMultipleUnderlines { get; set; }
        bool IncludeComments { get; set; }
        bool IncludePragmas { get; set; }
        bool IncludeWhitespaces { get; set; }
        bool IncludeEndOfLines { get; set; }
        void Initialize(string stSource);
        TokenType GetNext(ref IToken token);
        Operator GetOperator(IToken token);
        string GetTokenText(IToken token);
    }

    public interface IScanner2 : IScanner
    {
        TokenType GetNext(out IToken token);
    }

    public interface IParser
    {
        ISequenceStatement ParseStatement();
    }

    public interface IParser2 : IParser
    {
        IExpression ParseExpression();
    }

    public interface IParser3 : IParser2
    {
        IStatement ParseVariableDeclarationList();

        /// <summary>The signature a POU's declaration (header and VAR blocks) gives.</summary>
        ISignature ParseInterface();
    }

    public interface IParser4 : IParser3
    {
    }

    public interface ILanguageModelManager21 : ILanguageModelManager17
    {
        /// <summary>A scanner over the source; the flags say whether comments, pragmas, whitespace and line ends come as tokens.</summary>
        IScanner CreateScanner(string stSource, bool bIncludeComments, bool bIncludePragmas, bool bIncludeWhitespaces, bool bIncludeEndOfLines);
        IParser CreateParser(IScanner scanner);

        /// <summary>A typifier of the application's names, in the scope of the signature (-1: the application's).</summary>
        IExpressionTypifier CreateTypifier(System.Guid applicationGuid, int nScopeSignatureId, bool bFlag1, bool bFlag2);

        /// <summary>Drops the language model the object gave.</summary>
        void RemoveLanguageModelOfObject(int nProjectHandle, System.Guid objectGuid);

        /// <summary>Drops the language model the object gave, and where asked that of the objects below it.</summary>
        void RemoveLanguageModelOfObject(int nProjectHandle, System.Guid objectGuid, bool bIncludingSubObjects);

        /// <summary>Takes the language model the provider gives (now, or with the next update).</summary>
        void PutLanguageModel(ILanguageModelProvider provider, bool bUpdateNow);

        /// <summary>A converter writing values as IEC literals: typed (TYPE#value) where fConvert says so, integers in the display mode's base.</summary>
        IConverterToIEC GetConverterToIEC(bool fConvert, bool bMessage, DisplayMode eDisplayMode);

        event CompileEventHandler BeforeCompile;

        event System.EventHandler BeforeClearAll;

        event SimulationModeChangedEventHandler AfterSimulationModeChanged;

        event BeforeMessageOutputEventHandler BeforeMessageOutput;

        event FilterMessageOutputEventHandler FilterMessageOutput;

        event AfterMessageOutputEventHandler AfterMessageOutput;

        /// <summary>A builder of a new structured language model (for a provider that is asked for its textual model).</summary>
        ILanguageModelBuilder CreateLanguageModelBuilder();

        /// <summary>The compile context of the application.</summary>
        ICompileContext GetCompileContext(System.Guid applicationGuid);

        /// <summary>The signature of the object, looked up in the context given (a new one where none is).</summary>
        ISignature FindSignature(System.Guid objectGuid, ref IPreCompileContext precompileContext);

        /// <summary>The precompile context of the application: the signatures its code sees.</summary>
        IPreCompileContext GetPrecompileContext(System.Guid applicationGuid);

        /// <summary>The ids of the application's code and data as last compiled for download (empty before).</summary>
        void GetDownloadIds(System.Guid applicationGuid, ref System.Guid codeId, ref System.Guid dataId);
    }

    public interface ILanguageModelManager22 : ILanguageModelManager21
    {
        IExprement FindExpressionAtSourcePosition(ISourcePosition position, WhatToFind whatToFind, out IPreCompileContext context);
        IPreCompileContext GetPrecompileContextOfSignature(ISignature signature);
    }
}
