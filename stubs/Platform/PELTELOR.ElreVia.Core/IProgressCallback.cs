// Stand-in for the host platform: the progress bar of a lengthy operation, as the PELTELOR plug-ins see it; one
// with the _3S platform's.
namespace PELTELOR.ElreVia.Core
{
    public interface IProgressCallback : _3S.ElreVia.Utilities.IProgressCallback
    {
    }
}
