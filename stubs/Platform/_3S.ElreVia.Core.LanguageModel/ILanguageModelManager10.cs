// Stand-in for the host platform: the language model manager that finds the signature of an object.
namespace _3S.ElreVia.Core.LanguageModel
{
    public interface ILanguageModelManager10 : ILanguageModelManager
    {
        /// <summary>The signature of the object (a POU or variable list) in the precompile context of its application; null for none.</summary>
        ISignature FindSignature(System.Guid objectGuid, out IPreCompileContext precompileContext);
    }
}
