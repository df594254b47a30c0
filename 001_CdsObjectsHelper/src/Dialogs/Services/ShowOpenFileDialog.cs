using System;
using System.Windows.Forms;
using _3S.ElreVia.Core.Components;

namespace CdsObjectsHelper.Dialogs.Services
{
    /// <summary>
    /// Shows the open-file dialog; a cancelled dialog leaves its file name empty, so the reader sees
    /// no file.
    /// </summary>
    [TypeGuid("{5b7e2c1a-9d43-4f86-a0e5-3c18b6d94f27}")]
    internal class ShowOpenFileDialog : IShowOpenFileDialog
    {
        public TResult Execute<TResult>(Action<OpenFileDialog> setup, Func<OpenFileDialog, TResult> result)
        {
            using (var dialog = new OpenFileDialog())
            {
                setup(dialog);
                dialog.ShowDialog();
                return result(dialog);
            }
        }
    }
}
