using System;
using System.Windows.Forms;
using System.Drawing;
using PELTELOR.ElreVia.Controls;
using PELTELOR.ElreVia.Controls.Controls;
using PELTELOR.ElreVia.VisualObject;
using PELTELOR.ElreVia.Core.LanguageModel;

namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>
    /// Implements a tree node for the dialog visualisation element's parameter list
    /// </summary> 
    internal sealed class DialogParameterTreeTableNode : ITreeTableNode
    {
        #region fields

        /// <summary>
        /// Column index of the names of the parameters
        /// </summary>
        private const int COLIDX_NAME = 0;
        /// <summary>
        /// Column index of the types of the parameters
        /// </summary>
        private const int COLIDX_TYPE = 1;
        /// <summary>
        /// Column index of the values of the parameters
        /// </summary>
        internal const int COLIDX_VALUE = 2;

        /// <summary>
        /// Icons for the name column, one per parameter kind; loaded once per type by the static
        /// constructor and shared by all nodes.
        /// </summary>
        private static readonly Image s_imageVarInOut;
        private static readonly Image s_imageVarInput;
        private static readonly Image s_imageVarOutput;
        private static readonly Image s_imageVar;
        private static readonly Image s_imageVarInOutDialog;

        private IVisualInterfaceVariable _visualInterfaceVariable;
        private string m_stValue;
        private ITreeTableModel _owningModel;

        #endregion

        #region constructors

        /// <summary>
        /// Each icon is turned into a Bitmap from its handle, so the images exist before any node
        /// paints the name column.
        /// </summary>
        static DialogParameterTreeTableNode()
        {

            System.Drawing.Icon icon_imageVarInOut = APEnvironment.Engine.ResourceManager.GetIcon(typeof(DialogParameterTreeTableNode), "PELTELOR.ElreVia.VisualElem.Resources.VarInOutSmall.ico");
            System.Drawing.Icon icon_imageVarInput = APEnvironment.Engine.ResourceManager.GetIcon(typeof(DialogParameterTreeTableNode), "PELTELOR.ElreVia.VisualElem.Resources.VarInputSmall.ico");
            System.Drawing.Icon icon_imageVarOutput = APEnvironment.Engine.ResourceManager.GetIcon(typeof(DialogParameterTreeTableNode), "PELTELOR.ElreVia.VisualElem.Resources.VarOutputSmall.ico");
            System.Drawing.Icon icon_imageVar = APEnvironment.Engine.ResourceManager.GetIcon(typeof(DialogParameterTreeTableNode), "PELTELOR.ElreVia.VisualElem.Resources.VarSmall.ico");
            System.Drawing.Icon icon_imageVarInOutDialog = APEnvironment.Engine.ResourceManager.GetIcon(typeof(DialogParameterTreeTableNode), "PELTELOR.ElreVia.VisualElem.Resources.VarInOutDialog.ico");
            // Bitmap.FromHicon copies the icon's handle into a new image, so the icon itself is
            // not stored in the fields.
            s_imageVarInOut = System.Drawing.Bitmap.FromHicon(icon_imageVarInOut.Handle);
            s_imageVarInput = System.Drawing.Bitmap.FromHicon(icon_imageVarInput.Handle);
            s_imageVarOutput = System.Drawing.Bitmap.FromHicon(icon_imageVarOutput.Handle);
            s_imageVar = System.Drawing.Bitmap.FromHicon(icon_imageVar.Handle);
            s_imageVarInOutDialog = System.Drawing.Bitmap.FromHicon(icon_imageVarInOutDialog.Handle);
        }

        /// <summary>
        /// Constructs a DialogParameterTreeTableNode item with the specified parameters.
        /// </summary>
        /// <param name="visualInterfaceVariable">Wrapped visual interface variable.</param>
        /// <param name="owningModel">Parent model.</param>
        internal DialogParameterTreeTableNode(IVisualInterfaceVariable visualInterfaceVariable,
            ITreeTableModel owningModel)
        {
            // Neither argument is checked; the variable is used by every getter and the model by
            // SetValue, so both must be non-null for those to work.
            _visualInterfaceVariable = visualInterfaceVariable;
            _owningModel = owningModel;
        }

        #endregion

        #region interface to the node's dialog instance
        /// <summary>
        /// Gets the name of the parameter in the dialog instance.
        /// </summary>
        internal string ParameterName
        {
            get
            {
                // Prefers OrgName when the richer interface is present, so the dialog keeps
                // showing the name the parameter was declared with.
                string stName = null;

                if (_visualInterfaceVariable is IVisualInterfaceVariable1)
                {
                    // If IVisualInterfaceVariable1 interface is available use
                    // the original name.
                    stName = ((IVisualInterfaceVariable1)_visualInterfaceVariable).OrgName;
                }
                else
                {
                    // Otherwise use the current name.
                    stName = _visualInterfaceVariable.Name;
                }
                return stName;
            }
        }

        internal Operator ParameterType
        {
            get { return _visualInterfaceVariable.VariableType; }
        }

        /// <summary>
        /// The entered value of the parameter; never returns null, an unset value reads as an empty
        /// string.
        /// </summary>
        internal string ParameterValue
        {
            get
            {
                // Null means nothing has been entered yet; callers see string.Empty instead, so
                // the value column never shows null.
                if (m_stValue == null)
                {
                    return string.Empty;
                }
                return m_stValue;
            }
            set
            {
                m_stValue = value;
            }
        }
        #endregion

        #region ITreeTableNode Members

        #region children

        /// <summary>
        /// Returns true for every node which has child nodes.
        /// </summary>
        public bool HasChildren
        {
            // Parameter rows form a flat list, so every child member answers as a leaf with no
            // children.
            get { return false; }
        }

        /// <summary>
        /// Number of child nodes. Needed by the ITreeTableModel to build a structured table.
        /// </summary>
        public int ChildCount
        {
            get { return 0; }
        }

        /// <summary>
        /// Retrieves a specified child of a specified node. Needed by the ITreeTableModel to buid a structured table.
        /// </summary>
        /// <param name="nIndex">The index of the child. Must be between 0 and GetChildCount - 1</param>
        /// <returns>
        /// Return the requested child node.
        /// </returns>
        public ITreeTableNode GetChild(int nIndex)
        {
            // There are no children, so any index gets null.
            return null;
        }

        /// <summary>
        /// Gets the index of a specified child node. If this node has no node matching the specified node, it returns -1.
        /// </summary>
        /// <param name="node">The child node.</param>
        /// <returns>
        /// Returns the index or -1 if the specified node could not be found.
        /// </returns>
        public int GetIndex(ITreeTableNode node)
        {
            return -1;
        }

        #endregion

        #region column handling

        /// <summary>
        /// Returns a node's value.
        /// </summary>
        /// <param name="nColumnIndex">The index of the desired column.</param>
        /// <returns>
        /// Returns the desired value.
        /// </returns>
        public object GetValue(int nColumnIndex)
        {
            // Column 0 gives an icon-and-label cell, column 1 the declared type, column 2 the
            // entered value.
            object value = null;

            switch (nColumnIndex)
            {
                case COLIDX_NAME:
                    // Stays null for any VariableType not listed below, and the cell then shows
                    // the name with no icon.
                    Image icon = null;

                    switch (_visualInterfaceVariable.VariableType)
                    {
                        case Operator.VarInput:
                            icon = s_imageVarInput;
                            break;
                        case Operator.VarInOutDialog:
                            icon = s_imageVarInOutDialog;
                            break;
                        case Operator.VarInOut:
                            icon = s_imageVarInOut;
                            break;
                        case Operator.VarOutput:
                            icon = s_imageVarOutput;
                            break;
                        case Operator.Var:
                            icon = s_imageVar;
                            break;
                    }

                    value = new IconLabelTreeTableViewCellData(icon, ParameterName);
                    break;

                case COLIDX_TYPE:
                    value = _visualInterfaceVariable.Type;
                    break;

                case COLIDX_VALUE:
                    value = ParameterValue;
                    break;

                // An unknown column shows "???" instead of throwing, so a wrong column index shows
                // up on screen.
                default:
                    value = "???";
                    break;
            }

            return value;
        }

        /// <summary>
        /// Determines whether the value of the node at the specified column is allowed to be changed.
        /// </summary>
        /// <param name="nColumnIndex">The index of the desired column.</param>
        /// <returns>
        /// Returns true if the value of the node at the specified column is editable; otherwise, false.
        /// </returns>
        public bool IsEditable(int nColumnIndex)
        {
            // Only the value column (containing current values of parameters) is editable
            return (nColumnIndex == COLIDX_VALUE);
        }

        #endregion

        #region parent

        /// <summary>
        /// Returns the parent item or null for the root node.
        /// </summary>
        public ITreeTableNode Parent
        {
            // Every node is a top-level row of the model, so there is never a parent.
            get { return null; }
        }

        /// <summary>
        /// Sets a node's value.
        /// </summary>
        /// <param name="nColumnIndex">The index of the desired column.</param>
        /// <param name="value">The value to be set.</param>
        public void SetValue(int nColumnIndex, object value)
        {
            // Only strings written to the value column are taken; anything else, including null,
            // is ignored without raising a change.
            if ((nColumnIndex == COLIDX_VALUE) && (value != null) && (value is string))
            {
                m_stValue = (string)value;
                // Tells the owning model this row changed, so the view redraws and listeners see
                // the new value.
                _owningModel.RaiseChanged(new TreeTableModelEventArgs(null, -1, this));
            }
        }
        #endregion

        /// <summary>
        /// No children, so swapping has nothing to do.
        /// </summary>
        public void SwapChildren(int nIndex1, int nIndex2)
        {
        }
        #endregion
    }
}
