// Stand-in for the host platform: the progress of a lengthy operation. It keeps the current task
// and item; Abort marks it aborting while it is abortable.
namespace _3S.ElreVia.Utilities
{
    public class ProgressCallback : IProgressCallback2
    {
        public bool Abortable { get; set; }

        public bool Aborting { get; private set; }

        public string Task { get; private set; }

        public string Item { get; private set; }

        public int Progress { get; private set; }

        public bool Finished { get; private set; }

        public void NextTask(string stTask, int nTotalItems, string stUnit)
        {
            Task = stTask;
            Progress = 0;
        }

        public void TaskProgress(string stItem)
        {
            TaskProgress(stItem, 1);
        }

        public void TaskProgress(string stItem, int nCompletedItems)
        {
            Item = stItem;
            Progress += nCompletedItems;
        }

        public void TaskProgressAbsolute(string stItem, int nAbsoluteProgress)
        {
            Item = stItem;
            Progress = nAbsoluteProgress;
        }

        public void Abort()
        {
            if (Abortable)
                Aborting = true;
        }

        public void Finish()
        {
            Finished = true;
        }
    }
}
