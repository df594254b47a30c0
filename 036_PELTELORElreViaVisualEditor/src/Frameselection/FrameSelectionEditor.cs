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
    /// The dialog in which the visualizations a frame shows are chosen (written from its caller, the editor's frame
    /// selection, which shows it with the frame's references and, closed with OK, sets the selected ones). It lists the
    /// visualizations of the edited visualization's application and those of the pool, besides the edited one, by
    /// their names; a reference element shows one visualization only.
    /// </summary>
    internal class FrameSelectionEditor : Form
    {
        private readonly CheckedListBox _lbVisualizations = new CheckedListBox();
        private readonly List<string> _lstReferencedFirst = new List<string>();
        private readonly bool _bSingleSelection;

        public FrameSelectionEditor(int nProjectHandle, Guid objectGuid, IVisualFrameReference[] references, bool bSingleSelection)
        {
            _bSingleSelection = bSingleSelection;
            Text = "Frame Configuration";
            FormBorderStyle = FormBorderStyle.Sizable;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(320, 300);

            _lbVisualizations.CheckOnClick = true;
            _lbVisualizations.Location = new Point(12, 12);
            _lbVisualizations.Size = new Size(296, 240);
            _lbVisualizations.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _lbVisualizations.ItemCheck += OnItemCheck;

            foreach (string stName in AvailableVisualizations(nProjectHandle, objectGuid))
                _lbVisualizations.Items.Add(stName);
            foreach (IVisualFrameReference reference in references ?? new IVisualFrameReference[0])
            {
                string stName = reference.ReferencedVisualization;
                if (string.IsNullOrEmpty(stName) || _lstReferencedFirst.Contains(stName))
                    continue;
                _lstReferencedFirst.Add(stName);
                // A visualization the frame shows stays in the list even where it is found elsewhere (e.g. in a library).
                int iIndex = _lbVisualizations.Items.IndexOf(stName);
                if (iIndex < 0)
                    iIndex = _lbVisualizations.Items.Add(stName);
                _lbVisualizations.SetItemChecked(iIndex, true);
            }

            Button ok = new Button();
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            ok.Location = new Point(152, 262);
            ok.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

            Button cancel = new Button();
            cancel.Text = "Cancel";
            cancel.DialogResult = DialogResult.Cancel;
            cancel.Location = new Point(233, 262);
            cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

            Controls.Add(_lbVisualizations);
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>The checked visualizations: those the frame showed before in their order, then the newly checked
        /// ones in the order of the list.</summary>
        public IVisualFrameReference[] SelectedVisualizations
        {
            get
            {
                List<string> lstChecked = new List<string>();
                foreach (object item in _lbVisualizations.CheckedItems)
                    lstChecked.Add((string)item);
                List<IVisualFrameReference> lstSelected = new List<IVisualFrameReference>();
                foreach (string stName in _lstReferencedFirst)
                {
                    if (lstChecked.Remove(stName))
                        lstSelected.Add(new Utilities.LocalVisualFrameRef(stName));
                }
                foreach (string stName in lstChecked)
                    lstSelected.Add(new Utilities.LocalVisualFrameRef(stName));
                return lstSelected.ToArray();
            }
        }

        /// <summary>With a single selection, checking one item unchecks the others.</summary>
        private void OnItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (!_bSingleSelection || e.NewValue != CheckState.Checked)
                return;
            foreach (int iIndex in _lbVisualizations.CheckedIndices)
            {
                if (iIndex != e.Index)
                    _lbVisualizations.SetItemChecked(iIndex, false);
            }
        }

        /// <summary>The names of the visualizations of the object's application and of the pool, besides the object.</summary>
        private static List<string> AvailableVisualizations(int nProjectHandle, Guid objectGuid)
        {
            List<string> lstNames = new List<string>();
            Guid gdApplication = Utilities.GetApplicationGuid(nProjectHandle, objectGuid);
            foreach (IMetaObject mo in APEnvironment.ObjectMgr.GetAllObjects(nProjectHandle))
            {
                if (mo.ObjectGuid == objectGuid)
                    continue;
                IMetaObjectStub mos = APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle, mo.ObjectGuid);
                if (!typeof(IVisualObject).IsAssignableFrom(mos.ObjectType))
                    continue;
                Guid gdVisuApplication = Utilities.GetApplicationGuid(nProjectHandle, mos.ObjectGuid);
                if ((gdVisuApplication == gdApplication || gdVisuApplication == Guid.Empty) && !lstNames.Contains(mos.Name))
                    lstNames.Add(mos.Name);
            }
            lstNames.Sort(StringComparer.OrdinalIgnoreCase);
            return lstNames;
        }
    }
}
