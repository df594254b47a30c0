// Stand-in for the host platform: the progress of a lengthy operation as the engine hands it out
// (StartLengthyOperation); the utilities' progress callback extends it.
namespace _3S.ElreVia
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
}
