// Stand-in for the host platform: the engine as the visualisation plug-ins see it, with the temporary file service.
namespace PELTELOR.ElreVia.Core
{
    public interface IEngine9 : IEngine7
    {
        ITemporaryFileService TemporaryFileService { get; }

        IOEMCustomization OEMCustomization { get; }

        ICommandManager CommandManager { get; }

        /// <summary>Starts a lengthy operation; its progress shows until it is finished.</summary>
        IProgressCallback StartLengthyOperation();

        Views.IEditorManager EditorManager { get; }

        /// <summary>Has the object's language model made again.</summary>
        void UpdateLanguageModel(int nProjectHandle, System.Guid objectGuid);
    }
}
