// Stand-in for the host platform: the joined engine as the visualisation editor sees it (IEngine9), with the
// session's temporary file service.
namespace _3S.ElreVia.Core
{
    internal partial class Engine : PELTELOR.ElreVia.Core.IEngine9
    {
        private readonly PELTELOR.ElreVia.Core.TemporaryFileService _peltelorTemporaryFileService = new PELTELOR.ElreVia.Core.TemporaryFileService();

        PELTELOR.ElreVia.Core.ITemporaryFileService PELTELOR.ElreVia.Core.IEngine9.TemporaryFileService => _peltelorTemporaryFileService;

        PELTELOR.ElreVia.Core.IOEMCustomization PELTELOR.ElreVia.Core.IEngine9.OEMCustomization => (EngineOEMCustomization)OEMCustomization;
    }
}
