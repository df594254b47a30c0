/*
 * One row of the command editor table, holding a command name and two parameter strings shown in
 * columns 0, 1 and 2. The row is a leaf: it reports no children, and its parent is the model's
 * sentinel. Edits arrive through SetValue, which stores the string and, only when the value
 * differs, asks the model to raise its change event with this row's index. The command column is
 * read-only, while both parameter columns are editable, and any other column index throws
 * ArgumentOutOfRangeException.
 */
namespace PELTELOR.ElreVia.VisualElem
{
    #region Imports

    using System;
    using PELTELOR.ElreVia.Controls.Controls;

    #endregion

    internal class ExecuteCommandNode : ITreeTableNode
    {
        private ExecuteCommandModel _model;
        private string _stCommand;
        private string _stParam1;
        private string _stParam2;

        private const int COLUMNINDEX_COMMAND = 0;
        private const int COLUMNINDEX_PARAM1 = 1;
        private const int COLUMNINDEX_PARAM2 = 2;

        /// <summary>
        /// The command and first parameter must be non-null, while the second parameter is stored
        /// as given, null included. The shorter constructors fill in missing parameters with empty
        /// strings.
        /// </summary>
        public ExecuteCommandNode(ExecuteCommandModel model, string stCommand, string stParam1, string stParam2)
        {
            if (model == null)
                throw new ArgumentNullException("model");
            if (stCommand == null)
                throw new ArgumentNullException("stCommand");
            if (stParam1 == null)
                throw new ArgumentNullException("stParam1");

            _model = model;
            _stCommand = stCommand;
            _stParam1 = stParam1;
            _stParam2 = stParam2;
        }

        public ExecuteCommandNode(ExecuteCommandModel model, string stCommand, string stParam1)
            : this(model, stCommand, stParam1, string.Empty)
        {
        }

        public ExecuteCommandNode(ExecuteCommandModel model, string stCommand)
            : this(model, stCommand, string.Empty)
        {
        }

        public string Command
        {
            get { return _stCommand; }
        }

        public string Param1
        {
            get { return _stParam1; }
        }

        public string Param2
        {
            get { return _stParam2; }
        }

        private ExecuteCommandModel Model
        {
            get { return _model; }
        }

        /// <summary>
        /// True when the first parameter is blank after trimming; the second parameter is not
        /// considered.
        /// </summary>
        public bool IsEmpty
        {
            get { return _stParam1.Trim().Length == 0; }
        }

        #region ITreeTableNode Members

        public bool HasChildren
        {
            get { return false; }
        }

        public int ChildCount
        {
            get { return 0; }
        }

        public object GetValue(int nColumnIndex)
        {
            switch (nColumnIndex)
            {
                case COLUMNINDEX_COMMAND:
                    return _stCommand;
                case COLUMNINDEX_PARAM1:
                    return _stParam1;
                case COLUMNINDEX_PARAM2:
                    return _stParam2;
                default:
                    throw new ArgumentOutOfRangeException("nColumnIndex");
            }
        }

        /// <summary>
        /// Assigns in every case and reports whether the value differed, so an unchanged edit
        /// raises no event.
        /// </summary>
        private bool SafeSetStringValue(string stNewValue, ref string stDataValue)
        {
            bool bChanged = stNewValue != stDataValue;
            stDataValue = stNewValue;
            return bChanged;
        }

        /// <summary>
        /// Rejects null, and a non-string value fails at the cast. An unknown column throws before
        /// anything is stored.
        /// </summary>
        public void SetValue(int nColumnIndex, object value)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            bool bChanged;
            switch (nColumnIndex)
            {
                case COLUMNINDEX_COMMAND:
                    bChanged = SafeSetStringValue((string)value, ref _stCommand);
                    break;
                case COLUMNINDEX_PARAM1:
                    bChanged = SafeSetStringValue((string)value, ref _stParam1);
                    break;
                case COLUMNINDEX_PARAM2:
                    bChanged = SafeSetStringValue((string)value, ref _stParam2);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("nColumnIndex");
            }

            if (bChanged)
            {
                RaiseValueChanged();
            }
        }

        /// <summary>
        /// As a leaf node, it has no child to look up, swap or return.
        /// </summary>
        public int GetIndex(ITreeTableNode node)
        {
            return -1;
        }

        public void SwapChildren(int nIndex1, int nIndex2)
        {
        }

        public ITreeTableNode GetChild(int nIndex)
        {
            return null;
        }

        public bool IsEditable(int nColumnIndex)
        {
            switch (nColumnIndex)
            {
                case COLUMNINDEX_COMMAND:
                    return false;
                case COLUMNINDEX_PARAM1:
                case COLUMNINDEX_PARAM2:
                    return true;
                default:
                    throw new ArgumentOutOfRangeException("nColumnIndex");
            }
        }

        public ITreeTableNode Parent
        {
            get { return Model.Sentinel; }
        }

        #endregion

        /// <summary>
        /// This row's position among the sentinel's children, carried in change events.
        /// </summary>
        private int Index
        {
            get { return Model.Sentinel.GetIndex(this); }
        }

        /// <summary>
        /// The event arguments carry a null parent together with this row's index and the row
        /// itself.
        /// </summary>
        private TreeTableModelEventArgs CreateEventArgs()
        {
            ITreeTableNode parentNode = null;
            return new TreeTableModelEventArgs(parentNode, Index, this);
        }

        private void RaiseValueChanged()
        {
            Model.RaiseValueChanged(CreateEventArgs());
        }
    }
}
