// Stand-in for the host platform: the language model manager as the visual editor is handed it.
namespace PELTELOR.ElreVia.Core.LanguageModel
{
    public interface ILanguageModelManager17 : ILanguageModelManager
    {
        /// <summary>Whether the object is left out of the build.</summary>
        bool IsExcludedFromBuild(int nProjectHandle, System.Guid objectGuid);

        /// <summary>Drops what was compiled for the object (it is put again from its provider).</summary>
        void RemoveLanguageModelOfObject(int nProjectHandle, System.Guid objectGuid);
    }
}
