// Stand-in for the host platform: the language model manager's first members, which every later version carries
// (the visual editor looks up its interface's signature and hands its changed interface in).
namespace PELTELOR.ElreVia.Core.LanguageModel
{
    public interface ILanguageModelManager
    {
        /// <summary>The signature of the object, looked up in the context given (a new one where none is).</summary>
        ISignature FindSignature(System.Guid objectGuid, ref IPreCompileContext precompileContext);

        /// <summary>Takes the language model the provider gives (now, or with the next update).</summary>
        void PutLanguageModel(ILanguageModelProvider provider, bool bUpdateNow);
    }
}
