// Stand-in for the host platform: the progress bar of a lengthy operation, which the user may abort.
namespace _3S.ElreVia.Utilities
{
    public interface IProgressCallback : _3S.ElreVia.IProgressCallback
    {
    }

    public interface IProgressCallback2 : IProgressCallback
    {
        void TaskProgressAbsolute(string stItem, int nAbsoluteProgress);
    }
}
