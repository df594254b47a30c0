// Stand-in for the host platform: the progress bar of a lengthy operation, which the user may abort.
namespace _3S.ElreVia.Utilities
{
    public interface IProgressCallback
    {
        bool Abortable { get; set; }

        bool Aborting { get; }

        void NextTask(string stTask, int nTotalItems, string stUnit);

        void TaskProgress(string stItem);

        void TaskProgress(string stItem, int nCompletedItems);

        void Finish();
    }

    public interface IProgressCallback2 : IProgressCallback
    {
        void TaskProgressAbsolute(string stItem, int nAbsoluteProgress);
    }
}
