// Stand-in for the host platform: the engine as the visualisation plug-ins see it, with the temporary file service.
namespace PELTELOR.ElreVia.Core
{
    public interface IEngine9 : IEngine7
    {
        ITemporaryFileService TemporaryFileService { get; }

        IOEMCustomization OEMCustomization { get; }

        ICommandManager CommandManager { get; }
    }
}
