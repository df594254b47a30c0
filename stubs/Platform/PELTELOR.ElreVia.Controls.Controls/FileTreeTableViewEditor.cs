// Stand-in for the host platform: the editor that picks a file in the open-file dialog.
using System;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.Controls.Controls
{
    public class FileTreeTableViewEditor : ITreeTableViewEditor
    {
        private readonly string _stFilter;
        private readonly string _stTitle;
        private string _stResult;

        public FileTreeTableViewEditor(string stFilter, string stTitle, Guid guidDialogState)
        {
            _stFilter = stFilter;
            _stTitle = stTitle;
        }

        public Control BeginEdit(TreeTableViewNode node, int nColumnIndex, char cImmediate, ref bool bEditComplete)
        {
            using (OpenFileDialog dlg = new OpenFileDialog { Filter = _stFilter, Title = _stTitle })
                _stResult = dlg.ShowDialog() == DialogResult.OK ? dlg.FileName : null;
            bEditComplete = true;
            return null;
        }

        public object AcceptEdit(TreeTableViewNode node, Control control) => _stResult;

        public bool OneClickEdit(TreeTableViewNode node, int nColumnIndex) => true;
    }
}
