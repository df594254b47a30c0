/*
 * Adapts the tree-table cell renderer and cell editor of the parameter list to read-only
 * parameters. Both look up the model node behind a view node and check ParamNNode.ReadOnly. The
 * renderer then draws the text grey, and the editor refuses to open an edit control. Other nodes
 * fall through to the base behaviour, and each class offers a shared instance through a static
 * property that hides the base one.
 */
using System.Drawing;
using System.Windows.Forms;
using _3S.ElreVia.Controls.Controls;

namespace _3S.ElreVia.DeviceEditorCIP
{
    /// <summary>
    /// Text cells of the parameter list: the cells of a parameter that is read-only are greyed.
    /// </summary>
    public class MyLabelTreeTableViewRenderer : LabelTreeTableViewRenderer
    {
        /// <summary>
        /// Shared instance without path ellipses, returned by NormalString.
        /// </summary>
        private static ITreeTableViewRenderer s_normalString = new MyLabelTreeTableViewRenderer(false);

        public MyLabelTreeTableViewRenderer(bool bPathEllipses)
            : base(bPathEllipses)
        {
        }

        public new static ITreeTableViewRenderer NormalString
        {
            get { return s_normalString; }
        }

        protected override Brush GetForeColorBrush(TreeTableViewNode node, int nColumnIndex)
        {
            // Nodes whose model node is not a ParamNNode get the base colour.
            ParamNNode paramNode = node.View.GetModelNode(node) as ParamNNode;
            if (paramNode != null && paramNode.ReadOnly)
                return new SolidBrush(SystemColors.GrayText);
            return base.GetForeColorBrush(node, nColumnIndex);
        }
    }

    /// <summary>
    /// Choice and number cells of the parameter list: a parameter that is read-only opens no edit.
    /// </summary>
    public class MyGenericCellTreeTableViewEditor : GenericCellTreeTableViewEditor, ITreeTableViewEditor
    {
        private static ITreeTableViewEditor s_silent = new MyGenericCellTreeTableViewEditor(true);

        public MyGenericCellTreeTableViewEditor(bool bSilent)
            : base(bSilent)
        {
        }

        public new static ITreeTableViewEditor Silent
        {
            get { return s_silent; }
        }

        /// <summary>
        /// Implemented explicitly so that calls through ITreeTableViewEditor reach this check
        /// first. For a read-only parameter it reports the edit as complete and returns no control;
        /// otherwise it hands over to the inherited BeginEdit.
        /// </summary>
        Control ITreeTableViewEditor.BeginEdit(TreeTableViewNode node, int nColumnIndex, char cImmediate, ref bool bEditComplete)
        {
            ParamNNode paramNode = node.View.GetModelNode(node) as ParamNNode;
            if (paramNode != null && paramNode.ReadOnly)
            {
                bEditComplete = true;
                return null;
            }
            return BeginEdit(node, nColumnIndex, cImmediate, ref bEditComplete);
        }
    }
}
