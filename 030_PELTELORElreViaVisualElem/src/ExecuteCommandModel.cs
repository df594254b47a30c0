/*
 * A tree-table model behind the command editor, with three text columns: command, first parameter
 * and second parameter. Each row is an ExecuteCommandNode placed directly under the sentinel root.
 * Load rebuilds the rows from an ExecuteCommandList, and node edits come back through
 * RaiseValueChanged to raise CommandValueChanged. A nesting counter driven by BeginUpdate and
 * EndUpdate mutes that event while rows are rebuilt.
 */
namespace PELTELOR.ElreVia.VisualElem
{
    #region Imports

    using System;
    using System.Windows.Forms;
    using PELTELOR.ElreVia.Controls.Controls;

    #endregion

    internal class ExecuteCommandModel : AbstractTreeTableModel
    {
        /// <summary>
        /// Nesting depth of BeginUpdate calls; CommandValueChanged fires only while it is zero.
        /// </summary>
        private int _nUpdateCount;
        private bool _bReadOnly;

        public ExecuteCommandModel()
        {
            UnderlyingModel.AddColumn(Strings.CommandColumn_Title, HorizontalAlignment.Left, LabelTreeTableViewRenderer.NormalString, TextBoxTreeTableViewEditor.TextBox, true);
            UnderlyingModel.AddColumn(Strings.FirstParam_Title, HorizontalAlignment.Left, LabelTreeTableViewRenderer.NormalString, TextBoxTreeTableViewEditor.TextBox, true);
            UnderlyingModel.AddColumn(Strings.SecondParam_Title, HorizontalAlignment.Left, LabelTreeTableViewRenderer.NormalString, TextBoxTreeTableViewEditor.TextBox, true);
        }

        /// <summary>
        /// Stored and returned only; nothing in this class reads it.
        /// </summary>
        public bool ReadOnly
        {
            get { return _bReadOnly; }
            set { _bReadOnly = value; }
        }

        public void RaiseValueChanged(TreeTableModelEventArgs e)
        {
            OnCommandValueChanged(e);
        }

        public void BeginUpdate()
        {
            _nUpdateCount++;
        }

        public void EndUpdate()
        {
            // Clamped at zero so that an unmatched call cannot drive the counter negative, which
            // would mute the event for good.
            _nUpdateCount = Math.Max(0, _nUpdateCount - 1);
        }

        public ExecuteCommandNode Insert(int index, string stCommand, string stParam1, string stParam2)
        {
            ExecuteCommandNode node = new ExecuteCommandNode(this, stCommand, stParam1, stParam2);
            UnderlyingModel.InsertRootNode(index, node);
            return node;
        }

        public void Remove(int nIndex)
        {
            UnderlyingModel.RemoveRootNode(nIndex);
        }

        public void Remove(ExecuteCommandNode node)
        {
            ITreeTableNode treeNode = node;
            UnderlyingModel.RemoveRootNode(treeNode);
        }

        /// <summary>
        /// Returns an empty string; nothing is serialized here.
        /// </summary>
        public string Save()
        {
            return string.Empty;
        }

        /// <summary>
        /// Inside an update block, removes every row and then appends one row per item in list
        /// order. A null list leaves the current rows as they are, and finally ensures the counter
        /// is decremented even if an insertion throws.
        /// </summary>
        public void Load(ExecuteCommandList eco)
        {
            try
            {
                BeginUpdate();
                if (eco != null)
                {
                    while (Sentinel.ChildCount > 0)
                    {
                        Remove(0);
                    }

                    for (int i = 0; i < eco.Count; ++i)
                    {
                        ExecuteCommandItem item = eco[i];
                        Insert(Sentinel.ChildCount, item.Command, item.Parameter1, item.Parameter2);
                    }
                }
            }
            finally
            {
                EndUpdate();
            }
        }

        /// <summary>
        /// Suppressed while any update block is open, and skipped when no handler is attached.
        /// </summary>
        protected void OnCommandValueChanged(EventArgs e)
        {
            if (_nUpdateCount == 0 && CommandValueChanged != null)
            {
                CommandValueChanged(this, e);
            }
        }

        public event EventHandler CommandValueChanged;
    }
}
