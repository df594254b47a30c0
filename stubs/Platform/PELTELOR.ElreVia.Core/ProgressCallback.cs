// Stand-in for the host platform: the progress of a lengthy operation as the PELTELOR plug-ins are handed it;
// the same as the utilities' one.
namespace PELTELOR.ElreVia.Core
{
    public class ProgressCallback : _3S.ElreVia.Utilities.ProgressCallback, IProgressCallback
    {
    }
}
