using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>
    /// Written from its callers (TreeTableViewInputConfigurationWrapper in VisuInputConfigurationWrapper.cs): the
    /// dialog configuring the actions of one input event of an element. It shows the event with its actions and the
    /// element's other configured events with theirs; an action of one of the installed kinds is added to the event,
    /// a selected one of its actions removed; the selected action's settings show in its kind's control. Confirmed,
    /// ConfiguredInputActions holds the event's actions.
    /// </summary>
    public class InputConfigurationEditor : Form
    {
        private readonly TreeView _tvEvents = new TreeView { Name = "_tvEvents", HideSelection = false };
        private readonly Panel _pnlAction = new Panel { Name = "_pnlAction", AutoScroll = true };
        private readonly ComboBox _cbFactories = new ComboBox { Name = "_cbFactories", DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly Button _btnAdd = new Button { Name = "_btnAdd", Text = Strings.InputConfigurationEditor_Add };
        private readonly Button _btnRemove = new Button { Name = "_btnRemove", Text = Strings.InputConfigurationEditor_Remove };
        private readonly Button _btnOk = new Button { Name = "_btnOk", Text = Strings.InputConfigurationEditor_Ok, DialogResult = DialogResult.OK };
        private readonly Button _btnCancel = new Button { Name = "_btnCancel", Text = Strings.InputConfigurationEditor_Cancel, DialogResult = DialogResult.Cancel };

        private readonly List<IInputAction> _actions = new List<IInputAction>();
        private readonly List<IInputEvent> _otherEvents = new List<IInputEvent>();
        private IInputActionFactory[] _factories = new IInputActionFactory[0];
        private string _stEvent;

        /// <summary>The action whose settings the panel shows (in its kind's control), or null.</summary>
        private IInputAction2 _shownAction;

        public InputConfigurationEditor()
        {
            Text = Strings.InputConfigurationEditor_Caption;
            ClientSize = new Size(700, 320);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            _tvEvents.SetBounds(8, 8, 404, 236);
            _cbFactories.SetBounds(8, 252, 236, 24);
            _btnAdd.SetBounds(252, 252, 76, 24);
            _btnRemove.SetBounds(336, 252, 76, 24);
            _btnOk.SetBounds(252, 288, 76, 24);
            _btnCancel.SetBounds(336, 288, 76, 24);
            _pnlAction.SetBounds(420, 8, 272, 268);
            _tvEvents.BeforeSelect += (s, e) => SaveShownAction();
            _tvEvents.AfterSelect += OnAfterSelect;
            _btnAdd.Click += OnAdd;
            _btnRemove.Click += OnRemove;
            Controls.AddRange(new Control[] { _tvEvents, _pnlAction, _cbFactories, _btnAdd, _btnRemove, _btnOk, _btnCancel });
            AcceptButton = _btnOk;
            CancelButton = _btnCancel;
        }

        /// <summary>The element whose input event is configured.</summary>
        public IVisualElem ElementToConfigure { get; set; }

        /// <summary>The kinds of actions that can be added, one factory each.</summary>
        public IInputActionFactory[] InputActions
        {
            get { return _factories; }
            set
            {
                _factories = value ?? new IInputActionFactory[0];
                _cbFactories.Items.Clear();
                foreach (IInputActionFactory factory in _factories)
                    _cbFactories.Items.Add(factory.Name);
                if (_cbFactories.Items.Count > 0)
                    _cbFactories.SelectedIndex = 0;
            }
        }

        /// <summary>The name of the event configured.</summary>
        public string ConfigurationEvent
        {
            get { return _stEvent; }
            set { _stEvent = value; FillEvents(); }
        }

        /// <summary>The event's actions, in their order.</summary>
        public IInputAction[] ConfiguredInputActions
        {
            get
            {
                SaveShownAction();
                return _actions.ToArray();
            }
            set
            {
                _actions.Clear();
                if (value != null)
                    _actions.AddRange(value);
                FillEvents();
            }
        }

        /// <summary>Shows the element's events other than the one configured that have actions, with their actions.</summary>
        public void AddOtherConfiguredInputs(IVisualElem elem, string stEvent)
        {
            foreach (IInputEvent inputEvent in elem.InputConfiguration.InputEvents)
            {
                if (inputEvent.Actions.Length > 0 && !string.Equals(inputEvent.EventName, stEvent, StringComparison.OrdinalIgnoreCase))
                    _otherEvents.Add(inputEvent);
            }
            FillEvents();
        }

        /// <summary>The configured event first (its actions below it), then the others, greyed.</summary>
        private void FillEvents()
        {
            SaveShownAction();
            _pnlAction.Controls.Clear();
            _shownAction = null;
            _tvEvents.BeginUpdate();
            _tvEvents.Nodes.Clear();
            AddEventNode(_stEvent ?? string.Empty, _actions).Tag = _actions;
            foreach (IInputEvent inputEvent in _otherEvents)
                AddEventNode(inputEvent.EventName, inputEvent.Actions).ForeColor = SystemColors.GrayText;
            _tvEvents.ExpandAll();
            _tvEvents.EndUpdate();
        }

        private TreeNode AddEventNode(string stEvent, IEnumerable<IInputAction> actions)
        {
            TreeNode node = _tvEvents.Nodes.Add(stEvent);
            foreach (IInputAction action in actions)
                node.Nodes.Add(new TreeNode(GenericInputActionTreeTableViewEditor.GetActionName(action) + ": " + GenericInputActionTreeTableViewEditor.GetActionDescription(action)) { Tag = action });
            return node;
        }

        /// <summary>A new action of the kind chosen goes at the end of the event's actions.</summary>
        private void OnAdd(object sender, EventArgs e)
        {
            if (_cbFactories.SelectedIndex < 0)
                return;
            _actions.Add(_factories[_cbFactories.SelectedIndex].CreateInputAction());
            FillEvents();
            _tvEvents.SelectedNode = _tvEvents.Nodes[0].LastNode;
        }

        /// <summary>A selected action of the configured event shows its settings in its kind's control.</summary>
        private void OnAfterSelect(object sender, TreeViewEventArgs e)
        {
            _pnlAction.Controls.Clear();
            _shownAction = null;
            IInputAction2 action = e.Node.Parent != null && e.Node.Parent.Tag == _actions ? e.Node.Tag as IInputAction2 : null;
            IInputActionFactory factory = action == null ? null : GenericInputActionTreeTableViewEditor.FactoryOf(action, _factories);
            Control control = factory == null ? null : factory.CreateControl();
            if (control == null)
                return;
            GenericVisualElem elem = ElementToConfigure as GenericVisualElem;
            action.Load(control, elem != null ? elem.ProjectHandleFromEditorContext : -1, ElementToConfigure != null ? ElementToConfigure.OwningObjectGuid : Guid.Empty, ElementToConfigure);
            control.Dock = DockStyle.Fill;
            _pnlAction.Controls.Add(control);
            _shownAction = action;
        }

        /// <summary>The shown action takes the settings of its control over.</summary>
        private void SaveShownAction()
        {
            if (_shownAction != null && _pnlAction.Controls.Count > 0)
                _shownAction.Save(_pnlAction.Controls[0]);
        }

        /// <summary>The selected action of the configured event is taken out; the other events' stay.</summary>
        private void OnRemove(object sender, EventArgs e)
        {
            TreeNode node = _tvEvents.SelectedNode;
            if (node == null || node.Parent == null || node.Parent.Tag != _actions)
                return;
            _actions.RemoveAt(node.Index);
            FillEvents();
        }
    }
}
