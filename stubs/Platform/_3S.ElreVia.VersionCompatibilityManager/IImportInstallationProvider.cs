// Stand-in for the host platform: a plug-in's answer whether an older installation exists whose
// settings the host may import, with its version and root folder.
namespace _3S.ElreVia.VersionCompatibilityManager
{
    public interface IImportInstallationProvider
    {
        bool SupportsImport { get; }

        bool GetInstallationInformation(out string stVersionDisplayName, out string stInstallationRootPath);
    }
}
