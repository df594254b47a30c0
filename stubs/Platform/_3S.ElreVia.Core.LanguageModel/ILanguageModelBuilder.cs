// Stand-in for the host platform: the builder of structured language models (a model of one
// application with its POUs and global variable lists, their interfaces and bodies as snippets).
using System;

namespace _3S.ElreVia.Core.LanguageModel
{
    public interface ILanguageModelBuilder
    {
        ILanguageModel CreateLanguageModel(Guid applicationGuid, Guid deviceGuid);

        ILanguageModel CreateLanguageModel(Guid applicationGuid, Guid deviceGuid, Guid objectGuid, string name);

        ILMPOU CreatePou(string name, Guid objectGuid);

        ILMGlobVarlist CreateGlobVarlist(string name, Guid objectGuid);
    }

    /// <summary>The builder that parses declarations and ST code into sequences.</summary>
    public interface ILanguageModelBuilder3 : ILanguageModelBuilder
    {
        ISequenceStatement ParseInterfaceSnippet(string text, bool mergeVars);

        ISequenceStatement ParseSTSnippet(string text, bool mergeVars);
    }

    public interface ILanguageModelBuilder5 : ILanguageModelBuilder
    {
        IStatement ParseInterfaceSnippet(string text, bool isImplicit);

        ISequenceStatement ParseSTSnippet(string text, bool isImplicit);
    }

    /// <summary>The newer builder's name; the callers use the members of the fifth.</summary>
    public interface ILanguageModelBuilder6 : ILanguageModelBuilder5
    {
    }

    /// <summary>A POU of a structured language model.</summary>
    public interface ILMPOU
    {
        /// <summary>The object the POU stands under (a method's function block); empty for a POU of its own.</summary>
        Guid ParentObjectGuid { get; set; }

        IStatement Interface { get; set; }

        ISequenceStatement Body { get; set; }
    }

    /// <summary>A global variable list of a structured language model.</summary>
    public interface ILMGlobVarlist
    {
        IStatement Interface { get; set; }
    }

    /// <summary>Code of a language model: the text it was parsed from.</summary>
    public interface IStatement
    {
        string Text { get; }
    }

    public interface ISequenceStatement : IStatement
    {
    }
}
