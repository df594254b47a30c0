// Stand-in for the host platform: a service the visualisation plug-ins are handed; no member of it is called yet.
namespace PELTELOR.ElreVia.VisualElemRepository.Profiles
{
    public interface IFontDownloadInfoSet
    {
    }
}
