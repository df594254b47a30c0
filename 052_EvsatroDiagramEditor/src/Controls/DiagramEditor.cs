/*
 * Hosts a Nevron drawing view in a WinForms user control and keeps a device Configuration in step
 * with the shapes on its diagram. Assigning or loading a configuration rebuilds shapes through
 * RefreshConfiguration, while Nevron document events (insert, remove, connect, disconnect, bounds
 * change) feed changes back into the configuration, rack slots and device names and raise the
 * editor's device events. Cut, copy, paste, delete and the context menu are gated by login state,
 * CPUs, undeletable devices and an IO-module limit. History-service handlers reorder, undo or pop
 * recorded operations so that undo of cut, delete, selection and paste replays in the intended
 * order. Pause and Resume bracket bulk changes by suspending repaint, both event sinks and the
 * history service together, and event handlers are bound only once DiagramEditor_Load has run.
 */
namespace Evsatro.DiagramEditor.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Globalization;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Diagnostics;
    using System.Windows.Forms;
    using System.Xml;
    using System.Xml.Serialization;
    using System.Xml.XPath;
    using System.Linq;
    using System.Text;
    using System.IO;
    using System.Security.Permissions;
    using System.Reflection;
    using System.Security.Policy;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.DeviceObject;
    using Nevron;
    using Nevron.Collections;
    using Nevron.Dom;
    using Nevron.Diagram;
    using Nevron.Diagram.Filters;
    using Nevron.Diagram.WinForm;
    using Nevron.Diagram.WinForm.Commands;
    using Nevron.GraphicsCore;
    using Nevron.UI.WinForm;
    using Nevron.UI.WinForm.Controls;
    using Nevron.Filters;
    using Evsatro.Devices;
    using Evsatro.Devices.DeviceData;
    using Evsatro.Devices.DeviceData.Accessories;
    using Evsatro.Devices.DeviceData.DevicesBase;
    using Evsatro.Devices.DeviceData.Modules;
    using Evsatro.Devices.ProjectUpdate;
    using Evsatro.Devices.ShapeControllers;
    using Evsatro.Devices.ShapeControllers.DevicesBase;
    using Evsatro.DiagramEditor.ContextMenu;
    using Evsatro.DiagramEditor.Events;
    using Evsatro.DiagramEditor.Helpers;
    using Evsatro.DiagramEditor.Workaround;
    using Nevron.Diagram.Extensions;
    using DeviceData = Evsatro.Devices.DeviceData;

    public partial class DiagramEditor : UserControl, IHasConfiguration
    {
        /// <summary>
        /// Descriptions of history transactions the editor opens itself. The commit handler skips
        /// its bookkeeping for the selection, preview and cable-connection names, and the delete
        /// name is used as a prefix that is later matched with StartsWith.
        /// </summary>
        private const string NodeSelectionTransactionName = "NodeSelectionTransaction";
        private const string NodePreviewTransactionName = "NodePreviewTransaction";
        private const string CableConnectionTransactionName = "CableConnectionTransaction";
        private const string DeleteTransactionName = "DeleteTransaction";

        /// <summary>
        /// Static, so the license registration in the constructor runs only for the first editor
        /// created in the process.
        /// </summary>
        private static bool _isNevronLicensed = false;

        [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields", Justification = "Field needed to be public because of Diagram Editor")]
        public WorkaroundDrawingView nDrawingView1;
        
        /// <summary>
        /// Set by NodeInsertedHandler when an inserted device's name contains "NX4000" and cleared
        /// again by NodeConnectedHandler when a device with that name is plugged into a rack slot.
        /// </summary>
        private bool _nx4000Connected = false;

        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1305:FieldNamesMustNotUseHungarianNotation", Justification = "Not is Hungarian notation.")]
        private bool _hx8320Connected = false;

        /// <summary>
        /// Backing field for Configuration; the setter rejects null, and GetDevice reads this field
        /// directly.
        /// </summary>
        private DeviceData.Configuration _configuration;

        /// <summary>
        /// Supplies the toggle and zoom commands that ExecuteNevronDiagramCommand looks up by
        /// numeric id; it is bound to the view in the constructor.
        /// </summary>
        private NDiagramCommander _commander;
        /// <summary>
        /// Set by RollBackInsertAction. While true, the commit handler undoes the top transaction
        /// as soon as it is committed, and ExecuteEditorPaste skips reconnecting and renaming the
        /// pasted shapes and then clears the flag.
        /// </summary>
        private bool _removePasteFromHistory;
        /// <summary>
        /// When true, the commit handler clears _removePasteFromHistory itself after a single undo;
        /// when false, the flag is left for ExecuteEditorPaste to clear.
        /// </summary>
        private bool _resetUndoFlag;
        /// <summary>
        /// True while connectors are being recomputed, so NodeDisconnectedHandler does not rename
        /// devices in the middle of that pass.
        /// </summary>
        private bool _preventNameUpdate;
        /// <summary>
        /// Collects the shapes re-inserted during one paste so ExecuteEditorPaste can replay their
        /// connections and names afterwards.
        /// </summary>
        private List<NShape> _pastedShapes;
        /// <summary>
        /// Cable chosen for the connector tool. A non-null value means the editor is in cable mode,
        /// which selection, Escape and insertion all leave through EnableCablesTool(false).
        /// </summary>
        private NRoutableConnector _selectedCable;
        /// <summary>
        /// Raised while the selection handlers run, so connect and disconnect events caused by
        /// recomputing connectors do not reach NotifyModuleConnection.
        /// </summary>
        private bool _isSelectingDeselecting;
        /// <summary>
        /// Checked by NodeBoundsChangedHandler, which raises no move notifications while it is
        /// true.
        /// </summary>
        private bool _isDeleting;
        /// <summary>
        /// One-shot request, set after a double click, for the next mouse move over the view to
        /// rebuild the configuration once more.
        /// </summary>
        private bool refresh;
        WorkaroundDrawingDocument nDrawingDocument1;
        MenuExtender menuExtender;
        ImageList contextMenuImageList;

        public DiagramEditor()
        {
            // Registers the license and locks it before InitializeComponent creates the Nevron
            // view and document; the static flag keeps later instances from repeating this step.
            if (!IsNevronLicensed)
            {
                NLicense license = new NLicense("YOUR-NEVRON-LICENSE-KEY");
                NLicenseManager.Instance.SetLicense(license);
                NLicenseManager.Instance.LockLicense = true;
                IsNevronLicensed = true;
            }

            InitializeComponent();

            // Each editor instance gives its document a fresh identifier.
            nDrawingDocument1.UniqueId = Guid.NewGuid();

            // The commander is tied to this view so that its toggle commands act on this editor
            // only; guidelines start hidden.
            _commander = new NDiagramCommander();
            _commander.View = nDrawingView1;
            _commander.View.GlobalVisibility.ShowGuidelines = false;

            _pastedShapes = new List<NShape>();

            // Cancels every OLE drag that leaves the view (see OnDrawingViewQueryContinueDrag).
            nDrawingView1.QueryContinueDrag += OnDrawingViewQueryContinueDrag;
        }

        /// <summary>
        /// Event raised when one device is selected then the configuration yaml menu which match with it should be shown.
        /// </summary>
        public event EventHandler<DeviceEventArgs> DeviceEdit;
        /// <summary>
        /// Event raised when one device should to be resetted.
        /// </summary>
        public event EventHandler<DeviceEventArgs> DeviceReset;
        /// <summary>
        /// Event raised when one device is selected.
        /// </summary>
        public event EventHandler<DeviceEventArgs> DeviceSelection;
        /// <summary>
        /// Event raised when one device is inserted.
        /// </summary>
        public event EventHandler<DeviceEventArgs> DeviceInserted;
        /// <summary>
        /// Event raised when one device is removed.
        /// </summary>
        public event EventHandler<DeviceEventArgs> DeviceRemoved;
        /// <summary>
        /// Event raised when one shaped is moved.
        /// </summary>
        public event EventHandler<DeviceEventArgs> DeviceShapeMoved;

        public static bool IsNevronLicensed
        {
            get
            {
                return _isNevronLicensed;
            }

            set
            {
                _isNevronLicensed = value;
            }
        }

        // This flag is for a behaivour that exists in the Nevron Copy/Paste. 
        // I made it to know if the last executed operation was Cut/Paste or Copy/Paste
        private static bool _lastOpIsCopy = false;

        public NView View
        {
            get
            {
                return nDrawingView1;
            }
        }

        public NDrawingDocument Document
        {
            get
            {
                return nDrawingView1.Document;
            }
        }

        /// <summary>
        /// True as soon as at least one node is selected, not only a device shape.
        /// </summary>
        public bool HasSelection
        {
            get
            {
                return nDrawingView1.Selection.NodesCount > 0;
            }
        }

        /// <summary>
        /// Setting the configuration immediately redraws it through RefreshConfiguration; a null
        /// value throws before the field changes, so the previous configuration stays in place.
        /// </summary>
        public DeviceData.Configuration Configuration
        {
            get
            {
                return _configuration;
            }

            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value", "Configuration cannot be null");
                }

                _configuration = value;
                RefreshConfiguration();
            }
        }

        /// <summary>
        /// Gets/sets the positions in XML format of all devices in Editor
        /// </summary>
        public IXPathNavigable Positions
        {
            // Each read serializes the current position of every device and cable into a new
            // XmlDocument, so the result is a snapshot and does not track later moves.
            get
            {
                return ObtainDevicePositions();
            }

            // Only an XmlDocument is accepted, because ArrangeDiagramLayout reads its
            // DocumentElement and writes it out for deserialization.
            set
            {
                ArrangeDiagramLayout(value as XmlDocument);
            }
        }

        /// <summary>
        /// NodeConnectingHandler reads this so that undo and redo can restore connections the
        /// connector rules would otherwise reject.
        /// </summary>
        public virtual bool IsUndoingOrRedoing
        {
            get
            {
                return Document.HistoryService.IsUndoingOrRedoing;
            }
        }

        protected NRoutableConnector SelectedCable
        {
            get { return _selectedCable; }

            set { _selectedCable = value; }
        }

        /// <summary>
        /// Exposes the _preventNameUpdate flag so derived code can avoid renaming devices while
        /// connectors are being recomputed.
        /// </summary>
        protected bool NameUpdateDisabled
        {
            get { return _preventNameUpdate; }
        }

        #region Help methods

        /// <summary>
        /// Enumerator for all DeviceBases in the Device Editor.
        /// </summary>
        private IEnumerable<DeviceBase> AllDevices
        {
            // Matches every NGroup and NRoutableConnector at any depth (depth -1) and maps each to
            // its device wrapper. The enumeration is lazy and reruns on each use, so callers see
            // the document as it is at that moment.
            get
            {
                INFilter filter = new NOrFilter(
                    new NInstanceOfTypeFilter(typeof(NGroup)),
                    new NInstanceOfTypeFilter(typeof(NRoutableConnector)));

                foreach (INNode node in Document.Descendants(filter, -1))
                {
                    yield return GetDevice(node as NShape);
                }
            }
        }

        /// <summary>
        /// Computes the total of allowed IO Modules to a given rack.
        /// </summary>
        /// <returns>The total of IO modules in a given Rack.</returns>
        public int TotalOfIOModules()
        {
            // Counts the configuration entries that have a device object and whose first category
            // has 41000 among its ancestors. Entries without a device object are not counted; for
            // example, twelve entries of which five qualify give 5.
            int total = 0;
            foreach (DeviceDataBase device in Configuration)
            {
                if (device.DeviceObject != null && DeviceCategories.HasCategory(DeviceCategories.GetCategoryAncestors(device.DeviceObject.DeviceInfo.Categories[0]), 41000))
                {
                    total++;
                }
            }

            return total;
        }

        /// <summary>
        /// Checks if the device being hovered is able to be copied, based on the
        /// login state and if it's a CPU.
        /// </summary>
        /// <returns>Returns <code>true</code> if it can be copied</returns>
        public bool CanCopy()
        {
            // Check current login state.
            if (LoginHelper.IsLogged())
            {
                // While logged in, copying is refused before the selection is examined at all.
                return false;
            }

            var nodes = View.Selection.Nodes;
            return CanCopy(nodes);
        }

        /// <summary>
        /// Checks if the device being hovered is able to be copied, based on the
        /// login state and if it's a CPU.
        /// </summary>
        /// <param name="nodes">Nodes to copy.</param>
        /// <returns>Returns <code>true</code> if it can be copied</returns>
        public bool CanCopy(NNodeList nodes)
        {
            // Check to see if it is trying to copy a CPU.
            if (HasCpu(ToShapes(nodes)))
            {
                // A CPU anywhere in the list blocks copying, whatever else is selected.
                return false;
            }

            // Check if has selection.
            if (nodes.Count > 1)
            {
                // Only a single node may be copied; two or more selected nodes return false.
                return false;
            }

            // Counts the IO modules about to be duplicated. A shape whose configuration entry has
            // no device object makes the whole copy fail.
            int numberOfIoModules = 0;
            foreach (var shape in ToShapes(nodes))
            {
                var device = Configuration.GetDevice(shape.UniqueId, true);
                if (device.DeviceObject != null)
                {
                    if (DeviceCategories.HasCategory(
                        DeviceCategories.GetCategoryAncestors(device.DeviceObject.DeviceInfo.Categories[0]), 41000))
                    {
                        numberOfIoModules++;
                    }
                }
                else
                {
                    return false;
                }
            }

            // A copy must not push the IO-module count past the helper's limit. For example, with
            // 10 modules present and a limit of 10, copying one more module gives 10 + 1 = 11,
            // which is over the limit, so copy is refused.
            if (TotalOfIOModules() + numberOfIoModules > CoDeSysDeviceHelper.NumberLimitOfIOModules())
            {
                return false;
            }

            // An empty list passes the checks above but fails here; otherwise the final decision
            // is left to Nevron's own CanCopy.
            return nodes.Count > 0 && View.CanCopy(nodes);
        }

        /// <summary>
        /// Checks if the selected device can be cut, obeying logged
        /// state and if is a CPU.
        /// </summary>
        /// <returns>Returns <code>true</code> if it can be cut</returns>
        public bool CanCut()
        {
            var nodes = View.Selection.Nodes;
            if (nodes.Count == 0)
            {
                return false;
            }

            // Undeletable devices and CPUs cannot be cut, because cutting removes them from the
            // diagram.
            if (HasCpuOrUndeletableDevice(nodes))
            {
                return false;
            }
            
            if (LoginHelper.IsLogged())
            {
                return false;
            }

            // Check if has selection.
            if (View.Selection.Nodes.Count > 1)
            {
                // As with copy, only one node may be cut at a time.
                return false;
            }

            // Each selected node is cast to NShape here, unlike CanCopy, which filters the nodes
            // through ToShapes.
            int numberOfIoModules = 0;
            foreach (NShape shape in nodes)
            {
                var device = Configuration.GetDevice(shape.UniqueId, true);
                if (device.DeviceObject != null)
                {
                    if (DeviceCategories.HasCategory(
                        DeviceCategories.GetCategoryAncestors(device.DeviceObject.DeviceInfo.Categories[0]), 41000))
                    {
                        numberOfIoModules++;
                    }
                }
                else
                {
                    return false;
                }
            }

            // One is subtracted because the cut removes an existing module before it is pasted
            // back. With 10 modules, a limit of 10 and one module selected, 10 - 1 + 1 = 10 is not
            // over the limit, so cut stays allowed while copy of the same module is refused.
            if (TotalOfIOModules() - 1 + numberOfIoModules > CoDeSysDeviceHelper.NumberLimitOfIOModules())
            {
                return false;
            }

            return View.CanCut(View.Selection.Nodes);
        }

        /// <summary>
        /// Checks if there is a device that can be pasted.
        /// </summary>
        /// <returns>Returns <code>true</code> if can paste</returns>
        public bool CanPaste()
        {
            // Check login status.
            if (LoginHelper.IsLogged())
            {
                // Pasting is refused while logged in.
                return false;
            }

            // -->
            // This transaction makes the copy paste work
            // was discovered by the support of the nevron when
            // the problem to make it work was with them
            // if the paste is made with LoginState on (simulation mode)
            var currentNodes = View.Selection.Nodes;
            // <--

            // Check if app has pasteable content in the clipboard and if so
            // Check if the drawing view can paste and the nodes can be parented by the Drawing view active layer
            if (!View.CanPaste())
            {
                return false;
            }

            // Check if clipboard has data.
            if (!Clipboard.ContainsData("Drawing Data Object"))
            {
                return false;
            }

            // Check what the clipboard has. This is a Nevron
            // clipboard data, we must see if any part of it contains
            // a cpu, in this case, paste will be set to disabled
            NDrawingDataObject nevronClipboardData = Clipboard
                .GetDataObject().GetData("Drawing Data Object") as NDrawingDataObject;

            // Clipboard content containing a CPU is never pasted.
            if (nevronClipboardData.Elements != null
                && HasCpu(ToShapes(nevronClipboardData.Elements)))
            {
                return false;
            }
            
            // As with copy and cut, only a single element may be pasted.
            if (nevronClipboardData.Elements.Length > 1)
            {
                return false;
            }

            // Clipboard shapes keep the ids of the devices they were copied from, so their
            // configuration entries are looked up to count IO modules. Ids with no entry add
            // nothing.
            int numberOfIoModules = 0;
            foreach (var shape in ToShapes(nevronClipboardData.Elements))
            {
                var device = Configuration.GetDevice(shape.UniqueId, true);
                if (device != null && DeviceCategories.HasCategory(
                    DeviceCategories.GetCategoryAncestors(device.DeviceObject.DeviceInfo.Categories[0]), 41000))
                {
                    numberOfIoModules++;
                }
            }

            // Same limit rule as CanCopy: the current module count plus the pasted modules must
            // not exceed NumberLimitOfIOModules.
            if (TotalOfIOModules() + numberOfIoModules > CoDeSysDeviceHelper.NumberLimitOfIOModules())
            {
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Executes the paste command from the editor context menu.
        /// </summary>
        public void ExecuteEditorPaste()
        {
            // The list is cleared first so that NodeInsertedHandler, which runs during View.Paste,
            // fills it only with this paste's shapes.
            _pastedShapes.Clear();
            View.Paste();

            // Unless the insert was rolled back, every outward port of a pasted shape that has an
            // inward partner is reconnected with forceConnection set, so the rack registers the
            // slot again, and the device is then renamed from its new position.
            if (!_removePasteFromHistory)
            {
                foreach (var shape in _pastedShapes)
                {
                    if (shape.Ports != null)
                    {
                        foreach (NPort p in shape.Ports)
                        {
                            if (p.IsOutward && p.InwardPort != null)
                            {
                                NConnectionEventArgs args = new NConnectionEventArgs(Document, p.UniqueId, p.InwardPort.UniqueId);
                                NodeConnectedHandler(args, true);
                            }
                        }
                    }

                    var device = DeviceBuilder.GetDevice(shape, Configuration);
                    device.UpdateName();
                }
            }

            // The rollback request covers only this single paste, so the flag is cleared
            // afterwards.
            _removePasteFromHistory = false;
        }

        /// <summary>
        /// To check if the selected device can be deleted.
        /// </summary>
        /// <returns>Returns <code>true</code> if the devices can be deleted</returns>
        public bool CanDelete()
        {
            // Deleting is refused while logged in, even when the selection itself is deletable.
            if (LoginHelper.IsLogged())
            {
                return false;
            }

            if (View.Selection.Nodes.Count == 0)
            {
                return false;
            }

            var nodes = View.Selection.Nodes;
            return CanDelete(nodes);
        }

        /// <summary>
        /// Checks if selected nodes can be deleted.
        /// </summary>
        /// <param name="nodes">Nodes to check.</param>
        /// <returns>Returns <code>true</code> of nodes can be deleted</returns>
        public bool CanDelete(NNodeList nodes)
        {
            // Returns false for an empty list, and also when any node maps to an undeletable
            // device or a CPU.
            if (nodes.Count == 0)
            {
                return false;
            }

            if (HasCpuOrUndeletableDevice(nodes))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks if it is possible to undo from the diagram editor.
        /// </summary>
        /// <returns><code>true</code> if it is possible to undo.</returns>
        public bool CanUndo()
        {
            // Undo availability comes from the host engine's undo manager for the primary project,
            // not from the Nevron history. It is false when there is no primary project, the user
            // is logged in, or the handle no longer resolves to a project.
            var handle = SystemInstances.Engine.Projects.PrimaryProject;

            if (handle == null || LoginHelper.IsLogged() || SystemInstances.Engine.Projects.GetProjectByHandle(handle.Handle) == null)
            {
                return false;
            }

            return SystemInstances.ObjectMgr.GetUndoManager(handle.Handle).CanUndo;
        }

        /// <summary>
        /// Checks if it is possible to redo from the diagram editor.
        /// </summary>
        /// <returns><code>true</code> if it is possible to redo.</returns>
        [SuppressMessage("Microsoft.Performance", "CA1822:AvoidUncalledPrivateCode", Justification = "Suggestion invalid and it is safe to suppress warning.")]
        public bool CanRedo()
        {
            // Same guards as CanUndo, but reports the project undo manager's redo state.
            var handle = SystemInstances.Engine.Projects.PrimaryProject;

            if (handle == null || LoginHelper.IsLogged() || SystemInstances.Engine.Projects.GetProjectByHandle(handle.Handle) == null)
            {
                return false;
            }

            return SystemInstances.ObjectMgr.GetUndoManager(handle.Handle).CanRedo;
        }

        public bool HasDiagnostic(NShape deviceShape)
        {
            // Uses the device wrapper behind the shape directly; the shape must map to a device.
            return GetDevice(deviceShape).HasDiagnostic;
        }

        public bool HasUrlProductQuery(NShape deviceShape)
        {
            return GetDevice(deviceShape).HasUrlProductQuery;
        }

        /// <summary>
        /// Executed when Ctrl+A is pressed on Device Editor.
        /// </summary>
        public void ExecuteEditorSelectAll()
        {
            // Selects only the direct children of the active layer that pass the Selectable
            // permission filter, so non-selectable shapes are left out.
            Debug.Assert(Document != null, "Document member cannot be null");

            var selected = new NPermissionsFilter(AbilitiesMask.Selectable);

            // If any children of top level layer are selectable then select all that satisfy the filter
            var nodes = Document.ActiveLayer.Children(selected);
            View.Selection.MultiSelect(nodes);
        }

        /// <summary>
        /// Resets the selection for the view.
        /// </summary>
        public void ResetSelection()
        {
            View.Selection.DeselectAll();
        }

        /// <summary>
        /// Executes the desired command over the editor.
        /// </summary>
        /// <param name="command"><see cref="ContextMenu.ContextMenuCommand"/></param>
        /// <param name="shape"><see cref="NShape"/> node of nevron diagram.</param>
        public void ExecuteContextMenuCommand(ContextMenuCommand command, NShape shape)
        {
            // Dispatches menu and keyboard commands. Clipboard and delete commands run the
            // editor's own methods, display toggles go to the Nevron commander, and the remaining
            // commands call virtual hooks.
            switch (command)
            {
                case ContextMenuCommand.Cut:
                    ExecuteEditorCut();
                    break;

                case ContextMenuCommand.Copy:
                    ExecuteEditorCopy();
                    break;

                case ContextMenuCommand.Paste:
                    ExecuteEditorPaste();
                    break;

                case ContextMenuCommand.Delete:
                    ExecuteEditorDelete();
                    break;

                // Editing and resetting clear the selection before raising their event with the
                // device behind the clicked shape.
                case ContextMenuCommand.EditObject:
                    View.Selection.DeselectAll();
                    DeviceEdit(this, new DeviceEventArgs(GetDevice(shape)));
                    break;

                case ContextMenuCommand.Reset:
                    View.Selection.DeselectAll();
                    DeviceReset(this, new DeviceEventArgs(GetDevice(shape)));
                    break;

                // Display toggles and zoom are passed to the commander by enum id, so the checked
                // state shown in the menu is read back from the view (see
                // GetContextMenuCommandState).
                case ContextMenuCommand.Grid:
                    ExecuteNevronDiagramCommand(DiagramCommand.ToggleGrid);
                    break;

                case ContextMenuCommand.Rulers:
                    ExecuteNevronDiagramCommand(DiagramCommand.ToggleRulers);
                    break;

                case ContextMenuCommand.Ports:
                    ExecuteNevronDiagramCommand(DiagramCommand.TogglePorts);
                    break;

                case ContextMenuCommand.Arrowheads:
                    ExecuteNevronDiagramCommand(DiagramCommand.ToggleArrowheads);
                    break;

                case ContextMenuCommand.Shadows:
                    ExecuteNevronDiagramCommand(DiagramCommand.ToggleShadows);
                    break;

                case ContextMenuCommand.ZoomIn:
                    ExecuteNevronDiagramCommand(DiagramCommand.ZoomIn);
                    break;

                case ContextMenuCommand.ZoomOut:
                    ExecuteNevronDiagramCommand(DiagramCommand.ZoomOut);
                    break;

                case ContextMenuCommand.SnapToGrid:
                    ExecuteNevronDiagramCommand(DiagramCommand.ToggleSnapToGrid);
                    break;

                // Properties, Diagnostics, SiteSearch and the CSV commands call virtual hooks that
                // do nothing in this class.
                case ContextMenuCommand.Properties:
                    ExecutePropertiesCommand();
                    break;

                case ContextMenuCommand.Diagnostics:
                    ExecuteDiagnosticsCommand(GetDevice(shape).Data.UniqueId);
                    break;

                case ContextMenuCommand.SiteSearch:
                    ExecuteSiteSearchCommand(shape.Name);
                    break;

                case ContextMenuCommand.ImportFromCsv:
                    ExecuteImportFromCsvCommand(GetDevice(shape));
                    break;

                case ContextMenuCommand.ExportToCsv:
                    ExecuteExportToCsvCommand(GetDevice(shape));
                    break;

                // View only opens a submenu and has no action of its own.
                case ContextMenuCommand.View:
                default:
                    break;
            }
        }

        /// <summary>
        /// Gets the context menu command state.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <returns>The state of the command.</returns>
        public bool GetContextMenuCommandState(ContextMenuCommand command)
        {
            // Gives the checked state for toggle items. Rulers count as on only when both rulers
            // are visible, and any command without a toggle state returns false.
            switch (command)
            {
                case ContextMenuCommand.Grid:
                    return nDrawingView1.Grid.Visible;

                case ContextMenuCommand.Rulers:
                    return nDrawingView1.HorizontalRuler.Visible && nDrawingView1.VerticalRuler.Visible;

                case ContextMenuCommand.Ports:
                    return nDrawingView1.GlobalVisibility.ShowPorts;

                case ContextMenuCommand.Arrowheads:
                    return nDrawingView1.GlobalVisibility.ShowArrowheads;

                case ContextMenuCommand.Shadows:
                    return nDrawingView1.GlobalVisibility.ShowShadows;

                case ContextMenuCommand.SnapToGrid:
                    return nDrawingView1.SnapManager.SnapTo.Grid;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Forces device loading and drawing of the configuration.
        /// </summary>
        public void ForceRefresh()
        {
            // Runs the same rebuild as assigning Configuration, without replacing the
            // configuration.
            RefreshConfiguration();
        }

        /// <summary>
        /// Remove a rack from the diagram.
        /// </summary>
        public void RemoveRack(RackBase rackBase)
        {
            // Goes through the normal delete path, so CanDelete applies and a rack that is
            // undeletable or a CPU stays on the diagram.
            RemoveDevice(rackBase.Shape.UniqueId);
        }

        /// <summary>
        /// Updates the redundancy rack position after the main rack has changed.
        /// </summary>
        /// <param name="newRack">New main rack position to update</param>
        public void UpdateRedundancyPanelPosition(RackBase newRack)
        {
            // Only the first PX2612Data device is moved. It is placed 100 units to the right of
            // the new rack's right edge at a fixed Y of 150; for example, a rack at X 200 with
            // width 500 puts it at X 800.
            var redundancyDef = Configuration.GetDevicesByType(typeof(PX2612Data)).FirstOrDefault();
            if (redundancyDef != null)
            {
                NShape redundancyShape = Document.ActiveLayer.GetDescendantFromUniqueId(redundancyDef.UniqueId, -1) as NShape;
                if (redundancyShape != null)
                {
                    redundancyShape.Location = new NPointF(
                        newRack.Shape.Location.X + newRack.Shape.Width + 100f,
                        150f);
                }
            }
        }

        /// <summary>
        /// Prints the specified graphics with a rectangle containing the information that will be drew.
        /// </summary>
        /// <param name="rect">ImageArea to be printed.</param>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public void Print(Graphics graphics, Rectangle rect)
        {
            // A temporary view shares the editor's document, is sized to the target rectangle and
            // fitted, rendered into a bitmap of that size, then drawn into the rectangle. The view
            // and bitmap are disposed afterwards.
            using (NDrawingView drawingView = new NDrawingView())
            {
                drawingView.Document = Document;
                drawingView.Size = new Size(rect.Width, rect.Height);
                drawingView.Fit();

                var bounds = new Rectangle(0, 0, drawingView.Width, drawingView.Height);
                using (var bitmap = new Bitmap(bounds.Width, bounds.Height))
                {
                    drawingView.DrawToBitmap(bitmap, bounds);
                    graphics.DrawImage(bitmap, rect, bounds, GraphicsUnit.Pixel);
                }
            }
        }

        public void Print()
        {
            // Prints the whole document scaled onto a single page through Nevron's print manager.
            NPrintManager manager = new NPrintManager(Document);
            manager.PrintOnSinglePage = true;
            manager.SinglePageLayout = CanvasLayout.ScaleTo;
            manager.Print();
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Creates a new device of the specified type.
        /// </summary>
        /// <param name="deviceTypeName">Device type name.</param>
        protected void CreateNewDevice(string deviceTypeName, Guid deviceUniqueId)
        {
            // An unknown type name yields no device, and the method returns before pausing
            // anything.
            DeviceBase device = DeviceBuilder.CreateDeviceFromTypeName(deviceTypeName, deviceUniqueId, Configuration);

            if (device == null)
            {
                return;
            }

            // Repaint, both event sinks and history are paused, so adding the shape below does not
            // trigger NodeInsertedHandler or record other changes.
            Pause();

            float maxyCoordinate = 0;
            foreach (DeviceBase sd in AllDevices)
            {
                maxyCoordinate = Math.Max(maxyCoordinate, sd.Shape.Location.Y);
            }

            // The history is resumed only around AddChild, so the insertion alone becomes one
            // undoable transaction; it is paused again so the Resume call at the end restores
            // everything together.
            NDocumentHistoryService hService = Document.HistoryService;
            hService.Resume();
            hService.StartTransaction(NDR.TransactionInsertElements);
            Document.ActiveLayer.AddChild(device.Shape);
            hService.Commit();
            hService.Pause();
            View.Selection.SingleSelect(device.Shape);

            // Always set ShapeBase name and Device name to be equal.
            RenameDevice(device.Shape.UniqueId, device.Data.DeviceName);

            Resume();
        }

        protected void RemoveDevice(Guid deviceUniqueId)
        {
            // Looks the shape up at any depth; an id with no shape leaves the diagram unchanged.
            var shape = Document.GetDescendantFromUniqueId(deviceUniqueId, -1) as NShape;
            if (shape != null)
            {
                NNodeList nodes = new NNodeList();
                nodes.Add(shape);
                
                InternalExecuteEditorDelete(nodes);
            }
        }

        protected void RollBackInsertAction(bool fromPaste)
        {
            // Asks the commit handler to undo the insert that is being committed. Only a non-paste
            // insert sets _resetUndoFlag, so the commit handler clears the request itself; after a
            // paste, ExecuteEditorPaste clears it.
            _removePasteFromHistory = true;
            _resetUndoFlag = !fromPaste;
        }

        /// <summary>
        /// Saves the configuration to the specified stream.
        /// </summary>
        /// <param name="stream">Stream to which to save.</param>
        /// <param name="wizard">A value indicating whether the wizard is running.</param>
        protected void SaveToStream(Stream stream, bool wizard)
        {
            // Writes a DiagramEditor root that holds the configuration XML followed by a Positions
            // element, which is the layout LoadFromStream expects.
            using (XmlWriter xmlw = XmlWriter.Create(stream))
            {
                xmlw.WriteStartElement("DiagramEditor");
                // Outside the wizard the selection is cleared before saving.
                if (!wizard)
                {
                    View.Selection.DeselectAll();
                }

                Configuration.SaveToStream(xmlw);
                (this.Positions as XmlDocument)["Positions"].WriteTo(xmlw);
                xmlw.WriteEndElement();
            }
        }

        /// <summary>
        /// Loads the XML from a stream and updates the view.
        /// </summary>
        /// <param name="stream">Stream from which to load.</param>
        protected void LoadFromStream(int projectHandle, Stream stream)
        {
            // Expects DiagramEditor/Devices and DiagramEditor/Positions children. If either is
            // missing, the XmlNode indexer returns null and reading InnerXml throws a
            // NullReferenceException.
            XmlDocument root = new XmlDocument();
            root.Load(stream);

            // Load the configuration
            string xmlConfiguration = string.Format(
                CultureInfo.InvariantCulture, 
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<Devices>\r\n{0}\r\n</Devices>",
                 root["DiagramEditor"]["Devices"].InnerXml);

            XmlDocument devicesDocument = new XmlDocument();
            devicesDocument.LoadXml(xmlConfiguration);

            // Assigning Configuration already rebuilds the shapes, so positions can only be
            // applied after this line.
            Configuration = DeviceData.Configuration.FromXml(projectHandle, devicesDocument);

            // Load the positions
            string xmlPositions = string.Format(
                CultureInfo.InvariantCulture, 
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<Positions>\r\n{0}\r\n</Positions>",
                root["DiagramEditor"]["Positions"].InnerXml);

            XmlDocument positions = new XmlDocument();
            positions.LoadXml(xmlPositions);
            // Applying positions moves the shapes that were just built; the refresh that follows
            // then updates names and connections with the final layout.
            Positions = positions;

            RefreshConfiguration();
        }

        /// <summary>
        /// Executes the properties command.
        /// </summary>
        protected virtual void ExecutePropertiesCommand()
        {
        }

        /// <summary>
        /// Executes the diagnostics command.
        /// </summary>
        /// <param name="deviceId">The diagnostic device id.</param>
        protected virtual void ExecuteDiagnosticsCommand(Guid deviceId)
        {
        }

        /// <summary>
        /// Executes the site search command
        /// </summary>
        /// <param name="deviceName">The device name.</param>
        protected virtual void ExecuteSiteSearchCommand(string deviceName)
        {
        }

        /// <summary>
        /// The CSV import and export hooks do nothing here, and their menu items appear only when
        /// HasImportFromCsv or HasExportToCsv return true.
        /// </summary>
        protected virtual void ExecuteImportFromCsvCommand(DeviceBase deviceBase)
        {
        }

        protected virtual void ExecuteExportToCsvCommand(DeviceBase deviceBase)
        {
        }

        /// <summary>
        /// Passing null leaves the zoom unchanged and only reports it; the horizontal scale is
        /// returned as the current zoom level.
        /// </summary>
        protected float SetZoomLevel(float? zoomLevel)
        {
            if (zoomLevel != null)
            {
                this.nDrawingView1.Zoom(zoomLevel.Value);
            }

            return this.nDrawingView1.ScaleX;
        }

        /// <summary>
        /// Maps a shape to its device wrapper through the builder and the current configuration;
        /// RefreshConfiguration relies on a null result for a shape that has not been drawn yet.
        /// </summary>
        protected DeviceBase GetDevice(NShape shape)
        {
            return DeviceBuilder.GetDevice(shape, _configuration);
        }

        /// <summary>
        /// Changes the id on the shape and on its data, then on the copy held by the open insert
        /// transaction, so the history refers to the new id as well.
        /// </summary>
        protected void UpdateElementId(DeviceBase device, Guid newDeviceId)
        {
            Guid oldDeviceId = device.Shape.UniqueId;
            device.Shape.UniqueId = newDeviceId;
            device.Data.UniqueId = newDeviceId;

            UpdateElementId(oldDeviceId, newDeviceId);
        }

        /// <summary>
        /// Receives each committed user transaction after the commit handler has popped it from the
        /// document's undo stack.
        /// </summary>
        protected virtual void OnCompletedOperation(NOperation operation)
        {
        }

        /// <summary>
        /// Called after a failed delete has been rolled back.
        /// </summary>
        protected virtual void ResetUpdatingGui()
        {
        }

        /// <summary>
        /// Called with the cloned data and the data it was cloned from whenever an inserted shape
        /// duplicates an existing device.
        /// </summary>
        protected virtual void SaveCopyOfMetaObject(DeviceDataBase target, DeviceDataBase source)
        {
        }

        /// <summary>
        /// Deselects the current library item.
        /// </summary>
        protected virtual void DeselectCurrentLibraryItem()
        {            
        }

        /// <summary>
        /// Removes a shape so that ExecuteEditorPaste does not reconnect or rename it after the
        /// paste.
        /// </summary>
        protected void RemoveShapeFromPastedShapesList(NShape shape)
        {
            if (_pastedShapes.Contains(shape))
            {
                _pastedShapes.Remove(shape);
            }
        }

        /// <summary>
        /// Enabling turns on the connector tool and recomputes the selected cable's connectors
        /// against every device. Disabling undoes the pending selection transaction and leaves
        /// cable mode by clearing _selectedCable.
        /// </summary>
        protected void EnableCablesTool(bool enable)
        {
            nDrawingView1.Controller.Tools.GetToolByName(NDWFR.ToolCreateConnector).Enabled = enable;

            if (enable)
            {
                DeviceBase d = DeviceBuilder.GetDevice((NShape)_selectedCable, null);
                DeviceConnectorsUpdating(d);
            }
            else
            { 
                UndoHistoryTransaction(NodeSelectionTransactionName);
                _selectedCable = null;
            }
        }

        /// <summary>
        /// Gets the lowest Z order of the devices of a certain category.
        /// </summary>
        /// <param name="devices">A list of devices to be checked</param>
        /// <param name="cat">Category of the devices to look at</param>
        private static int GetMinZOrder(List<DeviceBase> devices, int cat)
        {
            // Returns -1 when no device is in the category, otherwise the lowest ZOrder among
            // them; for example, z orders 5, 2 and 7 give 2.
            int zorder = -1;
            devices.ForEach((device) =>
            {
                if (device.GetIsCategory(cat))
                {
                    if (zorder == -1)
                    {
                        zorder = device.Shape.ZOrder;
                    }

                    zorder = Math.Min(zorder, device.Shape.ZOrder);
                }
            });

            return zorder;
        }

        /// <summary>
        /// Remove delete protection from a device.
        /// </summary>
        /// <param name="device">A device to remove delete protection.</param>
        private static void RemoveDeleteProtection(DeviceBase device)
        {
            // Clears only the Undeletable bit and keeps every other attribute.
            device.Data.Attributes &= ~DeviceAttributes.Undeletable;
        }

        /// <summary>
        /// Sets protection for the diagram editor object.
        /// </summary>
        /// <param name="shape">The shape to protect.</param>
        private static void SetProtection(NShape shape, bool blockObject)
        {
            // The protection value is read, changed and written back as a whole. Passing true
            // blocks copying, deleting and moving along both axes; NodeSelectedHandler passes the
            // login state, so a shape selected while logged in is locked.
            NAbilities abilities = shape.Protection;
            abilities.Copy = blockObject;
            abilities.Delete = blockObject;
            abilities.MoveX = blockObject;
            abilities.MoveY = blockObject;
            shape.Protection = abilities;
        }

        private static int Maxval(List<int> list)
        {
            // Returns 0 for an empty list, otherwise the largest element; for example, [-3, -1]
            // gives -1 and [] gives 0.
            int maxVal = 0;
            if (list.Count > 0)
            {
                maxVal = list[0];

                for (int index = 1; index < list.Count; index++)
                {
                    maxVal = Math.Max(maxVal, list[index]);
                }
            }

            return maxVal;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Refreshes the diagram editor to handle configuration changes.
        /// </summary>
        private void RefreshConfiguration()
        {
            // Rebuilds the diagram from the configuration with repaint, events and history paused,
            // so shapes created here do not reach NodeInsertedHandler or create undo steps.
            var allDevices = new List<DeviceBase>();
            Pause();

            // Draw all it's children according to the state of its children first
            foreach (var data in Configuration)
            {
                // Entries flagged PasteFail are never drawn.
                if ((data.Attributes & DeviceAttributes.PasteFail) == DeviceAttributes.PasteFail)
                {
                    continue;
                }

                // Reuses the device of an existing shape. When no shape exists, FindShape returns
                // null and the lookup gives no device, so a shape is created from the data.
                var device = GetDevice(FindShape(data.UniqueId));
                if (device == null)
                {
                    // Create the device class and the runtime representation (the shape) with the
                    // appropriate binding to the data class.
                    device = CreateDeviceFromData(data);
                    if (device == null)
                    {
                        continue;
                    }
                }

                allDevices.Add(device);
                // Connections are restored for each device as it is reached, with FindShape used
                // to resolve the shapes it is linked to.
                device.RestoreConnections(FindShape);
            }

            // Now that all relationships are complete, update the shape names.
            allDevices.ForEach((device) =>
            {
                device.UpdateName();
            });

            Resume();
        }

        private void ArrangeDiagramLayout(XmlDocument positions)
        {
            Debug.Assert(Document != null, "Document member cannot be null");

            // A Positions document with no children changes nothing, and the method returns before
            // pausing.
            if (positions.DocumentElement.ChildNodes.Count == 0)
            {
                return;
            }

            Pause();

            var unpositionedShapes = new List<NShape>();
            DevicePositionList dpl = null;
            float rowMaxHeight = 0;

            // Deserialize device positions from XML including CABLES
            XmlSerializer deviceTypeSerializer = new XmlSerializer(typeof(DevicePositionList));
            using (MemoryStream deviceTypeStream = new MemoryStream())
            {
                using (XmlWriter writer = XmlWriter.Create(deviceTypeStream))
                {
                    positions.WriteTo(writer);
                }

                deviceTypeStream.Seek(0, SeekOrigin.Begin);
                dpl = deviceTypeSerializer.Deserialize(deviceTypeStream) as DevicePositionList;
            }

            // Set Position
            foreach (DeviceBase device in AllDevices)
            {
                // Check to see if it is a cable with specific routing positions
                if (device is CableBase)
                {
                    // Cables get their stored routing points rather than a location; a cable with
                    // no stored points is placed below the others, like any unpositioned shape.
                    NPointF[] points = dpl.GetPoints(device.Shape.UniqueId);
                    if (points != null)
                    {
                        // we need routing points
                        (device.Shape as NRoutableConnector).Points = points;
                        rowMaxHeight = Math.Max(rowMaxHeight, device.Shape.Location.Y + device.Shape.Height);
                    }
                    else
                    {
                        unpositionedShapes.Add(device.Shape);
                    }
                }
                else
                {
                    DevicePosition dp = dpl.GetPosition(device.Shape.UniqueId);
                    if (dp != null)
                    {
                        device.Shape.Location = dp.Position;
                        // rowMaxHeight tracks the lowest bottom edge among positioned shapes. For
                        // example, shapes at Y 100 with height 80 and at Y 300 with height 50 give
                        // 350.
                        rowMaxHeight = Math.Max(rowMaxHeight, dp.PositionY + device.Shape.Height);
                    }
                    else
                    {
                        // Devices flagged PasteFail that have no stored position are left where
                        // they are.
                        if ((device.Data.Attributes & DeviceAttributes.PasteFail) != DeviceAttributes.PasteFail)
                        {
                            unpositionedShapes.Add(device.Shape);
                        }
                    }
                }
            }

            // Set other positions for things out of the XML file
            // Starts at 0,rowMaxHeight
            if (unpositionedShapes.Count > 0)
            {
                // Every shape without a stored position goes to X 0 just below the lowest
                // positioned shape, all at the same point.
                foreach (NShape shape in unpositionedShapes)
                {
                    shape.Location = new NPointF(0, rowMaxHeight);
                }
            }
            
            Resume();
        }

        /// <summary>
        /// Obtains the device positions from the editor.
        /// </summary>
        /// <returns>Returns the device position in xml format</returns>
        private IXPathNavigable ObtainDevicePositions()
        {
            // Collects every device and cable position into a DevicePositionList and serializes it
            // to XML.
            XmlDocument positionDoc = new XmlDocument();
            XmlSerializer s = new XmlSerializer(typeof(DevicePositionList));

            DevicePositionList dpl = new DevicePositionList();
            foreach (DeviceBase device in AllDevices)
            {
                dpl.AddDevicePosition(device);
            }

            using (MemoryStream ms = new MemoryStream())
            {
                using (TextWriter writer = new StreamWriter(ms))
                {
                    s.Serialize(writer, dpl);
                    // Closing the writer flushes its buffered text into the stream;
                    // MemoryStream.ToArray still works after the stream is closed.
                    writer.Close();
                }

                string document = Encoding.UTF8.GetString(ms.ToArray());
                positionDoc.LoadXml(document);
            }

            return positionDoc;
        }

        private DeviceBase CreateDeviceFromData(DeviceDataBase data)
        {
            // The builder returns null for data it cannot represent, and RefreshConfiguration then
            // skips that entry.
            DeviceBase device = DeviceBuilder.CreateDeviceFromData(data);
            if (device == null)
            {
                return null;
            }

            // The shape is added straight to the active layer, and its z-order is adjusted so it
            // stacks correctly against devices already drawn.
            nDrawingDocument1.ActiveLayer.AddChild(device.Shape);
            FixZIndexOrdering(device);

            return device;
        }

        #region OLE handling

        private void OnDrawingViewQueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            // Every drag that Nevron starts from the view is cancelled on the first query, so
            // shapes cannot be dropped outside the editor.
            e.Action = DragAction.Cancel;
        }

        #endregion

        #region Value conversion

        /// <summary>
        /// Yields the configuration entry for each shape in the list and skips shapes with no
        /// entry.
        /// </summary>
        private IEnumerable<DeviceDataBase> ToDevicesDatas(NNodeList nodes)
        {
            foreach (var node in ToShapes(nodes))
            {
                var data = Configuration.GetDevice(node.UniqueId, true);
                if (data != null)
                {
                    yield return data;
                }
            }
        }

        /// <summary>
        /// Non-shape nodes are filtered out, so callers can treat every result as an NShape.
        /// </summary>
        private IEnumerable<NShape> ToShapes(NNodeList nodes)
        {
            foreach (INNode node in nodes)
            {
                if (node is NShape)
                {
                    yield return node as NShape;
                }
            }
        }

        private IEnumerable<NShape> ToShapes(IEnumerable<INDiagramElement> elements)
        {
            foreach (var element in elements)
            {
                if (element is NShape)
                {
                    yield return element as NShape;
                }
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Checks the device wrapper, not the data, for the CPU interface; the first match returns
        /// true.
        /// </summary>
        private bool HasCpu(IEnumerable<NShape> shapes)
        {
            foreach (var shape in shapes)
            {
                if (DeviceBuilder.GetDevice(shape, Configuration) is ICpuBase)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Checks the data of each node: an Undeletable attribute or a CPU data type returns true.
        /// Nodes with no configuration entry are ignored.
        /// </summary>
        private bool HasCpuOrUndeletableDevice(NNodeList nodes)
        {
            foreach (var data in ToDevicesDatas(nodes))
            {
                if ((data.Attributes & DeviceAttributes.Undeletable) == DeviceAttributes.Undeletable || data is ICpuDevice)
                {
                    return true;
                }
            }

            return false;
        }

        #endregion

        #endregion

        #region Diagram manipulation methods

        private NShape FindShape(Guid uniqueId)
        {
            // Returns null without a document; otherwise it searches the active layer at every
            // depth.
            if (Document == null)
            {
                return null;
            }

            return Document.ActiveLayer.GetDescendantFromUniqueId(uniqueId, -1) as NShape;
        }

        private NShape UpdateElementId(Guid oldDeviceId, Guid newDeviceId)
        {
            // Works only for a shape whose insert operation is in the open transaction; otherwise
            // it returns null and nothing changes.
            var newShape = UpdateTransactionHelper(oldDeviceId);

            if (newShape != null)
            {
                newShape.UniqueId = newDeviceId;
            }

            return newShape;
        }

        private void UpdateElementName(Guid elementId, string name)
        {
            // Renames the copy the history keeps, so undo and redo reinsert the shape with the new
            // name.
            var updatedShape = UpdateTransactionHelper(elementId);

            if (updatedShape != null)
            {
                updatedShape.Name = name;
            }
        }

        private NShape UpdateTransactionHelper(Guid elementId)
        {
            // Peeks at the innermost open transaction and looks through its insert operations for
            // the element copy with the given id. That copy, not the shape in the document, is
            // returned.
            var transaction = Document.HistoryService.TransactionStack.Peek() as NTransaction;

            if (transaction != null)
            {
                foreach (var operation in transaction.Operations)
                {
                    var insertOperation = operation as NInsertElementOperation;

                    if (insertOperation != null)
                    {
                        var shape = insertOperation.ElementCopy as NShape;

                        if (shape.UniqueId.Equals(elementId))
                        {
                            return shape;
                        }
                    }
                }
            }

            return null;
        }

        private void UndoHistoryTransaction(string transactionName)
        {
            if (Document == null)
            {
                return;
            }
            var hs = Document.HistoryService;

            // Only the first undo entry with the given description is handled: it is taken off the
            // stack and undone with the history paused, so the undo itself is not recorded. The
            // loop breaks immediately, so the enumeration never continues over the changed
            // collection.
            foreach (NOperation op in hs.UndoStack)
            {
                if (op.Description.Equals(transactionName))
                {
                    try
                    {
                        hs.UndoStack.Remove(op);
                        hs.Pause();
                        op.Undo(hs);
                        break;
                    }
                    catch (InvalidOperationException invalidEx)
                    {
                        // An undo that fails because its element is already gone is ignored, while
                        // any other InvalidOperationException is thrown again. The finally block
                        // resumes the history in every case.
                        if (!invalidEx.Message.Equals("Failed to resolve element"))
                        {
                            throw;
                        }

                        break;
                    }
                    finally
                    {
                        hs.Resume();
                    }
                }
            }

            // Views are updated even when no matching transaction was found.
            Document.UpdateAllViews();
        }

        private void FixZIndexOrdering(DeviceBase device)
        {
            if (Document == null)
            {
                return;
            }

            var hService = Document.HistoryService;
            bool resumed = false;

            // A paused history is resumed for the duration of this method, so the z-order changes
            // are recorded, and is paused again at the end.
            if (hService.Status == ServiceStatus.Paused)
            {
                hService.Resume();
                resumed = true;
            }

            // Takes a snapshot of all devices so that the z-order lookups below scan a fixed list.
            List<DeviceBase> allDevices = new List<DeviceBase>(AllDevices);

            // Category 49000 is sent to z-order 0. Category 40000 takes the lowest z-order found
            // in 49100, or in 49200 if there is none, and 49100 takes the lowest in 49200. For
            // example, 49200 devices at 3 and 6 with no 49100 devices put a 40000 device at 3;
            // with no matching devices the z-order stays as it is.
            if (device.GetIsCategory(49000))
            {
                if (device.Shape.ZOrder > 0)
                {
                    device.Shape.ZOrder = 0;
                }
            }
            else if (device.GetIsCategory(40000))
            {
                int minZOrder = GetMinZOrder(allDevices, 49100);
                if (minZOrder == -1)
                {
                    minZOrder = GetMinZOrder(allDevices, 49200);
                }

                if (minZOrder != -1)
                {
                    device.Shape.ZOrder = minZOrder;
                }
            }
            else if (device.GetIsCategory(49100))
            {
                int minZOrder = GetMinZOrder(allDevices, 49200);
                if (minZOrder != -1)
                {
                    device.Shape.ZOrder = minZOrder;
                }
            }
            if (resumed)
            {
                hService.Pause();
            }
        }

        #endregion

        #region Event handling

        /// <summary>
        /// Document sinks handle real insertions, removals and connections, while the view's insert
        /// and remove sinks catch the temporary move-preview shapes. The view's NodeDeselected
        /// event is also routed to the bounds handler, so deselecting a device raises a move
        /// notification.
        /// </summary>
        private void BindEventHandlers()
        {
            Document.EventSinkService.NodeDoubleClick += NodeDoubleClickHandler;
            Document.EventSinkService.NodeKeyUp += NodeKeyUpHandler;

            Document.EventSinkService.NodeInserted += NodeInsertedHandler;
            Document.EventSinkService.NodeRemoved += NodeRemovedHandler;
            View.EventSinkService.NodeInserted += NodeInsertedPreviewHandler;
            View.EventSinkService.NodeRemoved += NodeInsertedPreviewDoneHandler;
            Document.EventSinkService.NodeBoundsChanged += NodeBoundsChangedHandler;
            View.EventSinkService.NodeSelected += NodeSelectedHandler;
            View.EventSinkService.NodeDeselected += NodeDeselectedHandler;

            Document.EventSinkService.Connecting += NodeConnectingHandler;
            Document.EventSinkService.Connected += NodeConnectedHandler;
            Document.EventSinkService.Disconnected += NodeDisconnectedHandler;
            Document.EventSinkService.Disconnecting += NodeDisconnectingHandler;

            Document.EventSinkService.NodeMouseEnter += NodeMouseEnterHandler;
            Document.EventSinkService.NodeMouseLeave += NodeMouseLeaveHandler;

            Document.HistoryService.OperationRecorded += HistoryService_OperationRecorded;
            Document.HistoryService.TransactionCommited += HistoryService_TransactionCommited;

            nDrawingView1.KeyUp += DrawingView_KeyUp;
            nDrawingView1.NodeDeselected += NodeBoundsChangedHandler;

            nDrawingView1.GotFocus += NDrawingView1_GotFocus;

            nDrawingView1.MouseMove += NDrawingView1_MouseMove;
        }

        private void NDrawingView1_MouseMove(object sender, MouseEventArgs e)
        {
            // Runs the rebuild requested by a double click once, then clears the request.
            if (refresh)
            {
                RefreshConfiguration();
                refresh = false;
            }
        }

        private void NDrawingView1_GotFocus(object sender, EventArgs e)
        {
            // Each time the view gains focus, the configuration is rebuilt, which picks up data
            // changed outside the editor.
            if (nDrawingView1.Focused)
            {
                RefreshConfiguration();
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "General exception catching is appropriate here")]
        private void InternalExecuteEditorDelete(NNodeList selectedNodes)
        {
            // The shared delete path re-checks CanDelete, so callers can pass any node list.
            if (!CanDelete(selectedNodes))
            {
                return;
            }

            View.Selection.DeselectAll();

            // The transaction name is the delete prefix plus the current time in binary form, so
            // each delete has a distinct name that still starts with the prefix tested in
            // HistoryService_OperationRecorded.
            string transactionName = string.Format(CultureInfo.InvariantCulture, "{0}_{1}", DeleteTransactionName, DateTime.Now.ToBinary());
            Document.HistoryService.StartTransaction(transactionName);
            try
            {
                // For each selected node, remove it. This will call the relevant handlers
                // and clean up datastructures
                foreach (INNode item in selectedNodes)
                {
                    // Each removal triggers NodeRemovedHandler, which drops the device's data and
                    // tags the shape for a possible re-insert.
                    Document.ActiveLayer.RemoveChild(item);
                }

                Document.HistoryService.Commit();
            }
            catch
            {
                // Any exception rolls back the whole delete and calls ResetUpdatingGui without
                // rethrowing; the views are refreshed whether or not the delete succeeded.
                Document.HistoryService.Rollback();
                ResetUpdatingGui();
            }
            finally
            {
                Document.RefreshAllViews();
            }
        }

        private void DeviceConnectorsUpdating(DeviceBase device)
        { 
            // A null device does nothing. Otherwise name updates are suppressed while the device's
            // connectors are recomputed against every device, and are allowed again before the
            // views are updated.
            if (device != null)
            {
                _preventNameUpdate = true;
                foreach (DeviceBase d in AllDevices)
                {
                    device.UpdateConnectors(d);
                }
                _preventNameUpdate = false;

                Document.UpdateAllViews();
            }
        }

        private NContextMenu ContextMenuPopup(object element)
        {
            ContextMenu menu = new ContextMenu();
            // Elements that are not groups arrive as null, which builds the background menu
            // instead of the device menu.
            BuildContextMenu(menu, element as NGroup);

            // Make it interactive so subclasses can deal with events.
            // Should be done with presentation but since the control is interactive already, they are free to do so
            NPointF mousePosition = View.GetMousePositionInDevice();
            // The WinForms menu is shown at the mouse position, and null is returned so Nevron
            // does not show a menu of its own.
            menu.Show(nDrawingView1, new Point((int)mousePosition.X, (int)mousePosition.Y));
            return null;
        }

        private void NodeMouseLeaveHandler(NNodeViewEventArgs args)
        {
            // Only group shapes are passed to their device, and the device's return value marks
            // the event as handled and processed.
            NShape shape = args.Node as NShape;
            if (shape is NGroup)
            {
                DeviceBase device = GetDevice(shape);

                if (device != null)
                {
                    bool res = device.OnMouseEvent(false);
                    args.Handled = res;
                    args.Processed = res;
                }
            }
        }

        private void NodeMouseEnterHandler(NNodeViewEventArgs args)
        {
            NShape shape = args.Node as NShape;
            if (shape is NGroup)
            {
                DeviceBase device = GetDevice(shape);

                if (device != null)
                {
                    bool res = device.OnMouseEvent(true);
                    args.Handled = res;
                    args.Processed = res;
                }
            }
        }

        private void NodeDoubleClickHandler(NNodeViewEventArgs args)
        {
            // Editing on double click happens only when something subscribes to DeviceEdit, and
            // only for groups and cables.
            if (DeviceEdit != null)
            {
                if (args.Node is NGroup || args.Node is NRoutableConnector)
                {
                    ExecuteContextMenuCommand(ContextMenuCommand.EditObject, args.Node as NShape);
                    args.Handled = true;
                    args.Processed = true;
                }
            }

            // The configuration is rebuilt right away, and once more on the next mouse move
            // through the refresh flag.
            RefreshConfiguration();
            refresh = true;
        }

        private void NodeKeyUpHandler(NNodeKeyEventArgs args)
        {
            if (!args.Handled)
            {
                // Return or F2 with no modifier keys edits the first selected node; F5 rebuilds
                // the configuration. Keys already handled elsewhere are ignored.
                if ((args.KeyCode == Keys.Return) || (args.KeyCode == Keys.F2))
                {
                    if (!args.Control && !args.Alt && !args.Shift)
                    {
                        if (DeviceEdit != null && View.Selection.NodesCount > 0)
                        {
                            var shape = View.Selection.Nodes[0] as NShape;
                            DeviceEdit(this, new DeviceEventArgs(GetDevice(shape)));

                            args.Handled = true;
                            args.Processed = true;
                        }
                    }
                }

                if (args.KeyCode == Keys.F5)
                {
                    RefreshConfiguration();
                }
            }
        }

        private void NodeSelectedHandler(NNodeEventArgs args)
        {
            // Remove selected nodes so it stops it selecting more than one item
            if (View.Selection.NodesCount > 1)
            {
                // Deselecting the first node whenever more than one is selected keeps the
                // selection to a single node.
                View.Selection.Deselect(View.Selection.FirstNode);
            }

            NShape node = args.Node as NShape;
            if (node == null)
            {
                return;
            }

            // The selected shape is locked against copy, delete and move while logged in, and
            // unlocked otherwise.
            SetProtection(node, LoginHelper.IsLogged());

            _isSelectingDeselecting = true;

            // Selecting a node leaves cable mode first: the tool is disabled, the library item is
            // deselected and deselection is reported for the node.
            if (_selectedCable != null)
            {
                EnableCablesTool(false);
                DeselectCurrentLibraryItem();
                NodeDeselectedHandler(args);
            }

            // Recomputing the selected device's connectors can fire connect and disconnect events,
            // which _isSelectingDeselecting keeps from notifying module connection changes.
            var device = GetDevice(args.Node as NShape);
            DeviceConnectorsUpdating(device);

            if (DeviceSelection != null && device != null)
            {
                // Only updates if device is selected
                DeviceSelection(this, new DeviceEventArgs(device, true));
            }

            _isSelectingDeselecting = false;
        }

        private void NodeDeselectedHandler(NNodeEventArgs args)
        {
            // Only groups and cables report deselection, and the event carries false for the
            // selected state.
            if (args.Node is NGroup || args.Node is NRoutableConnector)
            {
                _isSelectingDeselecting = true;

                if (DeviceSelection != null)
                {
                    // Updates if device is deselected
                    DeviceSelection(this, new DeviceEventArgs(GetDevice(args.Node as NShape), false));
                }

                _isSelectingDeselecting = false;
            }
        }

        private void NodeInsertedPreviewHandler(NChildNodeEventArgs args)
        {
            // When Nevron uses internal connection reroute for connection events, that happens
            // When a device is being dragged around, the NodeInserted is called to insert
            // a temporary shape of the device, then after the mouse button is released the
            // NodeRemoved is called to drop that shape altogether and insert the real one.
            NShape shape = args.Child as NShape;
            if (shape != null)
            {
                DeviceBase device = GetDevice(args.Child as NShape);

                if (device == null)
                {
                    return;
                }

                // Insert all connections to recompute slot numbering and names
                // When the device is being inserted FOR REAL, this will be rolled back
                // first
                if (Document.ActiveLayer.GetDescendantFromUniqueId(shape.UniqueId, -1) != null)
                {
                    return;
                }
                View.Selection.DeselectAll();

                // Connector updates for the preview are recorded in their own named transaction so
                // NodeInsertedPreviewDoneHandler can undo them when the preview shape is removed;
                // the commit handler ignores this name.
                Document.HistoryService.StartTransaction(NodePreviewTransactionName);

                _preventNameUpdate = true;

                foreach (DeviceBase d in AllDevices)
                {
                    device.UpdateConnectors(d);
                }

                _preventNameUpdate = false;

                Document.HistoryService.Commit();
            }
        }

        private void NodeInsertedPreviewDoneHandler(NChildNodeEventArgs args)
        {
            // Only the move-preview shape ends a preview; its connector changes are undone with
            // renaming suppressed.
            if (args.Child is NConnectShapeMovePreview)
            {
                _preventNameUpdate = true;

                UndoHistoryTransaction(NodePreviewTransactionName);

                _preventNameUpdate = false;
            }
        }

        private void NodeBoundsChangedHandler(NNodeEventArgs args)
        {
            NShape node = args.Node as NShape;
            if (node != null)
            {
                // Notifications are raised only when something subscribes to DeviceShapeMoved and
                // no delete is in progress.
                if (!_isDeleting && DeviceShapeMoved != null)
                {
                    DeviceBase device = GetDevice(node);
                    if (device != null)
                    {
                        // The event center is told whether the change comes from an undo; without
                        // a document it is treated as not undoing.
                        bool undo = Document == null ? false : Document.HistoryService.IsUndoing;
                        DiagramEditorEventsCenter.Instance.NotifyDeviceBoundsChanged(new DeviceEventArgs(device, undo, false, device.Data.UniqueId));

                        device.UpdateName();
                        DeviceShapeMoved(this, new DeviceEventArgs(device));
                        if (device is ModuleBase)
                        {
                            // For modules, the connection is reported as active when the outward
                            // connector has an inward partner port.
                            NotifyModuleConnection(device, device.OutwardConnector != null && device.OutwardConnector.Port.InwardPort != null);
                        }
                    }
                }
            }
        }

        private void NodeInsertedHandler(NChildNodeEventArgs args)
        {
            NShape node = args.Child as NShape;
            bool isUndone = false;
            Guid insertedDeviceGuid = Guid.Empty;

            if (node != null)
            {
                Pause();
                
                // Need to check for copy operation
                // in this case, shapes have a previous id which can't be reused
                if (node.Tag != null && node.Tag is Guid)
                {
                    Guid tagId = (Guid)node.Tag;

                    if (_lastOpIsCopy)
                    {
                        insertedDeviceGuid = tagId;
                    }
                    else
                    {
                        // If the old id still exists in the document or in another configuration,
                        // the device was duplicated and the old id is used as the source to clone
                        // from.
                        bool documentHasTheDevice = Document.GetDescendantFromUniqueId(tagId, -1) != null;

                        if (!documentHasTheDevice)
                        {
                            foreach (var config in DeviceData.Configuration.FindConfigurationsForDevice(tagId, Configuration.ProjectHandle, Configuration))
                            {
                                documentHasTheDevice = true;
                                break;
                            }
                        }

                        // Means the metaobject is not to be replaced (e.g undo move with cut)
                        if (documentHasTheDevice)
                        {
                            insertedDeviceGuid = tagId;
                        }
                        else
                        {
                            // Otherwise the shape is a re-insert of a removed device, for example
                            // the undo of a delete. It gets its old id back in both the document
                            // and the open insert transaction, and a missing transaction entry
                            // throws.
                            var newDevice = UpdateElementId(node.UniqueId, tagId);

                            // If UpdateTransactionHelper is called successfully, then the nevron action was a "copy" operation
                            if (newDevice == null)
                            {
                                throw new InvalidOperationException("Shape was not found in current transaction!");
                            }

                            newDevice.Tag = null;
                            node.UniqueId = tagId;
                        }
                    }

                    // The tag is cleared with the shape's history paused, so clearing it is not an
                    // undoable step.
                    node.HistoryService.Pause();
                    node.Tag = null;
                    node.HistoryService.Resume();

                    isUndone = true;
                }

                // Existing data is restored as it is. With no data and no clone source, a new data
                // object is created for the shape's type through a constructor taking the id and
                // the configuration; a new cable takes the selected cable's name.
                var metaObject = Configuration.GetDevice(node.UniqueId);

                if (metaObject == null)
                {
                    if (insertedDeviceGuid.Equals(Guid.Empty))
                    {
                        if (typeof(NRoutableConnector).IsAssignableFrom(node.GetType()) && _selectedCable != null)
                        {
                            node.Name = _selectedCable.Name;
                        }

                        Type deviceType = DeviceBuilder.GetDataTypeForShape(node);

                        if (deviceType != null)
                        {
                            Configuration.AddDevice(
                                Activator.CreateInstance(deviceType, new object[] { node.UniqueId, Configuration }) as DeviceDataBase);
                        }
                    }
                    else
                    {
                        // this clone operation also copies the children
                        metaObject = Configuration.GetClonedDevice(insertedDeviceGuid, node.UniqueId);
                        if (metaObject == null)
                        {
                            // check for insert device from library case
                            foreach (var config in DeviceData.Configuration.FindConfigurationsForDevice(insertedDeviceGuid, Configuration.ProjectHandle, Configuration))
                            {
                                metaObject = config.GetClonedDevice(insertedDeviceGuid, node.UniqueId, Configuration);
                                if (metaObject != null)
                                {
                                    SaveCopyOfMetaObject(metaObject, config.GetDevice(insertedDeviceGuid));
                                    break;
                                }
                            }

                            if (metaObject == null)
                            {
                                if (typeof(NRoutableConnector).IsAssignableFrom(node.GetType()) && _selectedCable != null)
                                {
                                    node.Name = _selectedCable.Name;
                                }

                                Type deviceType = DeviceBuilder.GetDataTypeForShape(node);

                                if (deviceType != null)
                                {
                                    Configuration.AddDevice(
                                        Activator.CreateInstance(deviceType, new object[] { node.UniqueId, Configuration }) as DeviceDataBase);
                                }
                            }
                        }
                        else
                        {
                            SaveCopyOfMetaObject(metaObject, Configuration.GetDevice(insertedDeviceGuid));
                        }

                        Configuration.AddDevice(metaObject);
                    }
                }
                else
                {
                    Configuration.RestoreDevice(metaObject);
                }
            }

            DeviceBase device = GetDevice(node);

            // A shape with no device is taken off its parent, the paused events are resumed and
            // cable mode is left, so nothing is added to the diagram.
            if (device == null)
            {
                var parent = args.Child.ParentNode as NDiagramElementCollection;

                if (parent != null)
                {
                    parent.RemoveChild(args.Child);
                }

                if (View.EventSinkService.Status == ServiceStatus.Paused)
                {
                    Resume();
                }

                this.EnableCablesTool(false);
                return;
            }

            CableBase cable = device as CableBase;
            if (cable != null)
            {
                // A cable's formatting is applied, and its name is copied onto the history's copy
                // of the shape so that undo and redo keep it.
                cable.ApplyShapeFormatting();

                // Name value is set to base name in MetaObject. Which is different from control
                // Here, the control name is updated
                UpdateElementName(node.UniqueId, cable.Name);

                DeselectCurrentLibraryItem();
            }

            FixZIndexOrdering(device);
            // After a copy, selection history is rewritten for the new device and the delete
            // protection copied from the source is removed.
            if (_lastOpIsCopy)
            {
                RewriteSelectionHistoryForNewDevice(device, insertedDeviceGuid);
                RemoveDeleteProtection(device);
            }
            
            Resume();

            if (isUndone)
            {
                _pastedShapes.Add(device.Shape);
            }

            // Nothing is raised while a project update is running. The id passed is a new Guid
            // when there was no clone source, the shape's id when it differs from the source, and
            // otherwise the source; for example, a clone from A into shape B passes B.
            if (DeviceInserted != null && !ProjectUpdate.IsUpdating)
            {
                // Use the metaobject version to repaint if shape is changed
                bool undo = Document == null ? false : Document.HistoryService.IsUndoing;

                DeviceEventArgs eventArgs = new DeviceEventArgs(
                    device,
                    undo,
                    isUndone,
                    insertedDeviceGuid == Guid.Empty ? Guid.NewGuid() :
                    insertedDeviceGuid != device.Shape.UniqueId ? device.Shape.UniqueId : insertedDeviceGuid);
                DeviceInserted(this, eventArgs);
                DiagramEditorEventsCenter.Instance.NotifyDeviceInserted(eventArgs);
            }

            // Every completed insert leaves cable mode.
            this.EnableCablesTool(false);

            this.SuspendLayout();

            if (device.Name.Contains("NX4000"))
            {
                _nx4000Connected = true;
            }
            else if (device.Name.Contains("HX8320"))
            {
                _hx8320Connected = true;
            }

            this.ResumeLayout();
        }

        private void NodeRemovedHandler(NChildNodeEventArgs args)
        {
            DeviceBase device = GetDevice(args.Child as NShape);

            if (device != null)
            {
                // The data is removed from the configuration, and the shape's Tag keeps its id
                // with history paused so a later re-insert can be recognised.
                Configuration.RemoveDevice(device.Data);

                if (Document != null)
                {
                    Document.HistoryService.Pause();
                    device.Shape.Tag = device.Shape.UniqueId;
                    Document.HistoryService.Resume();
                }

                // Removing a rack renames the modules it holds.
                if (typeof(RackBase).IsAssignableFrom(device.GetType()))
                {
                    (device as RackBase).UpdateModuleNames(Document);
                }

                if (DeviceRemoved != null)
                {
                    // The undo flag is reported as true when there is no document.
                    DeviceRemoved(this, new DeviceEventArgs(device, Document != null ? Document.HistoryService.IsUndoing : true, false, Guid.Empty));
                }
            }
        }

        private void NodeConnectingHandler(NConnectionCancelEventArgs args)
        {
            // Whichever id does not resolve to an NPointPort is treated as the outward end, so the
            // two ids are swapped when the second one is not a point port.
            Guid outwardUniqueId = args.UniqueId1;
            NPointPort inwardPort = args.Document.GetDescendantFromUniqueId(args.UniqueId2) as NPointPort;
            if (inwardPort == null)
            {
                outwardUniqueId = args.UniqueId2;
                inwardPort = args.Document.GetDescendantFromUniqueId(args.UniqueId1) as NPointPort;
            }

            InwardConnector input = new InwardConnector(
                GetDevice(inwardPort.Shape),
                inwardPort as NPort);

            NConnectionPoint outwardPort = args.Document.GetDescendantFromUniqueId(outwardUniqueId) as NConnectionPoint;
            OutwardConnector output = new OutwardConnector(
                GetDevice(outwardPort.Shape),
                outwardPort);

            // Both ends must accept each other; otherwise the connection is cancelled, except
            // during undo or redo, which can restore it anyway.
            if (!input.CanConnectTo(output) || 
                !output.CanConnectTo(input))
            {
                args.Cancel = !IsUndoingOrRedoing;
            }
        }

        private void NodeDisconnectingHandler(NConnectionCancelEventArgs args)
        {
            // Can only disconnect modules
            var obj1 = args.Document.GetElementFromUniqueId(args.UniqueId1);
            // Climbs from the element two parents up to the owning module; a module whose data has
            // the Undeleteable attribute cannot be disconnected, and an earlier cancel is kept by
            // the OR.
            var device1 = obj1 != null ? ((INNode)obj1).ParentNode : null;
            var module = device1 != null ? device1.ParentNode as INUniquelyIdentifiable : null;
            
            if (module != null)
            {
                var data = Configuration.GetDevice(module.UniqueId);
                if (data != null)
                {
                    args.Cancel |= (data.Attributes & DeviceAttributes.Undeleteable) > 0;
                }
            }
        }

        private void NodeDisconnectedHandler(NConnectionEventArgs args)
        {
            // The second id is taken as the inward (rack) side and the first as the outward side.
            var inwardPort = args.Document.GetDescendantFromUniqueId(args.UniqueId2) as NConnectionPoint;
            var outwardPort = args.Document.GetDescendantFromUniqueId(args.UniqueId1) as NConnectionPoint;

            NShape rackShape = inwardPort != null ? inwardPort.Shape : null;
            RackBase rack = GetDevice(rackShape) as RackBase;
            if (rack != null)
            {
                // Removing a device from a rack frees the slot, renames the device unless renaming
                // is suppressed, reports the module as disconnected unless a selection is in
                // progress, and draws the module's disconnected signal.
                if (outwardPort != null)
                {
                    DeviceBase device = GetDevice(outwardPort.Shape);

                    rack.DisconnectDevice(device);
                    if (!_preventNameUpdate)
                    {
                        device.UpdateName();
                    }

                    if (!_isSelectingDeselecting)
                    {
                        NotifyModuleConnection(device, false);
                    }

                    ModuleBase module = device as ModuleBase;
                    if (module != null)
                    {
                        module.DrawDisconnectedSignal();
                    }
                }
            }
            else
            {
                // Without a rack, a cable on either end is disconnected from that port, with the
                // outward end tried first.
                CableBase cable = GetDevice(outwardPort.Shape) as CableBase;
                if (cable != null)
                {
                    cable.Disconnect(outwardPort);
                    return;
                }

                cable = GetDevice(rackShape) as CableBase;
                if (cable != null)
                {
                    cable.Disconnect(inwardPort);
                    return;
                }
            }
        }

        private void NodeConnectedHandler(NConnectionEventArgs args)
        {
            // Normal connections come from Nevron, so forceConnection is false; ExecuteEditorPaste
            // calls the overload with true.
            NodeConnectedHandler(args, false);
        }

        private void NodeConnectedHandler(NConnectionEventArgs args, bool forceConnection)
        {
            int slot;
            Guid outwardUniqueId = args.UniqueId1;

            var inwardPort = args.Document.GetDescendantFromUniqueId(args.UniqueId2) as NConnectionPoint;
            // The rack is looked for on the second id first, then on the first, and the outward id
            // is swapped to match.
            RackBase rack = GetDevice(inwardPort.Shape) as RackBase;
            if (rack == null)
            {
                inwardPort = args.Document.GetDescendantFromUniqueId(args.UniqueId1) as NConnectionPoint;
                DeviceBase d = GetDevice(inwardPort.Shape);
                rack = (d as RackBase);
                if (rack == null)
                {
                    // protection case for variables and cables
                    CableBase cable = d as CableBase;
                    NConnectionPoint outwardPort;
                    if (cable != null)
                    {
                        outwardPort = args.Document.GetDescendantFromUniqueId(args.UniqueId2) as NConnectionPoint;
                        slot = Byte.Parse(outwardPort.Name.Split('_')[1], NumberStyles.Integer, CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        inwardPort = args.Document.GetDescendantFromUniqueId(args.UniqueId2) as NConnectionPoint;
                        cable = GetDevice(inwardPort.Shape) as CableBase;
                        if (cable == null)
                        {
                            return;
                        }

                        outwardPort = args.Document.GetDescendantFromUniqueId(args.UniqueId1) as NConnectionPoint;
                        slot = Byte.Parse(outwardPort.Name.Split('_')[1], NumberStyles.Integer, CultureInfo.InvariantCulture);
                    }

                    DeviceBase device = GetDevice(outwardPort.Shape);
                    cable.Connect(inwardPort, device, (byte)slot);

                    // Fix name update problem
                    ((cable.Shape as NRoutableConnector)).Reroute();

                    return;
                }

                outwardUniqueId = args.UniqueId2;
            }

            // The rack slot is parsed the same way from the inward port's name, for example
            // "Slot_4" gives 4; a name without an underscore throws IndexOutOfRangeException.
            slot = Int32.Parse(inwardPort.Name.Split('_')[1], NumberStyles.Integer, CultureInfo.InvariantCulture);

            var outputPort = args.Document.GetDescendantFromUniqueId(outwardUniqueId) as NConnectionPoint;
            DeviceBase outwardDevice = GetDevice(outputPort.Shape);

            // The force flag is passed through, so reconnections replayed after a paste reach the
            // rack too.
            rack.ConnectToSlot(outwardDevice, slot, forceConnection);

            if (outwardDevice.Name.Contains("NX4000") && _nx4000Connected)
            {
                _nx4000Connected = false;
            }
            else if (outwardDevice.Name.Contains("HX8320") && _hx8320Connected)
            {
                _hx8320Connected = false;
            }

            // Connection notices and removal of the disconnected signal are skipped while a
            // selection is in progress; the full rebuild that follows runs for every rack
            // connection.
            if (rack != null && !_isSelectingDeselecting)
            {
                NotifyModuleConnection(outwardDevice, true);

                ModuleBase module = outwardDevice as ModuleBase;
                if (module != null)
                {
                    module.RemoveDisconnectedSignal();
                }
            }

            RefreshConfiguration();
        }
        #endregion

        /// <summary>
        /// In Copy operation, Nevron deselects the copied shape, then later selects it back.
        /// Since selecting was done after my reverse selection sorting, the copied shape remains deselected.
        /// In Cut operation, Nevron does the same... but I already reverse the sort, so the block remains selected.
        /// This algorithm checks is selection operation was called and re-writes the selection transaction
        /// the way is supposed to be done.
        /// </summary>
        private void HistoryService_OperationRecorded(object sender, EventArgs e)
        {
            if (Document == null)
            {
                return;
            }

            // Looks at the innermost open transaction; with none, or with no operations in it,
            // nothing is changed.
            NTransaction topTransation = 
                Document.HistoryService.TransactionStack.Peek() as NTransaction;

            if (topTransation == null || topTransation.Operations.Count == 0)
            {
                return;
            }

            // Mirrored Cut (this was hard to find, since it is a transaction inside a transaction)
            if (topTransation.Description.Equals(NDR.TransactionCut, StringComparison.Ordinal))
            {
                // Obtains the internal transition to put each value in the correct order
                NTransaction internalTransaction = topTransation.Operations[0] as NTransaction;

                int removeIndex = 0;
                while (!(internalTransaction.Operations[removeIndex] is NRemoveElementOperation))
                {
                    removeIndex++;
                }

                for (int i = 0; i < internalTransaction.Operations.Count; i++)
                {
                    NOperation operation = internalTransaction.Operations[i];
                    if (operation is NTransaction)
                    {
                        internalTransaction.Operations.RemoveAt(i);
                        internalTransaction.Operations.Insert(removeIndex, operation);
                    }
                }
                
                return;
            }

            // Copy needs a different operation to be done.
            var op = topTransation.Operations[topTransation.Operations.Count - 1];

            if (op == null || !op.Description.Equals(NodeSelectionTransactionName, StringComparison.OrdinalIgnoreCase))
            {
                // Mirrored Delete
                if (op.Description.Equals(NDR.HistoryOperationDisconnectElements, StringComparison.Ordinal)
                    && topTransation.Description.StartsWith(DeleteTransactionName, StringComparison.Ordinal))
                {
                    topTransation.Operations.Remove(op);
                    topTransation.Operations.Insert(0, op);
                }

                return;
            }

            // Remove the selection transaction operation from where it was supposed to be
            // and insert at the end of the undo stack.
            // Removing while iterating on a foreach is not permitted, so I have
            // to do it by my own
            topTransation.Operations.Remove(op);
            Document.HistoryService.UndoStack.Add(op);
        }

        /// <summary>
        /// Remove undo steps on history service transaction commit operation.
        /// </summary>
        private void HistoryService_TransactionCommited(object sender, EventArgs e)
        {
            var hs = sender as NDocumentHistoryService;

            // Only the top undo entry is examined, and nothing happens when it is not a
            // transaction.
            NTransaction topTransaction = hs.UndoStack.Peek() as NTransaction;
            if (topTransaction == null) 
            {
                return;
            }

            string topTransactionName = topTransaction.Description;

            // Editor-internal transactions and commits nested inside another open transaction are
            // left on the stack as they are.
            if (topTransactionName == NodeSelectionTransactionName ||
                topTransactionName == NodePreviewTransactionName ||
                topTransactionName == CableConnectionTransactionName ||
                hs.TransactionStack.Count > 0)
            {
                return;
            }

            // A rolled-back insert is undone immediately. _removePasteFromHistory is cleared here
            // only for a non-paste rollback, and _resetUndoFlag always is.
            if (_removePasteFromHistory)
            {
                topTransaction.Undo(hs);
                //In case of DeleteObject operation a paste action inside cut action  
                //causes a duplicated device 
                if (_resetUndoFlag)
                {
                    _removePasteFromHistory = false;
                }
                _resetUndoFlag = false;
            }
            else
            {
                // Otherwise the transaction is popped off the document's undo stack and handed to
                // OnCompletedOperation.
                OnCompletedOperation(hs.UndoStack.Pop());
            }
        }

        private void DrawingView_KeyUp(object sender, KeyEventArgs e)
        {
            // Escape in cable mode leaves it, deselects the library item and clears the selection.
            if (e.KeyCode == Keys.Escape && _selectedCable != null)
            {
                this.EnableCablesTool(false);
                DeselectCurrentLibraryItem();
                View.Selection.DeselectAll();
            }
        }

        #region Context menu handling

        private void BuildContextMenu(ContextMenu menu, NShape shape)
        {
            if (shape == null)
            {
                // Background menu: a View submenu with grid, rulers, ports and zoom, plus a Paste
                // item. Icon numbers are indexes in contextMenuImageList: 4 Grid, 8 Rulers, 6
                // Ports, 11 ZoomIn, 12 ZoomOut, 5 Paste.
                var subitems = new List<MenuItem>();

                subitems.AddRange(
                    new MenuItem[]
                    {
                        CreateContextMenuItem(
                            menu, 
                            ContextMenuCommand.Grid, 
                            Shortcut.None, 
                            null, true, 
                            4, 
                            GetContextMenuCommandState(ContextMenuCommand.Grid)),
                        CreateContextMenuItem(
                            menu, 
                            ContextMenuCommand.Rulers, 
                            Shortcut.None, 
                            null, 
                            true, 
                            8, 
                            GetContextMenuCommandState(ContextMenuCommand.Rulers)),
                        CreateContextMenuItem(
                            menu, 
                            ContextMenuCommand.Ports, 
                            Shortcut.None, 
                            null, 
                            true, 
                            6, 
                            GetContextMenuCommandState(ContextMenuCommand.Ports)),
                        CreateContextMenuItem(
                            menu),
                        CreateContextMenuItem(
                            menu, 
                            ContextMenuCommand.ZoomIn, 
                            Shortcut.None, 
                            null, 
                            true, 
                            11, 
                            false),
                        CreateContextMenuItem(
                            menu, 
                            ContextMenuCommand.ZoomOut, 
                            Shortcut.None, 
                            null, 
                            true, 
                            12, 
                            false),
                    });

                CreateContextMenuItem(
                    menu);

                CreateContextMenuItem(
                    menu, 
                    ContextMenuCommand.Paste, 
                    Shortcut.CtrlV, 
                    null, CanPaste(), 
                    5, 
                    false);

                CreateContextMenuItem(
                    menu);

                // View submenu
                CreateContextMenuItem(
                    menu, 
                    ContextMenuCommand.View, 
                    subitems.ToArray());                
            }
            else
            {
                // The device items are enabled only when exactly one node is selected, and edit,
                // reset and properties also need a device type above Undefined. Icons 2 Cut, 1
                // Copy, 5 Paste, 3 Delete and 7 Properties come from the same image list, and -1
                // means no icon.
                bool hasSelection = View.Selection.Nodes.Count == 1;
                bool hasProperties = hasSelection && GetDevice(shape).DeviceType > DeviceType.Undefined;
                bool hasReset = hasSelection && GetDevice(shape).DeviceType > DeviceType.Undefined;
                bool hasUserManual = hasSelection && GetDevice(shape).DeviceType > DeviceType.Undefined;
                bool hasDiagnostic = hasSelection && HasDiagnostic(shape);
                bool showSiteSearch = hasSelection;

                bool showImportFromCsv = hasSelection && IsImportFromCsvEnabled(GetDevice(shape));
                bool showExportToCsv = hasSelection && IsExportToCsvEnabled(GetDevice(shape));

                CreateContextMenuItem(menu, ContextMenuCommand.Cut, Shortcut.CtrlX, shape, CanCut(), 2, false);
                CreateContextMenuItem(menu, ContextMenuCommand.Copy, Shortcut.CtrlC, shape, CanCopy(), 1, false);
                CreateContextMenuItem(menu, ContextMenuCommand.Paste, Shortcut.CtrlV, shape, CanPaste(), 5, false);
                CreateContextMenuItem(menu, ContextMenuCommand.Delete, Shortcut.None, shape, CanDelete(), 3, false);
                CreateContextMenuItem(menu);
                CreateContextMenuItem(menu, ContextMenuCommand.EditObject, Shortcut.None, shape, hasProperties, 7, false);
                CreateContextMenuItem(menu, ContextMenuCommand.Reset, Shortcut.None, shape, hasReset, -1, false);
                CreateContextMenuItem(menu, ContextMenuCommand.Properties, Shortcut.None, shape, hasUserManual, -1, false);
                CreateContextMenuItem(menu, ContextMenuCommand.Diagnostics, Shortcut.None, shape, hasDiagnostic, -1, false);
                // Site search and the CSV items are added only when the device supports them;
                // their enabled state is worked out separately.
                if (HasUrlProductQuery(shape))
                {
                    CreateContextMenuItem(menu, ContextMenuCommand.SiteSearch, Shortcut.None, shape, showSiteSearch, -1, false);
                }

                if (HasImportFromCsv(GetDevice(shape)))
                {
                    CreateContextMenuItem(menu, ContextMenuCommand.ImportFromCsv, Shortcut.None, shape, showImportFromCsv, -1, false);
                }

                if (HasExportToCsv(GetDevice(shape)))
                {
                    CreateContextMenuItem(menu, ContextMenuCommand.ExportToCsv, Shortcut.None, shape, showExportToCsv, -1, false);
                }
            }
        }

        private ExtendedMenuItem CreateContextMenuItem(ContextMenu menu, ContextMenuCommand command, Shortcut shortcut, NShape shape, bool enabled, int iconIndex, bool strikeout)
        {
            // Each item carries its command and shape, and a click calls
            // ContextMenu_ExecuteCommand. The strikeout argument is what sets the item's Checked
            // mark.
            ExtendedMenuItem item = new ExtendedMenuItem(ContextMenuCommandToString.ToString(command), ContextMenu_ExecuteCommand, shortcut, shape, command);

            menuExtender.SetExtEnable(item, true);

            item.Enabled = enabled;
            item.Checked = strikeout;

            if (iconIndex > -1)
            {
                this.menuExtender.SetImageIndex(item, iconIndex);
            }

            menu.MenuItems.Add(item);

            return item;
        }

        private ExtendedMenuItem CreateContextMenuItem(ContextMenu menu, ContextMenuCommand command, MenuItem[] subitems)
        {
            // Builds an enabled item with no icon and adds the given items as its submenu.
            var item = this.CreateContextMenuItem(menu, command, Shortcut.None, null, true, -1, false);
            item.MenuItems.AddRange(subitems);

            return item;
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Keep method overloading the same for all three methods")]
        private ExtendedMenuItem CreateContextMenuItem(ContextMenu menu)
        {
            // Adds a default ExtendedMenuItem with no command, shape or click handler.
            var item = new ExtendedMenuItem();

            menu.MenuItems.Add(item);

            return item;
        }

        private void ContextMenu_ExecuteCommand(object sender, EventArgs args)
        {
            ExtendedMenuItem item = sender as ExtendedMenuItem;
            // Runs the command stored on the clicked item against the shape it was built for.
            ExecuteContextMenuCommand(item.Command, item.Shape);

        }

        #endregion

        #region Nevron diagram commands

        private void ExecuteNevronDiagramCommand(DiagramCommand command)
        {
            // The DiagramCommand value is used as the commander's numeric command id.
            NDiagramButtonCommand diagramCommand =
                _commander.Commands.GetCommandFromId((int)command) as NDiagramButtonCommand;

            diagramCommand.Execute();
        }

        #endregion

        #region Protected methods
        /// <summary>
        /// Undoes the last paste operation.
        /// </summary>
        private void UndoLastPasteOperation()
        {
            if (Document == null)
            {
                return;
            }

            var hs = Document.HistoryService;

            // Undoes the top entry and discards the redo entry that results, so the paste cannot
            // be redone.
            if (hs.UndoStack.Count > 0)
            {
                hs.Undo();

                if (hs.RedoStack.Count > 0)
                {
                    hs.RedoStack.Pop();
                }
            }
        }

        /// <summary>
        /// Pauses repaints and paired events.
        /// </summary>
        private void Pause()
        {
            // Suspends repainting, the view and document event sinks and the history service;
            // nothing happens without a document.
            if (Document != null)
            {
                NControlHelper.BeginUpdate(nDrawingView1);
                View.EventSinkService.Pause();
                Document.EventSinkService.Pause();
                Document.HistoryService.Pause();
            }
        }

        /// <summary>
        /// Resumes repaitns and paired events.
        /// </summary>
        private void Resume()
        {
            if (Document == null)
            {
                return;
            }

            // Resumes in the reverse order of Pause and finishes by updating all views.
            Document.HistoryService.Resume();
            Document.EventSinkService.Resume();
            View.EventSinkService.Resume();
            NControlHelper.EndUpdate(nDrawingView1, true);
            Document.UpdateAllViews();
        }

        private void RewriteSelectionHistoryForNewDevice(DeviceBase device, Guid originalDeviceGuid)
        {
            // For each selection transaction on the undo stack, property changes recorded on ports
            // of the original device are copied onto the matching ports of the new device.
            foreach (NOperation operation in Document.HistoryService.UndoStack)
            {
                if (operation.Description.Equals(NodeSelectionTransactionName))
                {
                    NOperationList ops = (operation as NTransaction).Operations;
                    if (ops.Count > 0)
                    {
                        // The operations are copied into an array first, so the operations added
                        // below do not change the list being searched.
                        NOperation[] operations = new NOperation[ops.Count];
                        ops.CopyTo(operations, 0);

                        foreach (NElementPropertyChangeOperation elementPropertyOperation in new List<NOperation>(operations).FindAll(o =>
                        {
                            NElementPropertyChangeOperation elementPropOp = o as NElementPropertyChangeOperation;
                            if (elementPropOp != null)
                            {
                                NPort partnerPort = nDrawingDocument1.ActiveLayer.GetDescendantFromUniqueId(elementPropOp.ElementUniqueId, -1) as NPort;
                                if (partnerPort != null)
                                {
                                    return ((NShapePoint)partnerPort).Shape.UniqueId.Equals(originalDeviceGuid);
                                }
                            }

                            return false;
                        }))
                        {
                            // The port index is the number after the first underscore of the
                            // original port's name, and the new port is taken at that index minus
                            // one; for example, "Port_2" maps to child 1.
                            int indexOfPartner = Int32.Parse(
                                (nDrawingDocument1.ActiveLayer.GetDescendantFromUniqueId(elementPropertyOperation.ElementUniqueId, -1) as NPort).Name.Split('_')[1],
                                CultureInfo.InvariantCulture);

                            NPort newPartnerPort = device.Shape.Ports.GetChildAt(indexOfPartner - 1) as NPort;

                            // Create operation manually and set private fields.
                            NElementPropertyChangeOperation newOp = new NElementPropertyChangeOperation(
                                elementPropertyOperation.Description,
                                newPartnerPort,
                                elementPropertyOperation.PropertyName);

                            // This field holds the property value copy
                            // in the internal class
                            typeof(NElementPropertyChangeOperation).GetField(
                                "lIll1I1l", 
                                BindingFlags.NonPublic | BindingFlags.Instance)
                                .SetValue(
                                    newOp, 
                                    elementPropertyOperation.PropertyValueCopy);

                            ops.Add(newOp);
                        }
                    }
                }
            }
        }
        #endregion

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Disposes the designer component container before the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the drawing view and document, connects them, and loads the context-menu image
        /// list whose index order gives the icon numbers used by BuildContextMenu.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DiagramEditor));
            this.nDrawingView1 = new Evsatro.DiagramEditor.Workaround.WorkaroundDrawingView();
            this.nDrawingDocument1 = new Evsatro.DiagramEditor.Workaround.WorkaroundDrawingDocument();
            this.contextMenuImageList = new System.Windows.Forms.ImageList(this.components);
            this.menuExtender = new Evsatro.DiagramEditor.ContextMenu.MenuExtender(this.components);
            this.SuspendLayout();
            //
            // nDrawingView1
            //
            this.nDrawingView1.AllowDrop = true;
            resources.ApplyResources(this.nDrawingView1, "nDrawingView1");
            this.nDrawingView1.Document = this.nDrawingDocument1;
            this.nDrawingView1.Name = "nDrawingView1";
            //
            // contextMenuImageList
            //
            this.contextMenuImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("contextMenuImageList.ImageStream")));
            this.contextMenuImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.contextMenuImageList.Images.SetKeyName(0, "Arrowheads");
            this.contextMenuImageList.Images.SetKeyName(1, "Copy");
            this.contextMenuImageList.Images.SetKeyName(2, "Cut");
            this.contextMenuImageList.Images.SetKeyName(3, "Delete");
            this.contextMenuImageList.Images.SetKeyName(4, "Grid");
            this.contextMenuImageList.Images.SetKeyName(5, "Paste");
            this.contextMenuImageList.Images.SetKeyName(6, "Ports");
            this.contextMenuImageList.Images.SetKeyName(7, "Properties");
            this.contextMenuImageList.Images.SetKeyName(8, "Rulers");
            this.contextMenuImageList.Images.SetKeyName(9, "Shadows");
            this.contextMenuImageList.Images.SetKeyName(10, "SnapToGrid");
            this.contextMenuImageList.Images.SetKeyName(11, "ZoomIn");
            this.contextMenuImageList.Images.SetKeyName(12, "ZoomOut");
            //
            // menuExtender
            //
            this.menuExtender.Font = null;
            this.menuExtender.ImageList = this.contextMenuImageList;
            this.menuExtender.SystemFont = true;
            // 
            // DiagramEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.nDrawingView1);
            this.Name = "DiagramEditor";
            this.Load += new System.EventHandler(this.DiagramEditor_Load);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Configures the view and tools, binds every event handler and attaches the context-menu
        /// delegate, then rebuilds the configuration. Handlers are bound only here, so no document
        /// events are handled before Load.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "This is the syntax correct of the name.")]
        protected virtual void DiagramEditor_Load(object sender, EventArgs e)
        {
            // Preventing zoom exception
            nDrawingView1.Document.Settings.MaxZoomFactor = 0.9f;
            nDrawingView1.Document.Settings.MinZoomFactor = 0.3f;

            // Zoom is limited to between 0.3 and 0.9. Rotation and pin-point trackers and view
            // messages are hidden, and the undo limit is raised to 100000 levels.
            View.BeginInit();

            nDrawingView1.TrackersManager.ShowRotatatedBoundsTrackers = false;
            nDrawingView1.TrackersManager.ShowRotationTrackers = false;
            nDrawingView1.TrackersManager.ShowPinPointTrackers = false;
            View.ShowMessages = false;

            Document.HistoryService.MaxUndoLevels = 100000;
            // Keyboard tool is disabled and moving cannot duplicate. New connectors are
            // right-angle routed, can be dropped unconnected, are aborted with Escape and are not
            // selected after creation.
            View.Controller.Tools.DisableTools(NDWFR.ToolKeyboard);
            (View.Controller.Tools.GetToolByName(NDWFR.ToolMove) as NMoveTool).AllowDuplication = false;

            NCreateConnectorTool connectorCreator = View.Controller.Tools.GetToolByName(NDWFR.ToolCreateConnector) as NCreateConnectorTool;
            connectorCreator.ConnectorType = ConnectorType.RightAngleRouted;
            connectorCreator.AllowCreateDisconnected = true; 
            connectorCreator.AbortKey = Keys.Escape;
            connectorCreator.SelectNewElement = false;

            BindEventHandlers();

            View.DelegateBuildContextMenu = new BuildContextMenu(ContextMenuPopup);

            nDrawingDocument1.BeginInit();
            nDrawingDocument1.AutoBoundsMode = AutoBoundsMode.GrowShrink;

            // Scrolls to the top-left by stepping |Minimum / SmallChange| times in each direction;
            // for example, a minimum of -500 with a small change of 10 gives 50 steps.
            View.ScrollInDirection(CompassDirection.North, Math.Abs(View.VertScrollbar.Minimum / View.VertScrollbar.SmallChange));
            View.ScrollInDirection(CompassDirection.West, Math.Abs(View.HorzScrollbar.Minimum / View.HorzScrollbar.SmallChange));

            nDrawingDocument1.EndInit();
            View.EndInit();

            RefreshConfiguration();
        }

        /// <summary>
        /// Called with a module and its new connection state after connects, disconnects and moves;
        /// it does nothing in this class.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", Justification = "The parameter is used by a interface.")]
        protected virtual void NotifyModuleConnection(DeviceBase module, bool connected)
        {
        }

        /// <summary>
        /// The four CSV hooks return false here, so the CSV items are neither shown nor enabled
        /// unless a derived class changes that.
        /// </summary>
        protected virtual bool HasImportFromCsv(DeviceBase deviceBase)
        {
            return false;
        }

        protected virtual bool HasExportToCsv(DeviceBase deviceBase)
        {
            return false;
        }

        protected virtual bool IsImportFromCsvEnabled(DeviceBase deviceBase)
        {
            return false;
        }

        protected virtual bool IsExportToCsvEnabled(DeviceBase deviceBase)
        {
            return false;
        }
    }
}
