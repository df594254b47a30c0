// Stand-in for the host platform: an object that hands the language model manager its generated code, as language
// model XML or (newer) as a structured language model built with the builder the manager gives it.
using System.Collections.Generic;

namespace PELTELOR.ElreVia.Core.LanguageModel
{
    /// <summary>A structured language model an object hands the manager.</summary>
    public interface ILanguageModel
    {
        void AddPou(ILMPOU pou);

        IEnumerable<ILMPOU> Pous { get; }

        IEnumerable<ILMGlobVarlist> GlobalVariableLists { get; }

        void AddGlobalVariableList(ILMGlobVarlist globalVariableList);

        IEnumerable<ILMDataType> DataTypes { get; }

        void AddDataType(ILMDataType dataType);
    }

    public interface ILanguageModelProvider
    {
        string GetLanguageModel();
    }

    public interface ILanguageModelProvider2 : ILanguageModelProvider
    {
        /// <summary>Whether the object needs its place (application, project) to give its code.</summary>
        bool NeedsContextForLanguageModelProvision { get; }

        /// <summary>The code, with the code tables it fills.</summary>
        string GetLanguageModel2(out List<List<string>> codeTables);
    }

    public interface ILanguageModelProvider3 : ILanguageModelProvider2
    {
    }

    public interface IStructuredLanguageModelProvider : ILanguageModelProvider
    {
        ILanguageModel GetStructuredLanguageModel(ILanguageModelBuilder lmbuilder);
    }

    /// <summary>A provider that may first give only a stub of its code, and the complete code when asked for it.</summary>
    public interface IStructuredLanguageModelProviderDelayedSupport
    {
        ILanguageModel GetStructuredLanguageModel(ILanguageModelBuilder lmbuilder, bool completeLanguageModel);
    }
}
