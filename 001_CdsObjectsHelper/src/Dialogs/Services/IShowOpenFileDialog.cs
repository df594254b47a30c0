namespace CdsObjectsHelper.Dialogs.Services
{
    public interface IShowOpenFileDialog
    {
        /// <summary>
        /// Shows an open-file dialog set up by <paramref name="setup"/> and gives what
        /// <paramref name="result"/> reads from it once it is closed.
        /// </summary>
        TResult Execute<TResult>(System.Action<System.Windows.Forms.OpenFileDialog> setup, System.Func<System.Windows.Forms.OpenFileDialog, TResult> result);
    }
}
