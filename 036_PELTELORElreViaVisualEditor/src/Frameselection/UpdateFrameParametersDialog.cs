namespace PELTELOR.ElreVia.VisualEditor.Frameselection
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using PELTELOR.ElreVia.Core.Objects;
    using PELTELOR.ElreVia.VisualElem;
    using PELTELOR.ElreVia.VisualObject;
    using APEnvironment = PELTELOR.ElreVia.VisualEditor.APEnvironment;
    using Utilities = PELTELOR.ElreVia.VisualEditor.Utilities;

    /// <summary>
    /// The dialog in which the parameters a frame hands the visualization it shows are given (written from its caller,
    /// the editor's frame selection, which shows it when the frame's one visualization has parameters to assign). The
    /// frame's node of that visualization is first brought up to the visualization's current interface; the dialog
    /// lists its parameters with their values, and closed with OK writes the values given into the node and into the
    /// frame's members of those parameters. Where there is nothing to assign (no parameter, or unless bShowAlways each
    /// has a value) it throws UpdateFrameParametersNothingToDoException instead of being shown.
    /// </summary>
    internal class UpdateFrameParametersDialog : Form
    {
        private readonly DataGridView _grid = new DataGridView();
        private readonly List<IBasicTypeNode> _parameters = new List<IBasicTypeNode>();
        private readonly IVisualElem6 _frame;

        public UpdateFrameParametersDialog(int nProjectHandle, Guid visuObjectGuid, bool bShowAlways, IMetaObjectStub mosFrameVisu, IVisualElem6 frame)
        {
            _frame = frame;
            IVisualizationNode node = FindNode(nProjectHandle, visuObjectGuid, frame);
            if (node == null)
                throw new UpdateFrameParametersNothingToDoException();
            IVisualizationNode4 node4 = node as IVisualizationNode4;
            if (node4 != null)
            {
                IVisualizationNode4 recent = node4.GetDuplicateWithRecentChildren(mosFrameVisu.ProjectHandle, Utilities.GetApplicationGuid(mosFrameVisu)) as IVisualizationNode4;
                if (recent != null)
                    node4.UpdateChildren(recent, frame);
            }
            bool bValueMissing = false;
            for (int i = 0; i < node.ChildCount; i++)
            {
                IBasicTypeNode parameter = node.GetChild(i) as IBasicTypeNode;
                if (parameter == null)
                    continue;
                _parameters.Add(parameter);
                bValueMissing |= parameter.Value == null || string.IsNullOrEmpty(parameter.Value.ToString());
            }
            if (_parameters.Count == 0 || (!bShowAlways && !bValueMissing))
                throw new UpdateFrameParametersNothingToDoException();

            Text = "Update Frame Parameters";
            FormBorderStyle = FormBorderStyle.Sizable;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(460, 300);

            _grid.Location = new Point(12, 12);
            _grid.Size = new Size(436, 240);
            _grid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _grid.AllowUserToAddRows = false;
            _grid.AllowUserToDeleteRows = false;
            _grid.RowHeadersVisible = false;
            _grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            _grid.Columns.Add("Name", "Name");
            _grid.Columns.Add("Type", "Type");
            _grid.Columns.Add("Value", "Value");
            _grid.Columns[0].ReadOnly = true;
            _grid.Columns[1].ReadOnly = true;
            foreach (IBasicTypeNode parameter in _parameters)
                _grid.Rows.Add(parameter.Name, parameter.Type != null ? parameter.Type.Name : string.Empty, parameter.Value != null ? parameter.Value.ToString() : string.Empty);

            Button ok = new Button();
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            ok.Location = new Point(292, 262);
            ok.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

            Button cancel = new Button();
            cancel.Text = "Cancel";
            cancel.DialogResult = DialogResult.Cancel;
            cancel.Location = new Point(373, 262);
            cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

            Controls.Add(_grid);
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>Closed with OK, the values given go into the parameters and the frame's members of them.</summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            if (DialogResult != DialogResult.OK)
                return;
            _grid.EndEdit();
            IVisualElemMemberProvider members = _frame as IVisualElemMemberProvider;
            for (int i = 0; i < _parameters.Count; i++)
            {
                object value = _grid.Rows[i].Cells[2].Value;
                string stValue = value != null ? value.ToString() : string.Empty;
                _parameters[i].Value = stValue;
                if (members != null)
                    members.GetVisualElemMember(_parameters[i].CRCIdNumber, null, true, stValue).Value = stValue;
            }
        }

        /// <summary>The frame's node of the visualization (by its name), or its only node.</summary>
        private static IVisualizationNode FindNode(int nProjectHandle, Guid visuObjectGuid, IVisualElem6 frame)
        {
            if (frame.DescriptionTree == null)
                return null;
            IVisualizationNode[] nodes = UpdateFrameUtils.FindAllVisualizationNodes(frame.DescriptionTree.FindTypeNodesByAttribute("FrameReferences"));
            string stVisuName = APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle, visuObjectGuid).Name;
            foreach (IVisualizationNode node in nodes)
            {
                if (string.Equals(node.ReferencedVisualization, stVisuName, StringComparison.OrdinalIgnoreCase))
                    return node;
            }
            return nodes.Length == 1 ? nodes[0] : null;
        }
    }
}
