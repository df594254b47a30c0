/*
 * Shows a Configuration's devices as shapes in a Nevron drawing view and keeps shapes and data in
 * step both ways: RefreshConfiguration builds missing shapes from data, and handlers bound in
 * DiagramEditor_Load turn shape inserts, removals, connections and moves into configuration
 * changes and host events. Copy and cut stamp each shape's Tag with its id, and the static
 * _lastOpIsCopy tells NodeInsertedHandler whether that id means clone or reuse. Clipboard, delete
 * and menu commands first pass Can* checks on login, CPUs, protection, single selection and an I/O
 * module limit. Pause and Resume bracket bulk changes, and history handlers reorder or drop
 * recorded operations.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using DevicesShapeControllers.DevicesBase;
using DevicesShapeMakers.ShapeMakers.Connectors;
using DevicesShapeMakers.ShapeMakers.DevicesBase;
using DevicesShapeMakers.Wrappers;
using Nevron;
using Nevron.Collections;
using Nevron.Diagram;
using Nevron.Diagram.WinForm;
using Nevron.Diagram.WinForm.Commands;
using Nevron.Dom;
using Nevron.Filters;
using Nevron.GraphicsCore;
using Nevron.UI.WinForm;
using Nevron.UI.WinForm.Controls;
using Evsatro.DiagramEditor.Base.ContextMenu;
using Evsatro.DiagramEditor.Base.Events;
using Evsatro.DiagramEditor.Base.Helpers;
using Evsatro.DiagramEditor.Base.Workaround;
using Evsatro.Devices;
using Evsatro.Devices.DeviceData;
using Evsatro.Devices.DeviceData.Accessories;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.ProjectUpdate;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Devices.ShapeControllers.Modules;
using DevicesShapeMakersDevicesBase = DevicesShapeMakers.ShapeMakers.DevicesBase;

namespace Evsatro.DiagramEditor.Base.Controls
{
    public partial class DiagramEditor : UserControl, IHasConfiguration
    {
        # region Private members

        /// <summary>
        /// Transaction descriptions the editor looks for later. HistoryService_TransactionCommited
        /// ignores commits named with the selection, preview or cable-connection name,
        /// UndoHistoryTransaction finds a stored transaction by name, and delete transactions are
        /// matched only by the DeleteTransactionName prefix because InternalExecuteEditorDelete
        /// appends a timestamp to it.
        /// </summary>
        private const string NodeSelectionTransactionName = "NodeSelectionTransaction";
        private const string NodePreviewTransactionName = "NodePreviewTransaction";
        private const string CableConnectionTransactionName = "CableConnectionTransaction";
        private const string DeleteTransactionName = "DeleteTransaction";

        /// <summary>
        /// _commander runs the library's built-in view commands (grid, rulers, ports, zoom,
        /// snapping) by id against nDrawingView1. _pastedShapes is cleared at the start of each
        /// ExecuteEditorPaste and filled by NodeInsertedHandler with every inserted shape that
        /// carried a Guid Tag, so the paste can reconnect and rename them afterwards.
        /// </summary>
        private readonly NDiagramCommander _commander;
        private readonly List<NShape> _pastedShapes;

        /// <summary>
        /// Static, so the license is set once per process no matter how many editors are created.
        /// </summary>
        private static bool _isNevronLicensed;
        /// <summary>
        /// shouldDisableCommands is true while NodeInsertedHandler processes an insertion. The two
        /// connection flags are raised when an inserted device's name contains NX4000 or HX8320 and
        /// lowered by NodeConnectedHandler once such a device is plugged into a rack.
        /// </summary>
        private bool shouldDisableCommands;
        private bool _nx4000Connected = false;
        private bool _hx8320Connected = false;

        /// <summary>
        /// Static, so it is shared by every editor instance: ExecuteEditorCopy sets it and
        /// ExecuteEditorCut clears it. NodeInsertedHandler reads it to decide whether a Guid Tag on
        /// an inserted shape names a source device to clone (after copy) or an id to take back if
        /// it is free (after cut).
        /// </summary>
        private static bool _lastOpIsCopy = false;


        /// <summary>
        /// Holds the device data shown by the diagram. The property setter refuses null, but the
        /// field stays null until Configuration is first assigned, and RefreshConfiguration
        /// enumerates it directly, so a Configuration must be set before the control loads or gains
        /// focus.
        /// </summary>
        private Configuration _configuration;
        /// <summary>
        /// Set by RollBackInsertAction; while true, HistoryService_TransactionCommited undoes the
        /// next ordinary committed transaction and ExecuteEditorPaste skips reconnecting pasted
        /// shapes.
        /// </summary>
        private bool _removePasteFromHistory;
        /// <summary>
        /// When true, the undo performed for _removePasteFromHistory also clears that flag, so only
        /// one transaction is undone; when false the flag stays set until ExecuteEditorPaste clears
        /// it.
        /// </summary>
        private bool _resetUndoFlag = false;
        /// <summary>
        /// While true, NodeDisconnectedHandler does not rename the disconnected device; raised
        /// around bulk connector updates so intermediate disconnects do not produce names.
        /// </summary>
        private bool _preventNameUpdate;
        /// <summary>
        /// The cable chosen for drawing; non-null means the cable tool is armed. Its name is given
        /// to the next connector inserted, and selecting a node, pressing Escape or finishing an
        /// insert disarms it.
        /// </summary>
        private NRoutableConnector _selectedCable;
        /// <summary>
        /// True while selection or deselection events are being handled, so connect and disconnect
        /// handlers raised meanwhile do not call NotifyModuleConnection or alter disconnected
        /// signals.
        /// </summary>
        private bool _isSelectingDeselecting;
        /// <summary>
        /// True only during ExecuteEditorDelete's removal, so NodeBoundsChangedHandler ignores
        /// bounds changes of shapes that are being removed.
        /// </summary>
        private bool _isDeleting;
        /// <summary>
        /// Set by a double click so NDrawingView1_MouseMove runs one more RefreshConfiguration on
        /// the next mouse move, then clears it.
        /// </summary>
        private bool refresh;
        # endregion


        #region "Constructors"

        /// <summary>
        /// Sets the library license once per process before InitializeComponent creates the view
        /// and document, gives the document a fresh UniqueId and binds the commander to the view.
        /// Event handlers are not bound here; DiagramEditor_Load does that, so no document or view
        /// events are handled before the control loads.
        /// </summary>
        public DiagramEditor()
        {
            if (!IsNevronLicensed)
            {
                var ln = new NLicense("NEVRON-LICENSE-KEY-PLACEHOLDER");
                NLicenseManager.Instance.SetLicense(ln);
                NLicenseManager.Instance.LockLicense = true;

                IsNevronLicensed = true;
            }

            InitializeComponent();
            // A new Guid per instance, so each editor's document carries its own id.
            nDrawingDocument1.UniqueId = Guid.NewGuid();
            _commander = new NDiagramCommander { View = nDrawingView1 };
            _commander.View.GlobalVisibility.ShowGuidelines = false;
            _pastedShapes = new List<NShape>();

            //Avoid drag from element to Windows. Because when droping in Windows an exception encounter
            nDrawingView1.QueryContinueDrag += OnDrawingViewQueryContinueDrag;
        }

        #endregion "Constructors"

        #region "Public Members"

        /// <summary>
        /// DeviceEdit is raised by the edit command, a double click and Enter or F2; DeviceReset by
        /// the reset command. The remaining events come from the selection handlers (with a
        /// selected flag), from NodeInsertedHandler, NodeRemovedHandler and
        /// NodeBoundsChangedHandler.
        /// </summary>
        public event EventHandler<DeviceEventArgs> DeviceEdit;

        public event EventHandler<DeviceEventArgs> DeviceReset;

        public event EventHandler<DeviceEventArgs> DeviceSelection;
        public event EventHandler<DeviceEventArgs> DeviceInserted;
        public event EventHandler<DeviceEventArgs> DeviceRemoved;
        public event EventHandler<DeviceEventArgs> DeviceShapeMoved;

        /// <summary>
        /// Static and shared across instances; the constructor reads it to set the license only the
        /// first time.
        /// </summary>
        public static bool IsNevronLicensed
        {
            get { return _isNevronLicensed; }
            set { _isNevronLicensed = value; }
        }

        public NView View
        {
            get { return nDrawingView1; }
        }

        public NDrawingDocument Document
        {
            get { return nDrawingView1.Document; }
        }

        public Configuration Configuration
        {
            get { return _configuration; }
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
        /// Reading builds a new XmlDocument holding the current location of every device shape;
        /// assigning moves shapes to the stored locations. The setter casts to XmlDocument, so any
        /// other IXPathNavigable arrives as null in ArrangeDiagramLayout.
        /// </summary>
        public IXPathNavigable Positions
        {
            get
            {
                return ObtainDevicePositions();
            }
            set
            {
                ArrangeDiagramLayout(value as XmlDocument);
            }
        }
        /// <summary>
        /// NodeConnectingHandler uses this to let connections replayed by undo or redo through even
        /// when the connectors would reject them.
        /// </summary>
        public virtual bool IsUndoingOrRedoing
        {
            get { return Document.HistoryService.IsUndoingOrRedoing; }
        }

        /// <summary>
        /// Protected so subclasses can arm the cable tool; EnableCablesTool(true) builds the device
        /// to update from this value.
        /// </summary>
        protected NRoutableConnector SelectedCable
        {
            get { return _selectedCable; }
            set { _selectedCable = value; }
        }

        protected bool NameUpdateDisabled
        {
            get { return _preventNameUpdate; }
        }

        protected bool ShouldDisableCommands
        {
            get { return shouldDisableCommands; }
        }

        /// <summary>
        /// Enumerated lazily on each use: walks every descendant of the document at any depth (-1)
        /// that is a group or a routable connector, the two shape kinds devices and cables use, and
        /// yields what GetDevice returns for each one.
        /// </summary>
        private IEnumerable<DeviceBase> AllDevices
        {
            get
            {
                INFilter filter = new NOrFilter(new INFilter[]
                {
                    new NInstanceOfTypeFilter(typeof(NGroup)),
                    new NInstanceOfTypeFilter(typeof(NRoutableConnector))
                });
                foreach (INNode node in Document.Descendants(filter, -1))
                {
                    yield return GetDevice(node as NShape);
                }
            }
        }

        /// <summary>
        /// Counts configured devices whose first category, or any ancestor of it, is the I/O
        /// modules category; devices without a DeviceObject are skipped. Only Categories[0] is
        /// consulted, so a device is judged by its first listed category alone.
        /// </summary>
        public int TotalOfIOModules()
        {
            int totalOfIOModules = 0;

            foreach (DeviceDataBase device in Configuration)
            {
                if (device.DeviceObject != null)
                {
                    var categories = DeviceCategories.GetCategoryAncestors(device.DeviceObject.DeviceInfo.Categories[0]);
                    if (DeviceCategories.HasCategory(categories, DeviceCategories.IOModulesCategory))
                    {
                        totalOfIOModules++;
                    }
                }
            }

            return totalOfIOModules;
        }


        /// <summary>
        /// Copy is refused while LoginHelper reports a login; otherwise the current selection is
        /// checked.
        /// </summary>
        public bool CanCopy()
        {
            if (LoginHelper.IsLogged())
            {
                return false;
            }

            return CanCopy(View.Selection.Nodes);
        }

        /// <summary>
        /// Rules in order: no CPU among the shapes, at most one node, every shape must have a
        /// DeviceObject, and the copy must keep the I/O module count within NumberLimitOfIOModules.
        /// Example: with a limit of 10 and 10 modules configured, copying one I/O module gives 10 +
        /// 1 = 11 &gt; 10 and is refused, while copying any other device gives 10 + 0 and passes.
        /// An empty list passes every check but returns false at the end.
        /// </summary>
        public bool CanCopy(NNodeList nodes)
        {
            if (HasCpu(ToShapes(nodes)))
            {
                return false;
            }

            if (nodes.Count > 1)
            {
                return false;
            }

            int numberIoModules = 0;
            foreach (var nShape in ToShapes(nodes))
            {
                var device = Configuration.GetDevice(nShape.UniqueId, true);
                if (device.DeviceObject != null)
                {
                    var categories = DeviceCategories.GetCategoryAncestors(device.DeviceObject.DeviceInfo.Categories[0]);
                    if (DeviceCategories.HasCategory(categories, DeviceCategories.IOModulesCategory))
                    {
                        numberIoModules++;
                    }
                }
                else
                {
                    return false;
                }
            }

            if ((TotalOfIOModules() + numberIoModules) > CoDeSysDeviceHelper.NumberLimitOfIOModules())
            {
                return false;
            }

            // The view's own CanCopy is asked only for a non-empty list.
            if (nodes.Count > 0)
            {
                return View.CanCopy(nodes);
            }

            return false;
        }

        /// <summary>
        /// Copy warns but never stops: a Profibus master or NX5000 device that has sub-objects
        /// triggers a warning, for NX5000 only when its first sub-object, read as an
        /// IExplicitConnector, has sub-objects of its own. Then each selected shape's Tag is
        /// stamped with its UniqueId without recording undo, and the copied list leaves out
        /// connectors.
        /// </summary>
        public void ExecuteEditorCopy()
        {
            if (Document == null)
            {
                return;
            }

            // Set before the clipboard is filled, so a later paste in any editor clones the Tag's
            // device instead of reusing its id.
            _lastOpIsCopy = true;

            var actualDevices = ToDevicesDatas(View.Selection.Nodes);

            foreach (var device in actualDevices)
            {
                if ((device != null) && (device.DeviceObject != null))
                {
                    if (ProfibusHelper.IsProfibusMaster(device.DeviceObject.DeviceInfo.Categories) ||
                        device.DeviceObject.DeviceIdentification.Id == NX5000.DeviceIdentificationId)
                    {
                        if (device.MetaObject.SubObjectGuids.Length > 0)
                        {
                            if (device.DeviceObject.DeviceIdentification.Id == NX5000.DeviceIdentificationId)
                            {
                                // For NX5000 the CPU object is read back from the project, and its
                                // first sub-object is treated as the connector whose children
                                // decide the warning.
                                var cpuDevice = CoDeSysDeviceHelper.GetDevice(device.MetaObject.ProjectHandle, device.MetaObject.ObjectGuid);
                                var connector = (IExplicitConnector)AP.Deps.ObjectMgr.GetObjectToRead(cpuDevice.MetaObject.ProjectHandle, cpuDevice.MetaObject.SubObjectGuids[0]).Object;

                                if (connector.MetaObject.SubObjectGuids.Length > 0)
                                {
                                    AP.Deps.Engine.MessageService.Warning(Resources.Strings.DiagramEditor_Copy);
                                }
                            }
                            else
                            {
                                AP.Deps.Engine.MessageService.Warning(Resources.Strings.DiagramEditor_Copy);
                            }
                        }

                    }
                }
            }

            if (View.Selection.NodesCount > 0)
            {
                NNodeList nodes = new NNodeList();

                //Disable record history so that we don't get the tag set message
                Document.HistoryService.Pause();
                // NodeInsertedHandler later reads a Guid Tag on an inserted shape as the id of the
                // device it came from.
                foreach (INNode node in View.Selection.Nodes)
                {
                    ((node as NShape).Tag) = (node as NShape).UniqueId;
                    //Cablse are copied by the element - dont wanna do dpuble stuff - here
                    if (!(node is NRoutableConnector))
                    {
                        nodes.Add(node);
                    }

                }
                Document.HistoryService.Resume();

                View.Copy(nodes);
            }


        }

        /// <summary>
        /// Refused on an empty selection, a CPU or PreventDeletion device, a login, more than one
        /// node, or a node without DeviceObject. The I/O limit subtracts one because the cut device
        /// leaves the configuration before it is pasted back. Example: limit 10, 10 modules
        /// configured, one I/O module cut: (10 - 1) + 1 = 10, which is not over 10, so cut is
        /// allowed where copy would compute 11.
        /// </summary>
        public bool CanCut()
        {
            NNodeList nodes = View.Selection.Nodes;
            if (nodes.Count == 0)
            {
                return false;
            }
            if (HasCpuOrUndeletableDevice(nodes))
            {
                return false;
            }

            if (LoginHelper.IsLogged())
            {
                return false;
            }

            if (View.Selection.Nodes.Count > 1)
            {
                return false;
            }

            int numberIoModules = 0;
            foreach (var nShape in nodes)
            {
                var device = Configuration.GetDevice(((NShape)nShape).UniqueId, true);
                if (device.DeviceObject != null)
                {
                    var categories = DeviceCategories.GetCategoryAncestors(device.DeviceObject.DeviceInfo.Categories[0]);
                    if (DeviceCategories.HasCategory(categories, DeviceCategories.IOModulesCategory))
                    {
                        numberIoModules++;
                    }
                }
                else
                {
                    return false;
                }
            }

            if (((TotalOfIOModules() - 1) + numberIoModules) > CoDeSysDeviceHelper.NumberLimitOfIOModules())
            {
                return false;
            }

            return View.CanCut(View.Selection.Nodes);
        }

        /// <summary>
        /// Like copy, but a Profibus master or NX5000 with children raises an OK/Cancel prompt
        /// defaulting to Cancel; Cancel throws CancelledByUserException, which
        /// ContextMenu_ExecuteCommand reports as an error. Tags are stamped on every selected node,
        /// connectors included, and the selection is copied into a new list before it is cleared
        /// and cut.
        /// </summary>
        public void ExecuteEditorCut()
        {
            if (Document == null)
            {
                return;
            }

            // False makes the coming paste take back the Tag's id when no shape or other
            // configuration still uses it, so the cut device keeps its identity.
            _lastOpIsCopy = false;

            var actualDevices = ToDevicesDatas(View.Selection.Nodes);

            foreach (var device in actualDevices)
            {
                if ((device != null) && (device.DeviceObject != null))
                {
                    if (ProfibusHelper.IsProfibusMaster(device.DeviceObject.DeviceInfo.Categories) ||
                        device.DeviceObject.DeviceIdentification.Id == NX5000.DeviceIdentificationId)
                    {
                        if (device.MetaObject.SubObjectGuids.Length > 0)
                        {

                            if (device.DeviceObject.DeviceIdentification.Id == NX5000.DeviceIdentificationId)
                            {
                                var cpuDevice = CoDeSysDeviceHelper.GetDevice(device.MetaObject.ProjectHandle, device.MetaObject.ObjectGuid);
                                var connector = (IExplicitConnector)AP.Deps.ObjectMgr.GetObjectToRead(cpuDevice.MetaObject.ProjectHandle, cpuDevice.MetaObject.SubObjectGuids[0]).Object;

                                if (connector.MetaObject.SubObjectGuids.Length > 0)
                                {
                                    if (AP.Deps.Engine.MessageService.Prompt(Resources.Strings.CustomizedCommand_Cut_HasChildren,
                                                                     PromptChoice.OKCancel, PromptResult.Cancel) == PromptResult.Cancel)
                                    {
                                        throw new CancelledByUserException();
                                    }
                                }
                            }
                            else
                            {
                                if (AP.Deps.Engine.MessageService.Prompt(Resources.Strings.CustomizedCommand_Cut_HasChildren,
                                                                                               PromptChoice.OKCancel, PromptResult.Cancel) == PromptResult.Cancel)
                                {
                                    throw new CancelledByUserException();
                                }
                            }
                        }

                    }
                }
            }

            if (View.Selection.NodesCount > 0)
            {
                Document.HistoryService.Pause();
                foreach (NShape shape in View.Selection.Nodes)
                {
                    (shape.Tag) = (shape).UniqueId;
                }
                Document.HistoryService.Resume();

                //Clone array
                NNodeList nodes = new NNodeList(View.Selection.Nodes);

                // The list was copied before this line because DeselectAll empties
                // View.Selection.Nodes, which would leave nothing to cut.
                View.Selection.DeselectAll();
                View.Cut(nodes);
            }
        }

        /// <summary>
        /// Reads the clipboard's "Drawing Data Object" directly and applies the copy rules to it:
        /// no login, the view must accept a paste, no CPU in the payload, at most one element, and
        /// the I/O module total after pasting within the limit. Elements are looked up in this
        /// Configuration by id, so an element whose device is not found here counts as no I/O
        /// module.
        /// </summary>
        public bool CanPaste()
        {
            if (LoginHelper.IsLogged())
            {
                return false;
            }

            if (!View.CanPaste())
            {
                return false;
            }
            if (!Clipboard.ContainsData("Drawing Data Object"))
            {
                return false;
            }
            NDrawingDataObject data = Clipboard.GetDataObject().GetData("Drawing Data Object") as NDrawingDataObject;

            if (data.Elements != null)
            {
                if (HasCpu(ToShapes(data.Elements)))
                {

                    return false;
                }
            }
            if (data.Elements.Length > 1)
            {
                return false;
            }
            int numberIoModules = 0;
            foreach (NShape shape in ToShapes(data.Elements))
            {
                var device = Configuration.GetDevice(shape.UniqueId, true);
                if (device != null)
                {
                    var categories = DeviceCategories.GetCategoryAncestors(device.DeviceObject.DeviceInfo.Categories[0]);
                    if (DeviceCategories.HasCategory(categories, DeviceCategories.IOModulesCategory))
                    {
                        numberIoModules++;
                    }
                }

            }

            if ((TotalOfIOModules() + numberIoModules) > CoDeSysDeviceHelper.NumberLimitOfIOModules())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// View.Paste raises NodeInsertedHandler for each new shape, which fills _pastedShapes.
        /// Afterwards every outward port of a pasted shape that already points at an inward port is
        /// replayed through NodeConnectedHandler with forceConnection, so the pasted module is
        /// placed in its rack slot, and the device name is refreshed. After RollBackInsertAction
        /// this replay is skipped and the flag is cleared for the next paste.
        /// </summary>
        public void ExecuteEditorPaste()
        {
            _pastedShapes.Clear();
            View.Paste();
            if (_removePasteFromHistory == false)
            {
                foreach (var shape in _pastedShapes)
                {
                    if (shape.Ports != null)
                    {
                        foreach (NPort port in shape.Ports)
                        {
                            if (port.IsOutward == true && port.InwardPort != null)
                            {
                                NConnectionEventArgs connection =
                                    new NConnectionEventArgs(Document, port.UniqueId, port.InwardPort.UniqueId);
                                // if there was a parent connection - we need to paste that - even if the device - module is not added.
                                this.NodeConnectedHandler(connection, true);
                            }
                        }
                    }

                    //Update name
                    DeviceBuilder.GetDevice(shape, Configuration).UpdateName();
                }
            }
            _removePasteFromHistory = false;
        }

        /// <summary>
        /// Refused while logged in or with nothing selected; the remaining rules live in
        /// CanDelete(nodes).
        /// </summary>
        public bool CanDelete()
        {
            if (LoginHelper.IsLogged())
            {
                return false;
            }

            if (View.Selection.Nodes.Count == 0)
            {
                return false;
            }
            return CanDelete(View.Selection.Nodes);
        }

        /// <summary>
        /// Any protected or CPU device blocks the whole list. InternalExecuteEditorDelete checks
        /// this too, so RemoveDevice and RemoveRack cannot remove such devices either.
        /// </summary>
        public bool CanDelete(NNodeList nodes)
        {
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
        /// Asks the project's undo manager, not the diagram's HistoryService; false without a
        /// primary project or while logged in.
        /// </summary>
        public bool CanUndo()
        {
            IProject projectIsolation = AP.Deps.Engine.Projects.PrimaryProject;
            if (projectIsolation == null)
            {
                return false;
            }

            if (LoginHelper.IsLogged())
            {
                return false;
            }

            return AP.Deps.ObjectMgr.GetUndoManager(projectIsolation.Handle).CanUndo;
        }

        /// <summary>
        /// Same rules as CanUndo, against the project's redo state.
        /// </summary>
        public bool CanRedo()
        {
            IProject projectIsolation = AP.Deps.Engine.Projects.PrimaryProject;
            if (projectIsolation == null)
            {
                return false;
            }

            if (LoginHelper.IsLogged())
            {
                return false;
            }

            return AP.Deps.ObjectMgr.GetUndoManager(projectIsolation.Handle).CanRedo;
        }


        /// <summary>
        /// Decides whether the shape's context menu offers SiteSearch; GetDevice must find a device
        /// for the shape.
        /// </summary>
        public bool HasUrlProductQuery(NShape deviceShape)
        {
            return GetDevice(deviceShape).HasUrlProductQuery;
        }

        /// <summary>
        /// Same child check as cut, but the prompt defaults to OK. A cancel throws before
        /// _isDeleting is raised, so the flag is never left set by it. InternalExecuteEditorDelete
        /// catches removal failures, so _isDeleting is lowered again after it returns.
        /// </summary>
        public void ExecuteEditorDelete()
        {
            var actualdevices = ToDevicesDatas(View.Selection.Nodes);

            foreach (var device in actualdevices)
            {
                if ((device != null) && (device.DeviceObject != null))
                {
                    if (ProfibusHelper.IsProfibusMaster(device.DeviceObject.DeviceInfo.Categories) ||
                        device.DeviceObject.DeviceIdentification.Id == NX5000.DeviceIdentificationId)
                    {
                        if (device.MetaObject.SubObjectGuids.Length > 0)
                        {
                            if (device.DeviceObject.DeviceIdentification.Id == NX5000.DeviceIdentificationId)
                            {
                                var cpuDevice = CoDeSysDeviceHelper.GetDevice(device.MetaObject.ProjectHandle, device.MetaObject.ObjectGuid);
                                var connector = (IExplicitConnector)AP.Deps.ObjectMgr.GetObjectToRead(cpuDevice.MetaObject.ProjectHandle, cpuDevice.MetaObject.SubObjectGuids[0]).Object;

                                if (connector.MetaObject.SubObjectGuids.Length > 0)
                                {
                                    if (AP.Deps.Engine.MessageService.Prompt(Resources.Strings.CustomizedCommand_Del_HasChildren,
                                                                     PromptChoice.OKCancel, PromptResult.OK) == PromptResult.Cancel)
                                    {
                                        throw new CancelledByUserException();
                                    }
                                }
                            }
                            else if (AP.Deps.Engine.MessageService.Prompt(Resources.Strings.CustomizedCommand_Del_HasChildren,
                                                                     PromptChoice.OKCancel, PromptResult.OK) == PromptResult.Cancel)
                            {
                                throw new CancelledByUserException();
                            }
                        }
                    }
                }
            }

            _isDeleting = true;

            // A copy of the selection, because InternalExecuteEditorDelete deselects everything
            // before removing.
            NNodeList nodes = new NNodeList(View.Selection.Nodes);
            InternalExecuteEditorDelete(nodes);

            _isDeleting = false;
        }

        public void ResetSelection()
        {
            View.Selection.DeselectAll();
        }

        /// <summary>
        /// Clipboard and delete commands act on the current selection and ignore shape. EditObject
        /// and Reset clear the selection and raise their event for the shape's device; view toggles
        /// go to the commander; Properties, SiteSearch and the CSV commands go to virtual hooks
        /// that do nothing here. Commands not listed, such as View, do nothing.
        /// </summary>
        public void ExecuteContextMenuCommand(ContextMenuCommand command, NShape shape)
        {
            switch (command)
            {
                //Commands appliable for single selection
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
                case ContextMenuCommand.EditObject:
                    View.Selection.DeselectAll();
                    DeviceEdit.Invoke(this, new DeviceEventArgs(GetDevice(shape)));
                    break;
                case ContextMenuCommand.Reset:
                    View.Selection.DeselectAll();
                    DeviceReset.Invoke(this, new DeviceEventArgs(GetDevice(shape)));
                    break;

                // Commands appliable for active view
                case ContextMenuCommand.Grid:
                    ExecuteNevronDiagramCommand(DiagramCommand.ToggleGridVisible);
                    break;
                case ContextMenuCommand.Rulers:
                    ExecuteNevronDiagramCommand(DiagramCommand.ToggleRulersVisible);
                    break;
                case ContextMenuCommand.Ports:
                    ExecuteNevronDiagramCommand(DiagramCommand.ToggleShowPorts);
                    break;
                case ContextMenuCommand.Arrowheads:
                    ExecuteNevronDiagramCommand(DiagramCommand.ToggleShowArrowHeads);
                    break;
                case ContextMenuCommand.Shadows:
                    ExecuteNevronDiagramCommand(DiagramCommand.ToggleShowShadows);
                    break;
                case ContextMenuCommand.ZoomIn:
                    ExecuteNevronDiagramCommand(DiagramCommand.ZoomIn);
                    break;
                case ContextMenuCommand.ZoomOut:
                    ExecuteNevronDiagramCommand(DiagramCommand.ZoomOut);
                    break;
                case ContextMenuCommand.SnapToGrid:
                    ExecuteNevronDiagramCommand(DiagramCommand.ToggleSnapTo);
                    break;
                case ContextMenuCommand.Properties:
                    ExecutePropertiesCommand();
                    break;
                case ContextMenuCommand.SiteSearch:
                    ExecuteSiteSearchCommand(GetDevice(shape));
                    break;
                case ContextMenuCommand.ImportFromCsv:
                    ExecuteImportFromCsvCommand(GetDevice(shape));
                    break;
                case ContextMenuCommand.ExportToCsv:
                    ExecuteExportToCsvCommand(GetDevice(shape));
                    break;
            }
        }

        /// <summary>
        /// Supplies the checked mark for toggle items. Rulers count as shown only when both rulers
        /// are visible; commands without a toggle report false.
        /// </summary>
        public bool GetContextMenuCommandState(ContextMenuCommand command)
        {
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
            }
            return false;
        }

        /// <summary>
        /// Rebuilds missing shapes and reconnects them from the current configuration.
        /// </summary>
        public void ForceRefresh()
        {
            RefreshConfiguration();
        }

        /// <summary>
        /// Goes through the normal delete path, so a protected rack stays.
        /// </summary>
        public void RemoveRack(RackBase rackBase)
        {
            RemoveDevice(rackBase.Shape.UniqueId);
        }

        /// <summary>
        /// Puts the first PX2612Data device's shape 100 units to the right of the new rack's right
        /// edge at a fixed Y of 150. Example: a rack at X 40 with width 600 moves the panel to
        /// (740, 150). Nothing happens when no such device or shape exists.
        /// </summary>
        public void UpdateRedundancyPanelPosition(RackBase newRack)
        {
            var pannelData =
                Configuration.GetDevicesByType(typeof(PX2612Data))
                             .FirstOrDefault();

            if (pannelData != null)
            {
                var pannelShape =
                    Document.ActiveLayer.GetDescendantFromUniqueId(pannelData.UniqueId, -1) as NShape;

                if (pannelShape != null)
                {
                    pannelShape.Location = new NPointF(newRack.Shape.Location.X + newRack.Shape.Width + 100, 150);
                }
            }
        }

        /// <summary>
        /// Prints through a temporary second view sized to rect and fitted to the document, drawn
        /// to a bitmap and then scaled into rect, so the editor's own view keeps its zoom and
        /// scroll position.
        /// </summary>
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
        public void Print(System.Drawing.Graphics graphics, Rectangle rect)
        {

            using (NDrawingView viewPrint = new NDrawingView())
            {
                viewPrint.Document = Document;
                viewPrint.Size = new Size(rect.Width, rect.Height);
                viewPrint.Fit();
                Rectangle printArea = new Rectangle(0, 0, viewPrint.Width, viewPrint.Height);

                using (Bitmap bm = new Bitmap(printArea.Width, printArea.Height))
                {
                    viewPrint.DrawToBitmap(bm, printArea);
                    graphics.DrawImage(bm, rect, printArea, GraphicsUnit.Pixel);
                }
            }
        }
        #endregion "Public Members"

        #region "Protected"

        /// <summary>
        /// A type name the builder does not know leaves the diagram untouched. Events and undo are
        /// paused, but the history service is resumed just around AddChild so the insertion alone
        /// becomes one undoable insert transaction.
        /// </summary>
        protected void CreateNewDevice(string deviceTypeName, Guid deviceUniqueId)
        {
            var deviceBase = DeviceBuilder.CreateDeviceFromTypeName(deviceTypeName, deviceUniqueId, Configuration);
            if (deviceBase == null)
            {
                return;
            }
            Pause();

            var verticalPosition = 0f;
            foreach (var device in AllDevices)
            {
                verticalPosition = Math.Max(verticalPosition, device.Shape.Location.Y);
            }

            var historyService = Document.HistoryService;
            historyService.Resume();
            historyService.StartTransaction(NDR.TransactionInsertElements);

            Document.ActiveLayer.AddChild(deviceBase.GetShape());

            historyService.Commit();
            historyService.Pause();
            // The name is applied after history is paused again, so the rename is not a separate
            // undo step.
            RenameDevice(deviceBase.Shape.UniqueId, deviceBase.Data.DeviceName);

            Resume();
        }

        /// <summary>
        /// Searches the whole document at any depth; an unknown id does nothing.
        /// </summary>
        protected void RemoveDevice(Guid deviceUniqueId)
        {
            var shape = Document.GetDescendantFromUniqueId(deviceUniqueId, -1) as NShape;
            if (shape != null)
            {
                NNodeList nodes = new NNodeList { shape };
                InternalExecuteEditorDelete(nodes);
            }
        }

        /// <summary>
        /// Asks HistoryService_TransactionCommited to undo the next ordinary committed transaction.
        /// For a paste (fromPaste true) the request stays set after that undo until
        /// ExecuteEditorPaste clears it, which also skips its connection replay; otherwise it is
        /// cleared right after the first undo.
        /// </summary>
        protected void RollBackInsertAction(bool fromPaste)
        {
            _removePasteFromHistory = true;
            _resetUndoFlag = !fromPaste;
        }

        /// <summary>
        /// Writes a DiagramEditor root holding the configuration XML followed by the Positions
        /// element. LoadFromStream looks for DiagramEditor/Devices and DiagramEditor/Positions, so
        /// both sections must be written under those names. The selection is cleared first unless
        /// wizard is true.
        /// </summary>
        protected void SaveToStream(Stream stream, bool wizard)
        {
            using (XmlWriter writer = XmlWriter.Create(stream))
            {
                writer.WriteStartElement("DiagramEditor");

                if (wizard == false)
                {
                    View.Selection.DeselectAll();
                }

                Configuration.SaveToStream(writer);
                ((XmlDocument)Positions)["Positions"].WriteTo(writer);

                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Each section's inner XML is wrapped into a standalone document. The devices become a new
        /// Configuration for projectHandle, whose setter refreshes and creates the shapes;
        /// positions are applied only after that, because ArrangeDiagramLayout moves shapes that
        /// must already exist. A final refresh follows.
        /// </summary>
        protected void LoadFromStream(int projectHandle, Stream stream)
        {
            XmlDocument document = new XmlDocument();
            document.Load(stream);

            string devices = string.Format(CultureInfo.InvariantCulture, "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<Devices>\r\n{0}\r\n</Devices>",
                document["DiagramEditor"]["Devices"].InnerXml);

            XmlDocument devicesDocument = new XmlDocument();
            devicesDocument.LoadXml(devices);
            Configuration = Configuration.FromXml(projectHandle, devicesDocument);

            string positions = string.Format(CultureInfo.InvariantCulture, "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<Positions>\r\n{0}\r\n</Positions>",
               document["DiagramEditor"]["Positions"].InnerXml);

            XmlDocument positionDocument = new XmlDocument();
            positionDocument.LoadXml(positions);
            Positions = positionDocument;

            RefreshConfiguration();
        }

        /// <summary>
        /// Empty hooks for subclasses, called by ExecuteContextMenuCommand.
        /// </summary>
        protected virtual void ExecutePropertiesCommand()
        {
        }
        protected virtual void ExecuteSiteSearchCommand(DeviceBase deviceBase)
        {
        }
        protected virtual void ExecuteImportFromCsvCommand(DeviceBase deviceBase)
        {
        }
        protected virtual void ExecuteExportToCsvCommand(DeviceBase deviceBase)
        {
        }

        /// <summary>
        /// Zooms only when a value is given and returns ScaleX either way, so passing null reads
        /// the current zoom. DiagramEditor_Load limits zoom to 0.3 to 0.9.
        /// </summary>
        protected float SetZoomLevel(float? zoomLevel)
        {
            if (zoomLevel.HasValue)
            {
                nDrawingView1.Zoom(zoomLevel.Value);
            }
            return nDrawingView1.ScaleX;
        }

        protected DeviceBase GetDevice(NShape shape)
        {
            return DeviceBuilder.GetDevice(shape, _configuration);
        }

        /// <summary>
        /// Changes the id on the live shape and its data, then on the shape copy held by the open
        /// transaction's insert operation, so undo or redo of the insertion recreates the shape
        /// under the new id.
        /// </summary>
        protected void UpdateElementId(DeviceBase device, Guid newDeviceId)
        {
            var oldDeviceId = device.Shape.UniqueId;
            device.Shape.UniqueId = newDeviceId;
            device.Data.UniqueId = newDeviceId;
            UpdateElementId(oldDeviceId, newDeviceId);
        }

        /// <summary>
        /// Receives each ordinary committed transaction after HistoryService_TransactionCommited
        /// has popped it off the diagram's undo stack.
        /// </summary>
        protected virtual void OnCompletedOperation(NOperation operation)
        {
        }

        /// <summary>
        /// Called after a failed delete has been rolled back.
        /// </summary>
        protected virtual void ResetUpdatingGui()
        {
            //Overridable member
        }

        /// <summary>
        /// Called with the cloned data and its source data whenever NodeInsertedHandler clones a
        /// device, from this or another configuration.
        /// </summary>
        protected virtual void SaveCopyOfMetaObject(DeviceDataBase target, DeviceDataBase source)
        {
            //Overridable member
        }

        /// <summary>
        /// Called whenever the armed cable tool is dropped by selection, Escape or a new cable.
        /// </summary>
        protected virtual void DeselectCurrentLibraryItem()
        {
            // Overridable member
        }

        /// <summary>
        /// Enabling turns the connector tool on and runs connector updates for the device built
        /// from _selectedCable. Disabling undoes the stored selection transaction and forgets the
        /// cable, so the next insertion gets no cable name.
        /// </summary>
        protected void EnableCablesTool(bool enable)
        {
            View.Controller.Tools.GetToolByName(NDWFR.ToolCreateConnector).Enabled = enable;
            if (enable)
            {
                var cableBase = DeviceBuilder.GetDevice(_selectedCable, null);
                DeviceConnectorsUpdating(cableBase);
            }
            else
            {
                UndoHistoryTransaction(NodeSelectionTransactionName);
                _selectedCable = null;
            }
        }

        /// <summary>
        /// Configures the view once the control loads: rotation and pin-point trackers are hidden,
        /// the keyboard tool is off, moving cannot duplicate, and new connectors are DynamicHV, may
        /// stay unconnected, abort on Escape and are not selected. Handlers are bound before the
        /// first refresh, so shapes created by it are handled like later ones only after events
        /// resume.
        /// </summary>
        protected virtual void DiagramEditor_Load(object sender, EventArgs e)
        {
            // Limit zoom range
            nDrawingView1.Document.Settings.MaxZoomFactor = 0.9f;
            nDrawingView1.Document.Settings.MinZoomFactor = 0.3f;

            View.BeginInit();
            nDrawingView1.TrackersManager.ShowRotatatedBoundsTrackers = false;
            nDrawingView1.TrackersManager.ShowRotationTrackers = false;
            nDrawingView1.TrackersManager.ShowPinPointTrackers = false;
            View.ShowMessages = false;
            Document.HistoryService.MaxUndoLevels = 100000;

            View.Controller.Tools.DisableTools(NDWFR.ToolKeyboard);
            (View.Controller.Tools.GetToolByName(NDWFR.ToolMove) as NMoveTool).AllowDuplication = false;

            NCreateConnectorTool createCableTool = View.Controller.Tools.GetToolByName(NDWFR.ToolCreateConnector) as NCreateConnectorTool;
            createCableTool.ConnectorType = ConnectorType.DynamicHV;
            createCableTool.AllowCreateDisconnected = true;
            createCableTool.AbortKey = Keys.Escape;
            createCableTool.SelectNewElement = false;

            BindEventHandlers();

            View.DelegateBuildContextMenu = ContextMenuPopup;

            Document.BeginInit();
            nDrawingDocument1.AutoBoundsMode = AutoBoundsMode.Both;

            // Scrolls north and west by as many small steps as the scrollbar minimum holds,
            // bringing the view to its top-left corner. Example: a minimum of -500 with a small
            // change of 10 scrolls 50 steps.
            View.ScrollInDirection(CompassDirection.North, Math.Abs(View.VertScrollbar.Minimum / View.VertScrollbar.SmallChange));
            View.ScrollInDirection(CompassDirection.West, Math.Abs(View.HorzScrollbar.Minimum / View.HorzScrollbar.SmallChange));

            Document.EndInit();
            View.EndInit();

            RefreshConfiguration();

        }
        #endregion

        /// <summary>
        /// Called with true when a device is plugged into a rack slot, false on disconnect, and
        /// from NodeBoundsChangedHandler with the module's current plug state.
        /// </summary>
        protected virtual void NotifyModuleConnection(DeviceBase module, bool connected)
        {
            //Enable an opportunity to let others to know that a module was connected/disconnected to/from the rack
        }

        /// <summary>
        /// The four CSV hooks return false by default, so the CSV menu items are neither shown nor
        /// enabled unless a subclass says so.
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

        #region "Private Members"

        /// <summary>
        /// Returns the lowest ZOrder among devices in category cat, or -1 when none belongs to it.
        /// Example: z-orders 5, 3 and 8 give 3; the first match replaces the -1 start value.
        /// </summary>
        private static int GetMinZOrder(List<DeviceBase> devices, int cat)
        {
            var zorder = -1;
            devices.ForEach(device =>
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
        /// Clears only the PreventDeletion bit and keeps every other attribute; applied to pasted
        /// copies so a copy of a protected device can be deleted.
        /// </summary>
        private static void RemoveDeleteProtection(DeviceBase device)
        {
            device.Data.Attributes &= ~DeviceAttributes.PreventDeletion;
        }

        /// <summary>
        /// Locks copying, deleting and moving in X and Y when blockObject is true and unlocks them
        /// otherwise; NodeSelectedHandler passes the login state. The abilities are read, changed
        /// and assigned back as a whole.
        /// </summary>
        private static void SetProtection(NShape shape, bool blockObject)
        {
            NAbilities abilities = shape.Protection;
            abilities.Copy = blockObject;
            abilities.Delete = blockObject;
            abilities.MoveX = blockObject;
            abilities.MoveY = blockObject;

            shape.Protection = abilities;
        }

        /// <summary>
        /// Makes the diagram match the configuration: each device without NoDeviceShape gets its
        /// existing shape or a new one built from its data, and has its connections restored
        /// through FindShape. Names are updated in a second pass, only after every device has a
        /// shape and connections. Events and undo are paused throughout, so nothing here reaches
        /// the handlers or the undo stack. Shapes whose data is gone are not removed.
        /// </summary>
        private void RefreshConfiguration()
        {
            var infoToReorder = new List<DeviceBase>();

            Pause();
            foreach (DeviceDataBase configItem in _configuration)
            {
                if ((configItem.Attributes & DeviceAttributes.NoDeviceShape) == DeviceAttributes.NoDeviceShape)
                {
                    continue;
                }

                // When no device is found for the id's shape, one is built from the data and added
                // to the layer; data the builder cannot turn into a device is skipped.
                var device = GetDevice(FindShape(configItem.UniqueId));
                if (device == null)
                {
                    device = CreateDeviceFromData(configItem);
                    if (device == null)
                    {
                        continue;
                    }
                }

                infoToReorder.Add(device);

                device.ToShapeMaker().RestoreConnections(FindShape);
            }

            foreach (DeviceBase device in infoToReorder)
            {
                device.UpdateName();
            }

            Resume();
        }

        /// <summary>
        /// Round-trips the XmlDocument through XmlSerializer into a DevicePositionList, then gives
        /// cables their stored points and other shapes their stored location. Devices without an
        /// entry, except NoDeviceShape ones, are stacked at X 0 just below the lowest placed shape,
        /// which transactionLine tracks as the greatest bottom edge. Example: placed shapes ending
        /// at Y 300 and 420 put every orphan at (0, 420).
        /// </summary>
        private void ArrangeDiagramLayout(XmlDocument positions)
        {
            // Returning before Pause means an empty document leaves no Pause without its Resume.
            if (positions.DocumentElement.ChildNodes.Count == 0)
            {
                return;
            }

            Pause();

            var orphanedElements = new List<NShape>();
            DevicePositionList positionsNewMethod = null;

            var serializer = new XmlSerializer(typeof(DevicePositionList));

            using (var stream = new MemoryStream())
            {
                using (var writer = XmlWriter.Create(stream))
                {
                    positions.WriteTo(writer);
                }
                stream.Seek(0, SeekOrigin.Begin);
                positionsNewMethod = serializer.Deserialize(stream) as DevicePositionList;
            }

            var transactionLine = 0f;
            foreach (DeviceBase device in AllDevices)
            {
                if (device is CableBase)
                {
                    //Manually route cable
                    var cablePoints = positionsNewMethod.GetPoints(device.Shape.UniqueId);
                    if (cablePoints != null)
                    {
                        (device.GetShape() as NRoutableConnector).Points = cablePoints;
                        transactionLine = Math.Max(transactionLine, device.Shape.Location.Y + device.Shape.Height);
                        continue;
                    }
                    else
                    {
                        orphanedElements.Add(device.GetShape());
                        continue;
                    }
                }

                var position = positionsNewMethod.GetPosition(device.Shape.UniqueId);
                if (position != null)
                {
                    device.Shape.Location = position.Position.ToPointF();
                    transactionLine = Math.Max(transactionLine, position.PositionY + device.Shape.Height);
                }
                else
                {
                    if ((device.Data.Attributes & DeviceAttributes.NoDeviceShape) != DeviceAttributes.NoDeviceShape)
                    {
                        orphanedElements.Add(device.GetShape());
                    }
                    continue;
                }
            }

            if (orphanedElements.Count > 0)
            {
                foreach (var shape in orphanedElements)
                {
                    shape.Location = new NPointF(0, transactionLine);
                }
            }

            Resume();
        }

        /// <summary>
        /// Serializes one entry per device through a StreamWriter into memory, decodes the bytes as
        /// UTF-8 and loads them into a new XmlDocument. The writer is closed before ToArray so all
        /// buffered text has reached the stream.
        /// </summary>
        private IXPathNavigable ObtainDevicePositions()
        {
            XmlDocument document = new XmlDocument();
            XmlSerializer serializer = new XmlSerializer(typeof(DevicePositionList));
            DevicePositionList positions = new DevicePositionList();
            foreach (DeviceBase device in AllDevices)
            {
                positions.AddDevicePosition(device);
            }
            using (MemoryStream stream = new MemoryStream())
            {
                using (TextWriter tw = new StreamWriter(stream))
                {
                    serializer.Serialize(tw, positions);
                    tw.Close();
                }
                string docXml = Encoding.UTF8.GetString(stream.ToArray());
                document.LoadXml(docXml);
            }
            return document;
        }

        /// <summary>
        /// Adds the new shape to the active layer and places it in z-order; returns null when the
        /// builder cannot make the device.
        /// </summary>
        private DeviceBase CreateDeviceFromData(DeviceDataBase data)
        {
            var shape = DeviceBuilder.CreateDeviceFromData(data);
            if (shape == null)
            {
                return null;
            }

            nDrawingDocument1.ActiveLayer.AddChild(shape.GetShape());
            FixZIndexOrdering(shape);
            return shape;
        }

        /// <summary>
        /// Cancels on the first QueryContinueDrag, which ends any drag started in the view whatever
        /// its target.
        /// </summary>
        private void OnDrawingViewQueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            e.Action = DragAction.Cancel;
        }

        /// <summary>
        /// Yields configuration data for each shape node, skipping non-shapes and shapes with no
        /// data; the configuration is read only when the result is enumerated.
        /// </summary>
        private IEnumerable<DeviceDataBase> ToDevicesDatas(NNodeList nodes)
        {
            foreach (var shape in ToShapes(nodes))
            {
                var data = Configuration.GetDevice(shape.UniqueId, true);
                if (data != null)
                {
                    yield return data;
                }
            }
        }

        /// <summary>
        /// Filters a node list down to its shapes, lazily.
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

        /// <summary>
        /// Tests the device object type (ICpuBase), while HasCpuOrUndeletableDevice tests the data
        /// type (ICpuDevice); copy and paste use this one, cut and delete the other.
        /// </summary>
        private bool HasCpu(IEnumerable<NShape> shapes)
        {
            foreach (var shape in shapes)
            {
                var device = DeviceBuilder.GetDevice(shape, Configuration);
                if (device is ICpuBase)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True as soon as any node's data carries PreventDeletion or is an ICpuDevice; nodes
        /// without data are ignored.
        /// </summary>
        private bool HasCpuOrUndeletableDevice(NNodeList nodes)
        {
            foreach (var device in ToDevicesDatas(nodes))
            {
                if ((device.Attributes & DeviceAttributes.PreventDeletion) == DeviceAttributes.PreventDeletion)
                {
                    return true;
                }

                if (device is ICpuDevice)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Renames the shape copy recorded in the open transaction; returns null when there is no
        /// open transaction or no insert operation for oldDeviceId.
        /// </summary>
        private NShape UpdateElementId(Guid oldDeviceId, Guid newDeviceId)
        {
            var shape = UpdateTransactionHelper(oldDeviceId);
            if (shape != null)
            {
                shape.UniqueId = newDeviceId;
            }
            return shape;
        }

        /// <summary>
        /// Gives the recorded shape copy the name, so undo or redo of the insertion recreates it
        /// with that name; no recorded copy means nothing changes.
        /// </summary>
        private void UpdateElementName(Guid elementId, string name)
        {
            var shape = UpdateTransactionHelper(elementId);
            if (shape != null)
            {
                shape.Name = name;
            }
        }

        /// <summary>
        /// Peeks at the innermost open transaction and returns the shape copy its insert operation
        /// recorded for elementId. Changing that copy changes what undo and redo of the insertion
        /// recreate.
        /// </summary>
        private NShape UpdateTransactionHelper(Guid elementId)
        {
            NTransaction transaction = Document.HistoryService.TransactionStack.Peek() as NTransaction;
            if (transaction != null)
            {
                foreach (NOperation operation in transaction.Operations)
                {
                    NInsertElementOperation op = operation as NInsertElementOperation;
                    if (op != null)
                    {
                        NShape insertedShape = op.ElementCopy as NShape;
                        if (insertedShape.UniqueId.Equals(elementId))
                        {
                            return insertedShape;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Document events drive configuration changes, view events drive selection and move
        /// previews. Called once from DiagramEditor_Load; calling it again would subscribe every
        /// handler a second time and double every reaction.
        /// </summary>
        private void BindEventHandlers()
        {
            Document.EventSinkService.NodeDoubleClick += NodeDoubleClickHandler;
            Document.EventSinkService.NodeKeyUp += NodeKeyUpHandler;
            Document.EventSinkService.NodeInserted += NodeInsertedHandler;
            Document.EventSinkService.NodeRemoved += NodeRemovedHandler;

            // The view's own insert and remove events see preview shapes that are not in the
            // active layer; removing a connect-move preview undoes the preview transaction.
            nDrawingView1.EventSinkService.NodeInserted += NodeInsertedPreviewHandler;
            nDrawingView1.EventSinkService.NodeRemoved += NodeInsertedPreviewDoneHandler;

            Document.EventSinkService.NodeBoundsChanged += NodeBoundsChangedHandler;
            nDrawingView1.EventSinkService.NodeSelected += NodeSelectedHandler;
            nDrawingView1.EventSinkService.NodeDeselected += NodeDeselectedHandler;
            Document.EventSinkService.Connecting += NodeConnectingHandler;
            Document.EventSinkService.Connected += NodeConnectedHandler;
            Document.EventSinkService.Disconnected += NodeDisconnectedHandler;
            Document.EventSinkService.Disconnecting += NodeDisconnectingHandler;
            Document.EventSinkService.NodeMouseEnter += NodeMouseEnterHandler;
            Document.EventSinkService.NodeMouseLeave += NodeMouseLeaveHandler;

            Document.HistoryService.OperationRecorded += HistoryService_OperationRecorded;
            Document.HistoryService.TransactionCommited += HistoryService_TransactionCommited;

            nDrawingView1.KeyUp += DrawingView_KeyUp;

            // Redraw shapes
            nDrawingView1.NodeDeselected += NodeBoundsChangedHandler;

            // Refresh configuration when nDrawingView1 gets focus
            nDrawingView1.GotFocus += NDrawingView1_GotFocus;

            // Refresh after text editing
            nDrawingView1.MouseMove += NDrawingView1_MouseMove;
        }

        /// <summary>
        /// Runs the refresh that a double click deferred, once, on the next mouse move.
        /// </summary>
        private void NDrawingView1_MouseMove(object sender, MouseEventArgs e)
        {
            if (refresh)
            {
                RefreshConfiguration();
                refresh = false;
            }
        }

        /// <summary>
        /// Refreshes only when the view really holds focus at that moment.
        /// </summary>
        private void NDrawingView1_GotFocus(object sender, EventArgs e)
        {
            if (nDrawingView1.Focused)
            {
                RefreshConfiguration();
            }
        }

        /// <summary>
        /// Removes the nodes in one transaction whose description is DeleteTransactionName plus the
        /// current time as a binary long, so each delete is distinct yet still recognised by
        /// prefix. Nodes failing CanDelete leave the document untouched. If a removal throws, the
        /// transaction is rolled back, ResetUpdatingGui runs and the exception is not rethrown;
        /// views are refreshed in every case.
        /// </summary>
        private void InternalExecuteEditorDelete(NNodeList selectedNodes)
        {
            if (!CanDelete(selectedNodes))
            {
                return;
            }

            View.Selection.DeselectAll();

            // Start an undo/redo transaction.
            Document.HistoryService.StartTransaction(string.Format(CultureInfo.InvariantCulture, "{0}_{1}", DeleteTransactionName, DateTime.Now.ToBinary()));

            try
            {
                // Recurse through the selected nodes and remove them from
                // the active layer.
                foreach (INNode selectedNode in selectedNodes)
                {
                    // Each removal raises NodeRemovedHandler, which drops the device from the
                    // configuration.
                    Document.ActiveLayer.RemoveChild(selectedNode);
                }

                Document.HistoryService.Commit();
            }
            catch
            {
                Document.HistoryService.Rollback();
                ResetUpdatingGui();
            }
            finally
            {
                Document.RefreshAllViews();
            }
        }

        /// <summary>
        /// Runs UpdateConnectors between the device and every device with name updates suppressed,
        /// so disconnects raised meanwhile do not rename anything; null does nothing.
        /// </summary>
        private void DeviceConnectorsUpdating(DeviceBase device)
        {
            if (device == null)
            {
                return;
            }
            _preventNameUpdate = true;

            foreach (DeviceBase relatedDevice in AllDevices)
            {
                UpdateConnectors(device, relatedDevice);
            }

            _preventNameUpdate = false;
            Document.UpdateAllViews();
        }

        /// <summary>
        /// Skips pairing a device with itself by comparing shape ids.
        /// </summary>
        private static void UpdateConnectors(DeviceBase device, DeviceBase relatedDevice)
        {
            if (!relatedDevice.Shape.UniqueId.Equals(device.Shape.UniqueId))
            {
                UpdateConnectors(device, relatedDevice, true);
            }
        }

        /// <summary>
        /// Only a device with an outward connector or in the cables category takes part. The pair
        /// is first handled in reverse with callReverseAction false, which stops the recursion,
        /// then the device's outward connector is set to ignore its plug. Example: module M and
        /// rack R: UpdateConnectors(M, R, true) calls UpdateConnectors(R, M, false), which marks
        /// R's outward connector if it has one, then M's is marked.
        /// </summary>
        private static void UpdateConnectors(DeviceBase device, DeviceBase relatedDevice, bool callReverseAction)
        {
            if (device.ToShapeMaker().OutwardConnector == null && !device.GetIsCategory(DeviceCategories.CablesCategory))
            {
                return;
            }

            // Reverse connection update to set in/out port property
            if (callReverseAction)
            {
                UpdateConnectors(relatedDevice, device, false);
            }

            var outwardConnector = device.ToShapeMaker().OutwardConnector;
            if (outwardConnector != null)
            {
                outwardConnector.IgnorePlug = true;
            }
        }

        /// <summary> Adds a context menu to the given shape. </summary>
        /// <param name="element">The shape to which the context menu is added.</param>
        private NContextMenu ContextMenuPopup(object element)
        {
            // Builds and shows a WinForms menu at the mouse position and returns null instead of a
            // library menu. The element is cast to NGroup, so a connector or empty space both give
            // null and get the view menu.
            var menu = new System.Windows.Forms.ContextMenu();
            BuildContextMenu(menu, element as NGroup);
            var position = View.GetMousePositionInDevice();
            menu.Show(nDrawingView1, new Point((int)position.X, (int)position.Y));
            return null;
        }

        //Mouse events
        private void NodeMouseLeaveHandler(NNodeViewEventArgs args)
        {
            // Only groups react; the device decides whether the leave is handled, and both Handled
            // and Processed follow its answer.
            if (args.Node is NGroup)
            {
                var device = GetDevice(args.Node as NShape);
                if (device != null)
                {
                    bool mouseEventHandled = device.OnMouseEvent(false);
                    args.Handled = mouseEventHandled;
                    args.Processed = mouseEventHandled;
                }
            }
        }

        private void NodeMouseEnterHandler(NNodeViewEventArgs args)
        {
            // Mirror of the leave handler, passing true to the device.
            if (args.Node is NGroup)
            {
                var device = GetDevice(args.Node as NShape);
                if (device != null)
                {
                    bool mouseEventHandled = device.OnMouseEvent(true);
                    args.Handled = mouseEventHandled;
                    args.Processed = mouseEventHandled;
                }
            }
        }

        /// <summary>
        /// Edits a device or cable only when a DeviceEdit handler is subscribed. Refreshes at once
        /// and again on the next mouse move, which picks up changes made after the double click,
        /// such as inline text edits.
        /// </summary>
        private void NodeDoubleClickHandler(NNodeViewEventArgs args)
        {
            if (DeviceEdit != null && (args.Node is NGroup || args.Node is NRoutableConnector))
            {
                ExecuteContextMenuCommand(ContextMenuCommand.EditObject, args.Node as NShape);
                args.Handled = true;
                args.Processed = true;
            }

            RefreshConfiguration();
            refresh = true;
        }

        /// <summary>
        /// Enter or F2 without modifiers edits the first selected node; F5 refreshes. Keys another
        /// handler already handled are ignored.
        /// </summary>
        private void NodeKeyUpHandler(NNodeKeyEventArgs args)
        {
            if (args.Handled)
            {
                return;
            }

            // Edit object properties on Enter key press
            if ((args.KeyCode == Keys.Return || args.KeyCode == Keys.F2) && (!args.Control && !args.Alt && !args.Shift) && DeviceEdit != null)
            {
                if (View.Selection.NodesCount <= 0)
                {
                    return;
                }

                var shape = View.Selection.Nodes[0] as NShape;
                DeviceEdit.Invoke(this, new DeviceEventArgs(GetDevice(shape)));

                args.Handled = true;
                args.Processed = true;
            }

            // Refresh on F5 key press only
            if (args.KeyCode == Keys.F5)
            {
                RefreshConfiguration();
            }
        }

        /// <summary>
        /// Keeps at most one node selected. For shapes it locks or unlocks the shape by login
        /// state, drops an armed cable tool, updates connectors for the selected device and raises
        /// DeviceSelection with selected true, all while _isSelectingDeselecting is held.
        /// </summary>
        private void NodeSelectedHandler(NNodeEventArgs args)
        {
            if (View.Selection.NodesCount > 1)
            {
                // Example: with A selected, selecting B gives [A, B]; A is the first node and is
                // deselected, leaving only B.
                View.Selection.Deselect(View.Selection.FirstNode);
            }

            if (!(args.Node is NShape))
            {
                return;
            }

            SetProtection((NShape)args.Node, LoginHelper.IsLogged());

            _isSelectingDeselecting = true;

            if (_selectedCable != null)
            {
                EnableCablesTool(false);
                DeselectCurrentLibraryItem();
                // Reports the node being selected as deselected first, so hosts see it go false
                // and then true below.
                NodeDeselectedHandler(args);
            }

            var deviceBase = GetDevice(args.Node as NShape);
            DeviceConnectorsUpdating(deviceBase);

            if (DeviceSelection != null && deviceBase != null)
            {
                DeviceSelection.Invoke(this, new DeviceEventArgs(deviceBase, true));
            }
            _isSelectingDeselecting = false;
        }

        /// <summary>
        /// Only devices and cables are reported; the flag keeps connection handlers raised by the
        /// host quiet.
        /// </summary>
        private void NodeDeselectedHandler(NNodeEventArgs args)
        {
            if (args.Node is NGroup || args.Node is NRoutableConnector)
            {
                _isSelectingDeselecting = true;
                if (DeviceSelection != null)
                {
                    DeviceSelection.Invoke(this, new DeviceEventArgs(GetDevice(args.Node as NShape), false));
                }

                _isSelectingDeselecting = false;
            }
        }

        /// <summary>
        /// Handles only shapes with a device that are not yet in the active layer, so real
        /// insertions are left to NodeInsertedHandler. The connector updates for the previewed
        /// device are recorded in a NodePreviewTransactionName transaction that
        /// NodeInsertedPreviewDoneHandler undoes later.
        /// </summary>
        private void NodeInsertedPreviewHandler(NChildNodeEventArgs args)
        {
            var shape = args.Child as NShape;
            if (shape == null)
            {
                return;
            }

            var deviceBase = GetDevice(args.Child as NShape);
            if (deviceBase == null)
            {
                return;
            }

            if (Document.ActiveLayer.GetDescendantFromUniqueId(shape.UniqueId, -1) != null)
            {
                return;
            }

            View.Selection.DeselectAll();

            Document.HistoryService.StartTransaction(NodePreviewTransactionName);

            _preventNameUpdate = true;
            foreach (DeviceBase relatedDevice in AllDevices)
            {
                UpdateConnectors(deviceBase, relatedDevice);
            }

            _preventNameUpdate = false;

            Document.HistoryService.Commit();
        }

        /// <summary>
        /// When a connect-move preview is removed, undoes and drops the preview transaction so its
        /// connector changes stay neither in the diagram nor on the undo stack.
        /// </summary>
        private void NodeInsertedPreviewDoneHandler(NChildNodeEventArgs args)
        {
            if (args.Child is NConnectShapeMovePreview)
            {
                _preventNameUpdate = true;
                UndoHistoryTransaction(NodePreviewTransactionName);
                _preventNameUpdate = false;
            }
        }

        /// <summary>
        /// Does nothing without a primary project, during a delete or without DeviceShapeMoved
        /// subscribers. Otherwise notifies the events center with the undo state, refreshes the
        /// name, raises DeviceShapeMoved and, for modules, reports whether the outward port is
        /// plugged into an inward port.
        /// </summary>
        private void NodeBoundsChangedHandler(NNodeEventArgs args)
        {
            if (AP.PrimaryProject == null)
            {
                return;
            }

            var shape = args.Node as NShape;
            if ((shape != null) && (!_isDeleting) && (DeviceShapeMoved != null))
            {
                var deviceBase = GetDevice(shape);

                if (deviceBase != null)
                {
                    bool undoStatus = Document != null ? Document.HistoryService.IsUndoing : false;
                    DiagramEditorEventsCenter.Instance.NotifyDeviceBoundsChanged(new DeviceEventArgs(deviceBase, undoStatus, false, deviceBase.Data.UniqueId));

                    deviceBase.UpdateName();
                    DeviceShapeMoved.Invoke(this, new DeviceEventArgs(deviceBase));

                    if (deviceBase is ModuleBase)
                    {
                        var outwardConnector = deviceBase.ToShapeMaker().OutwardConnector;
                        NotifyModuleConnection(deviceBase, (outwardConnector != null) && (outwardConnector.Port.InwardPort != null));
                    }
                }
            }
        }

        /// <summary>
        /// Links each newly inserted shape to configuration data. A Guid Tag marks a shape from
        /// copy or cut; shapes without data get fresh data or a clone of the source, and known data
        /// is restored. A shape left without a device is removed again; otherwise cable formatting,
        /// z-order, undo rewriting and events follow.
        /// </summary>
        private void NodeInsertedHandler(NChildNodeEventArgs args)
        {
            bool tagExists = false;

            #region "Set Device Unique Id"
            Guid oldUniqueId = Guid.Empty;
            var shape = args.Child as NShape;
            // Raised for the whole insertion and lowered on both exits.
            shouldDisableCommands = true;

            if (shape != null)
            {
                // Matched by Resume later in this method, or in the early return for a shape
                // without device.
                Pause(); // Disables nevron components
                // Old id check if id is in use
                if (shape.Tag != null && shape.Tag is Guid)
                {
                    var tagValue = (Guid)shape.Tag;
                    // After copy the Tag is always taken as the source id, even when that id is
                    // free.
                    if (_lastOpIsCopy)
                    {
                        oldUniqueId = tagValue;
                    }
                    else
                    {
                        // A cut source id counts as in use while any shape in this document or any
                        // other configuration still holds it; an in-use id is cloned like a copy.
                        bool oldIdInUse = Document.GetDescendantFromUniqueId(tagValue, -1) != null;
                        if (oldIdInUse == false)
                        {

                            foreach (Configuration projectConfiguration in Configuration.FindConfigurationsForDevice(tagValue, Configuration.ProjectHandle, Configuration))
                            {
                                oldIdInUse = true;
                                break;
                            }
                        }

                        if (oldIdInUse == true)
                        {
                            if (!tagExists)
                            {
                                oldUniqueId = tagValue;
                            }
                        }
                        else
                        {
                            // The id is free, so the shape takes back the cut device's id both in
                            // the transaction's recorded copy and on the live shape; the exception
                            // below means no recorded insert was found for the shape.
                            var shapeWithNewUniqueId = UpdateElementId(shape.UniqueId, tagValue);
                            if (shapeWithNewUniqueId == null)
                            {
                                throw new InvalidOperationException("Shape was not found in current transaction!");
                            }

                            //Set old id - on the element before inserting, to prevent events
                            //beeing called with identifiers that are not set
                            shapeWithNewUniqueId.Tag = null;
                            shape.UniqueId = tagValue;
                        }
                    }
                    //Dont record setting the tag, so undo is still usefull
                    shape.HistoryService.Pause();
                    shape.Tag = null;
                    shape.HistoryService.Resume();
                    // Marks the shape as pasted, which adds it to _pastedShapes and is passed on
                    // in DeviceInserted.
                    tagExists = true;
                }
                #endregion

                // Existing data under the shape's id is restored rather than created again.
                var data = Configuration.GetDevice(shape.UniqueId, false);
                if (data == null)
                {
                    // No source id: new data of the type DeviceBuilder picks for the shape is
                    // created under the shape's id; a type it cannot pick leaves the shape without
                    // data.
                    if (oldUniqueId.Equals(Guid.Empty))
                    {
                        // Make sure name is persisted
                        if (typeof(NRoutableConnector).IsAssignableFrom(shape.GetType()) &&
                            _selectedCable != null)
                        {
                            shape.Name = _selectedCable.Name;
                        }

                        //Create new config and insert unique id - this should not be null, since we have a design instance
                        var dataType = DeviceBuilder.GetDataTypeForShape(shape);
                        if (dataType != null)
                        {
                            Configuration.AddDevice(Activator.CreateInstance(dataType, shape.UniqueId, Configuration) as DeviceDataBase);

                        }
                    }
                    else
                    {
                        // Cloning tries this configuration first, then every other configuration
                        // holding the source id, keeping that source's meta object through
                        // SaveCopyOfMetaObject; with no source anywhere, fresh data is created as
                        // for a new shape.
                        data = Configuration.GetClonedDevice(oldUniqueId, shape.UniqueId);

                        //If no copies - we are in a cross-project copy/past - we need to try and find it in other configs
                        if (data == null)
                        {
                            foreach (var otherConfiguration in Configuration.FindConfigurationsForDevice(oldUniqueId, Configuration.ProjectHandle, Configuration))
                            {
                                data = otherConfiguration.GetClonedDevice(oldUniqueId, shape.UniqueId, Configuration);

                                if (data != null)
                                {
                                    //We found an element to clone in another project - keep a copy of its meta object
                                    SaveCopyOfMetaObject(data, otherConfiguration.GetDevice(oldUniqueId, false));

                                    break;
                                }
                            }

                            //No elements - create new configuration item
                            if (data == null)
                            {
                                // Make sure name is persisted
                                if (typeof(NRoutableConnector).IsAssignableFrom(shape.GetType()) &&
                                    _selectedCable != null)
                                {
                                    shape.Name = _selectedCable.Name;
                                }

                                //Create new config and insert unique id - this should not be null, since we have a design instance
                                var dataType = DeviceBuilder.GetDataTypeForShape(shape);
                                if (dataType != null)
                                {
                                    Configuration.AddDevice(Activator.CreateInstance(dataType, shape.UniqueId, Configuration) as DeviceDataBase);

                                }
                            }
                        }

                        else
                        {
                            SaveCopyOfMetaObject(data, Configuration.GetDevice(oldUniqueId, false));
                        }

                        Configuration.AddDevice(data);
                    }
                }
                else
                {
                    Configuration.RestoreDevice(data);
                }

            }

            // A shape still without device is taken out of its parent, events are resumed when the
            // view's were paused, and the cable tool is dropped.
            var comingDevice = GetDevice(shape);
            if (comingDevice == null)
            {
                var parentCollection = args.Child.ParentNode as NDiagramElementCollection;
                parentCollection?.RemoveChild(args.Child);

                if (View.EventSinkService.Status == ServiceStatus.Paused)
                {
                    Resume();
                }

                EnableCablesTool(false);
                shouldDisableCommands = false;
                return;
            }

            // Formats the cable and names the recorded shape copy, so undo and redo bring the
            // cable back with its name.
            var cable = comingDevice as CableBase;
            if (cable != null)
            {
                cable.ApplyShapeFormatting();
                UpdateElementName(shape.UniqueId, cable.Name);
                DeselectCurrentLibraryItem();
            };

            FixZIndexOrdering(comingDevice);

            // Only after copy: selection undo entries for the source device's ports are copied
            // onto the new device's ports, and PreventDeletion is cleared on the copy.
            if (_lastOpIsCopy)
            {
                RewriteSelectionHistoryForNewDevice(comingDevice, oldUniqueId);

                RemoveDeleteProtection(comingDevice);
            }

            Resume(); // Continues run of nevron components

            if (tagExists)
            {
                _pastedShapes.Add(comingDevice.GetShape());
            }

            // Skipped while a project update runs. The id passed is a new Guid when there was no
            // source id, the shape's id when it differs from the source id, and otherwise the
            // source id. Example: a copy of device A inserted as B passes B.
            if (DeviceInserted != null && !Evsatro.Devices.ProjectUpdate.ProjectUpdate.IsUpdating)
            {
                bool undoStatus = Document != null ? Document.HistoryService.IsUndoing : false;
                var guid = oldUniqueId == Guid.Empty ? Guid.NewGuid() : oldUniqueId != comingDevice.Shape.UniqueId ? comingDevice.Shape.UniqueId : oldUniqueId;
                DeviceEventArgs arg = new DeviceEventArgs(comingDevice, undoStatus, tagExists, guid);
                DeviceInserted.Invoke(this, arg);
                DiagramEditorEventsCenter.Instance.NotifyDeviceInserted(arg);
            }
            EnableCablesTool(false);

            // These flags are lowered again in NodeConnectedHandler when such a device is
            // connected to a rack.
            this.SuspendLayout();
            if (comingDevice.Name.Contains("NX4000"))
            {
                _nx4000Connected = true;
            }
            else if (comingDevice.Name.Contains("HX8320"))
            {
                _hx8320Connected = true;
            }
            shouldDisableCommands = false;
            this.ResumeLayout();
        }

        /// <summary>
        /// Drops the device's data and stamps the shape's Tag with its id without recording undo,
        /// so NodeInsertedHandler sees the old id if this shape is inserted again. Racks rename
        /// their modules, and DeviceRemoved reports whether an undo is running.
        /// </summary>
        private void NodeRemovedHandler(NChildNodeEventArgs args)
        {
            var device = GetDevice(args.Child as NShape);
            if (device != null)
            {
                Configuration.RemoveDevice(device.Data);

                if (Document != null)
                {
                    Document.HistoryService.Pause();
                    device.Shape.Tag = device.Shape.UniqueId;
                    Document.HistoryService.Resume();
                }

                var rack = device as RackBase;
                if (rack != null)
                {
                    rack.UpdateModuleNames();
                }

                if (DeviceRemoved != null)
                {
                    DeviceRemoved.Invoke(this, new DeviceEventArgs(device, Document == null || Document.HistoryService.IsUndoing, false, Guid.Empty));
                }
            }
        }

        /// <summary>
        /// Wraps a port in the connector objects NodeConnectingHandler compares; GetDevice must
        /// find a device for the shape.
        /// </summary>
        private InwardConnector CreateInwardConnector(NShape shape, NPointPort inPort)
        {
            return new InwardConnector(GetDeviceShapeMaker(shape), inPort);
        }

        private OutwardConnector CreateOutwardConnector(NShape shape, NConnectionPoint outPort)
        {
            return new OutwardConnector(GetDeviceShapeMaker(shape), outPort);
        }

        /// <summary>
        /// The cast needs GetDevice to return a device for the shape.
        /// </summary>
        private DeviceShapeMaker GetDeviceShapeMaker(NShape shape)
        {
            return (GetDevice(shape) as IDeviceBase).ToShapeMaker();
        }

        private IDeviceBaseWrapper GetDeviceBaseWrapper(NShape shape)
        {
            return GetDevice(shape).ToBaseWrapper();
        }

        /// <summary>
        /// Finds the inward NPointPort, trying UniqueId2 first and then UniqueId1, and takes the
        /// other id as the outward NConnectionPoint. Both connectors must accept each other;
        /// otherwise the connection is cancelled, except during undo or redo, when the recorded
        /// connection is let through.
        /// </summary>
        private void NodeConnectingHandler(NConnectionCancelEventArgs args)
        {
            var id = args.UniqueId1;
            var inwardConnector = args.Document.GetDescendantFromUniqueId(args.UniqueId2, -1) as NPointPort;
            if (inwardConnector == null)
            {
                id = args.UniqueId2;
                inwardConnector = args.Document.GetDescendantFromUniqueId(args.UniqueId1, -1) as NPointPort;
            }

            var connector1 = CreateInwardConnector(inwardConnector.Shape, inwardConnector);
            var outwardConnectorPort = args.Document.GetDescendantFromUniqueId(id, -1) as NConnectionPoint;

            var connector2 = CreateOutwardConnector(outwardConnectorPort.Shape, outwardConnectorPort);

            if (!connector1.CanConnectTo(connector2) || !connector2.CanConnectTo(connector1))
            {
                args.Cancel = !IsUndoingOrRedoing;
            }
        }

        /// <summary>
        /// Looks two parents up from the element with UniqueId1 to find the device; a
        /// PreventDisconnection attribute cancels, and |= keeps a cancel set by another handler.
        /// </summary>
        private void NodeDisconnectingHandler(NConnectionCancelEventArgs args)
        {
            var node = (args.Document.GetElementFromUniqueId(args.UniqueId1) as INNode)?.ParentNode?.ParentNode as INUniquelyIdentifiable;
            if (node != null)
            {
                var deviceData = Configuration.GetDevice(node.UniqueId);
                if (deviceData != null)
                {
                    args.Cancel |= ((deviceData.Attributes & DeviceAttributes.PreventDisconnection) > 0);
                }
            }
        }

        /// <summary>
        /// UniqueId2 is read as the outward port and UniqueId1 as the inward one. If the outward
        /// shape is a rack, the inward device leaves its slot, is renamed unless connector updates
        /// run, is reported unless selection is changing, and a module draws its disconnected
        /// signal. Otherwise the cable end is disconnected in its shape maker, inward side checked
        /// first.
        /// </summary>
        private void NodeDisconnectedHandler(NConnectionEventArgs args)
        {
            var outwardConnectorPort = args.Document.GetDescendantFromUniqueId(args.UniqueId2, -1) as NConnectionPoint;
            var inwardConnector = args.Document.GetDescendantFromUniqueId(args.UniqueId1, -1) as NConnectionPoint;
            var inShape = outwardConnectorPort?.Shape;

            var rackBase = GetDevice(inShape) as RackBase;
            if (rackBase != null)
            {
                if (inwardConnector != null)
                {
                    var deviceBase = GetDevice(inwardConnector.Shape);
                    rackBase.DisconnectDevice(deviceBase);
                    if (!_preventNameUpdate) deviceBase.UpdateName();
                    if (!_isSelectingDeselecting) NotifyModuleConnection(deviceBase, false);

                    var moduleBase = deviceBase as ModuleBase;
                    if (moduleBase != null)
                    {
                        moduleBase.DrawDisconnectedSignal();
                    }
                }
            }
            else
            {
                var cableShapeMakerOut = GetDeviceShapeMaker(inwardConnector.Shape) as DevicesShapeMakersDevicesBase.CableShapeMaker;
                if (cableShapeMakerOut != null)
                {
                    cableShapeMakerOut.Disconnect(inwardConnector);
                }
                else
                {
                    var cableShapeMakerIn = GetDeviceShapeMaker(inShape) as DevicesShapeMakersDevicesBase.CableShapeMaker;
                    if (cableShapeMakerIn != null)
                    {
                        cableShapeMakerIn.Disconnect(outwardConnectorPort);
                    }
                }
            }
        }

        /// <summary> Connects two shapes.</summary>
        /// <param name="args">Specifies data for the Shape event.</param>
        private void NodeConnectedHandler(NConnectionEventArgs args)
        {
            // Normal connections do not force the slot connection; only ExecuteEditorPaste passes
            // true.
            NodeConnectedHandler(args, false);
        }

        /// <summary>
        /// Finds the rack at the shape of UniqueId2, then UniqueId1. Without a rack the connection
        /// joins a cable and a device and goes to the cable's shape maker, with the wire index from
        /// the device port's name, then the cable is rerouted. With a rack, the other end's device
        /// is connected to the slot named by the rack port. A full refresh follows.
        /// </summary>
        private void NodeConnectedHandler(NConnectionEventArgs args, bool forceConnection)
        {
            var inId = args.UniqueId1;
            var outwardConnectorPort = args.Document.GetDescendantFromUniqueId(args.UniqueId2, -1) as NConnectionPoint;

            var shape = outwardConnectorPort.Shape;
            var rackBase = GetDevice(shape) as RackBase;
            if (rackBase == null)
            {
                outwardConnectorPort = args.Document.GetDescendantFromUniqueId(args.UniqueId1, -1) as NConnectionPoint;
                var device = GetDevice(outwardConnectorPort.Shape);
                rackBase = device as RackBase;
                if (rackBase == null)
                {
                    var cable = device as CableBase;
                    if (cable != null)
                    {
                        //connect node to cable
                        var inwardConnector = args.Document.GetDescendantFromUniqueId(args.UniqueId2, -1) as NConnectionPoint;
                        // The wire index is the text after the first '_' in the port name: a port
                        // named "Wire_3" gives 3. A name without '_' or a value above 255 throws.
                        var inware = Byte.Parse(inwardConnector.Name.Split('_')[1], NumberStyles.Integer, CultureInfo.InvariantCulture);

                        var cableShapeMaker = cable.ToShapeMaker<DevicesShapeMakersDevicesBase.CableShapeMaker>();
                        var inDevice = GetDeviceBaseWrapper(inwardConnector.Shape);
                        cableShapeMaker.Connect(outwardConnectorPort, inDevice, inware);
                        (cable.GetShape() as NRoutableConnector).Reroute();
                    }
                    else
                    {
                        //connect cable to node
                        outwardConnectorPort = args.Document.GetDescendantFromUniqueId(args.UniqueId2, -1) as NConnectionPoint;
                        cable = GetDevice(outwardConnectorPort.Shape) as CableBase;
                        if (cable == null)
                        {
                            return;
                        }

                        var inwardConnector = args.Document.GetDescendantFromUniqueId(args.UniqueId1, -1) as NConnectionPoint;
                        var inware = Byte.Parse(inwardConnector.Name.Split('_')[1], NumberStyles.Integer, CultureInfo.InvariantCulture);

                        var cableShapeMaker = cable.ToShapeMaker<DevicesShapeMakersDevicesBase.CableShapeMaker>();
                        var inDevice = GetDeviceBaseWrapper(inwardConnector.Shape);
                        cableShapeMaker.Connect(outwardConnectorPort, inDevice, inware);
                        (cable.GetShape() as NRoutableConnector).Reroute();
                    }

                    return;
                }
                // The rack is at UniqueId1 here, so the device to plug in is at UniqueId2.
                inId = args.UniqueId2;
            }

            // The slot is the number after the first '_' in the rack port's name: "Slot_4" gives
            // 4.
            var inwardConnectorPort = Int32.Parse(outwardConnectorPort.Name.Split('_')[1], NumberStyles.Integer, CultureInfo.InvariantCulture);
            var outwardConnector = args.Document.GetDescendantFromUniqueId(inId, -1) as NConnectionPoint;
            var connectedObject = GetDevice(outwardConnector.Shape);

            rackBase.ConnectToSlot(connectedObject, inwardConnectorPort, forceConnection);

            if (connectedObject.Name.Contains("NX4000") && _nx4000Connected)
            {
                _nx4000Connected = false;
            }
            else if (connectedObject.Name.Contains("HX8320") && _hx8320Connected)
            {
                _hx8320Connected = false;
            }

            // rackBase is never null by this point; notification and signal removal are skipped
            // only while selection is changing.
            if (rackBase != null && !_isSelectingDeselecting)
            {
                NotifyModuleConnection(connectedObject, true);
                var moduleBase = connectedObject as ModuleBase;
                if (moduleBase != null)
                {
                    moduleBase.RemoveDisconnectedSignal();
                }
            }
            RefreshConfiguration();
        }

        /// <summary>
        /// Reorders operations of the innermost open transaction as they are recorded. For a cut,
        /// nested transactions in the first sub-transaction are moved to the position of its first
        /// remove operation. Otherwise a just-recorded selection operation moves from the
        /// transaction onto the undo stack, and a disconnect recorded inside a delete transaction
        /// moves to the front.
        /// </summary>
        private void HistoryService_OperationRecorded(object sender, EventArgs e)
        {
            if (Document == null)
            {
                return;
            }

            var currentTransaction = Document.HistoryService.TransactionStack.Peek() as NTransaction;
            if (currentTransaction == null || currentTransaction.Operations.Count == 0)
            {
                return;
            }

            if (currentTransaction.Description.Equals(NDR.TransactionCut, StringComparison.Ordinal))
            {
                NTransaction deleteTransaction = currentTransaction.Operations[0] as NTransaction;
                // j ends at the index of the first remove operation; each nested transaction is
                // then taken out and reinserted at j.
                int j = 0;
                while (!(deleteTransaction.Operations[j] is NRemoveElementOperation))
                {
                    j++;
                }
                for (int i = 0; i < deleteTransaction.Operations.Count; i++)
                {
                    var delOperation = deleteTransaction.Operations[i];
                    if (delOperation is NTransaction)
                    {
                        deleteTransaction.Operations.RemoveAt(i);
                        deleteTransaction.Operations.Insert(j, delOperation);
                    }
                }
            }
            else
            {
                // Sort performed operations:

                var operation = currentTransaction.Operations[currentTransaction.Operations.Count - 1];
                if (operation != null && operation.Description.Equals(NodeSelectionTransactionName, StringComparison.OrdinalIgnoreCase))
                {
                    // Remove selection operation from default position - it prevents undo transaction from working properly (undo transaction is NOT performed)
                    currentTransaction.Operations.Remove(operation);

                    // Put selection transaction at the end to properly restore selection
                    Document.HistoryService.UndoStack.Add(operation);
                }
                else if (operation.Description.Equals(NDR.HistoryOperationDisconnectElements, StringComparison.Ordinal)
                && currentTransaction.Description.StartsWith(DeleteTransactionName, StringComparison.Ordinal))
                {
                    currentTransaction.Operations.Remove(operation);
                    currentTransaction.Operations.Insert(0, operation);
                }
            }
        }

        /// <summary>
        /// Acts only when an outermost transaction commits (empty transaction stack) that is not a
        /// selection, preview or cable-connection transaction. After RollBackInsertAction it is
        /// undone; otherwise it is popped off the undo stack and handed to OnCompletedOperation.
        /// </summary>
        private void HistoryService_TransactionCommited(object sender, EventArgs e)
        {
            var document = sender as NDocumentHistoryService;
            var transaction = document.UndoStack.Peek() as NTransaction;
            if (transaction != null)
            {
                var description = transaction.Description;
                if (description != NodeSelectionTransactionName &&
                    description != NodePreviewTransactionName &&
                    description != CableConnectionTransactionName &&
                    document.TransactionStack.Count == 0)
                {
                    if (_removePasteFromHistory)
                    {
                        transaction.Undo(document);
                        if (this._resetUndoFlag)
                        {
                            this._removePasteFromHistory = false;
                        }
                        this._resetUndoFlag = false;
                    }
                    else
                    {
                        OnCompletedOperation(document.UndoStack.Pop());
                    }
                }
            }
        }

        /// <summary>
        /// Escape disarms the cable tool and clears the selection only while a cable is armed.
        /// </summary>
        private void DrawingView_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape && _selectedCable != null)
            {
                EnableCablesTool(false);
                DeselectCurrentLibraryItem();
                View.Selection.DeselectAll();
            }
        }

        /// <summary>
        /// Without a shape, builds a View submenu (grid, rulers, ports, zoom) plus Paste. With a
        /// shape, clipboard and delete items follow their Can* checks, edit and properties need
        /// exactly one selected node with a defined device type, and SiteSearch and CSV items
        /// appear only when the device offers them. Icon indexes follow the image list keys: 4 is
        /// Grid, 5 Paste; -1 means no icon.
        /// </summary>
        private void BuildContextMenu(System.Windows.Forms.ContextMenu menu, NShape shape)
        {
            if (shape == null)
            {
                var items = new List<MenuItem>();
                items.AddRange(new[]
                {
                    CreateContextMenuItem(menu,  ContextMenuCommand.Grid, Shortcut.None, null, true, 4, GetContextMenuCommandState(ContextMenuCommand.Grid)),
                    CreateContextMenuItem(menu,  ContextMenuCommand.Rulers, Shortcut.None, null, true, 8, GetContextMenuCommandState(ContextMenuCommand.Rulers)),
                    CreateContextMenuItem(menu,  ContextMenuCommand.Ports, Shortcut.None, null, true, 6, GetContextMenuCommandState(ContextMenuCommand.Ports)),
                    CreateContextMenuItem(menu),
                    CreateContextMenuItem(menu,  ContextMenuCommand.ZoomIn, Shortcut.None, null, true, 11, false),
                    CreateContextMenuItem(menu,  ContextMenuCommand.ZoomOut, Shortcut.None, null, true, 12, false)
                });
                CreateContextMenuItem(menu);
                CreateContextMenuItem(menu, ContextMenuCommand.Paste, Shortcut.CtrlV, null, CanPaste(), 5, false);

                CreateContextMenuItem(menu);
                CreateContextMenuItem(menu, ContextMenuCommand.View, items.ToArray());
            }
            else
            {
                // Device operations or device including view operations
                bool multipleSelection = (View.Selection.Nodes.Count == 1);
                bool deviceOperations = multipleSelection && GetDevice(shape).DeviceType != DeviceType.Undefined;

                CreateContextMenuItem(menu, ContextMenuCommand.Cut, Shortcut.CtrlX, shape, CanCut(), 2, false);
                CreateContextMenuItem(menu, ContextMenuCommand.Copy, Shortcut.CtrlC, shape, CanCopy(), 1, false);
                CreateContextMenuItem(menu, ContextMenuCommand.Paste, Shortcut.CtrlV, shape, CanPaste(), 5, false);
                CreateContextMenuItem(menu, ContextMenuCommand.Delete, Shortcut.None, shape, CanDelete(), 3, false);
                CreateContextMenuItem(menu);
                CreateContextMenuItem(menu, ContextMenuCommand.EditObject, Shortcut.None, shape, deviceOperations, 7, false);
                CreateContextMenuItem(menu, ContextMenuCommand.Properties, Shortcut.None, shape, deviceOperations, -1, false);
                if (HasUrlProductQuery(shape))
                {
                    CreateContextMenuItem(menu, ContextMenuCommand.SiteSearch, Shortcut.None, shape, multipleSelection, -1, false);
                }
                if (HasImportFromCsv(GetDevice(shape)))
                {
                    CreateContextMenuItem(menu, ContextMenuCommand.ImportFromCsv, Shortcut.None, shape, multipleSelection && IsImportFromCsvEnabled(GetDevice(shape)), -1, false);
                }
                if (HasExportToCsv(GetDevice(shape)))
                {
                    CreateContextMenuItem(menu, ContextMenuCommand.ExportToCsv, Shortcut.None, shape, multipleSelection && IsExportToCsvEnabled(GetDevice(shape)), -1, false);
                }
            }
        }

        /// <summary>
        /// The strikeout argument becomes the item's Checked mark, so toggles show their current
        /// state. The item keeps its command and shape for ContextMenu_ExecuteCommand.
        /// </summary>
        private ExtendedMenuItem CreateContextMenuItem(System.Windows.Forms.ContextMenu menu, ContextMenuCommand command, Shortcut shortcut, NShape shape, bool enabled, int iconIndex, bool strikeout)
        {
            ExtendedMenuItem menuItem = new ExtendedMenuItem(ContextMenuCommandToString.ToString(command), ContextMenu_ExecuteCommand, shortcut, shape, command);
            menuExtender.SetExtEnable(menuItem, true);

            menuItem.Enabled = enabled;
            menuItem.Checked = strikeout;

            if (iconIndex > -1)
            {
                menuExtender.SetImageIndex(menuItem, iconIndex);
            }

            menu.MenuItems.Add(menuItem);

            return menuItem;
        }

        /// <summary>
        /// An always-enabled item without icon that holds the given subitems.
        /// </summary>
        private ExtendedMenuItem CreateContextMenuItem(System.Windows.Forms.ContextMenu menu, ContextMenuCommand command, MenuItem[] subitems)
        {
            ExtendedMenuItem menuItem = CreateContextMenuItem(menu, command, Shortcut.None, null, true, -1, false);
            menuItem.MenuItems.AddRange(subitems);

            return menuItem;
        }

        /// <summary>
        /// An item with no command, text or handler, placed between groups.
        /// </summary>
        private ExtendedMenuItem CreateContextMenuItem(System.Windows.Forms.ContextMenu menu)
        {
            ExtendedMenuItem menuItem = new ExtendedMenuItem();
            menu.MenuItems.Add(menuItem);
            return menuItem;
        }

        /// <summary>
        /// A cancel from a cut or delete prompt ends here as an error message; other exceptions
        /// propagate.
        /// </summary>
        private void ContextMenu_ExecuteCommand(object sender, EventArgs args)
        {
            ExtendedMenuItem item = sender as ExtendedMenuItem;

            try
            {
                ExecuteContextMenuCommand(item.Command, item.Shape);
            }
            catch (CancelledByUserException)
            {
                AP.Deps.Engine.MessageService.Error(Resources.Strings.BehavioralHooks_OperationCanceled);
            }
        }

        /// <summary>
        /// DiagramEditor's commands are cast to the library's command ids; the id must resolve to a
        /// button command.
        /// </summary>
        private void ExecuteNevronDiagramCommand(DiagramCommand command)
        {
            var viewCommand = _commander.Commands.GetCommandFromId((int)command) as NDiagramButtonCommand;

            viewCommand.Execute();
        }

        /// <summary>
        /// Stops view repainting, view and document events and undo recording. Each call must be
        /// paired with Resume, as RefreshConfiguration, ArrangeDiagramLayout, CreateNewDevice and
        /// NodeInsertedHandler do.
        /// </summary>
        private void Pause()
        {
            if (Document != null)
            {
                NControlHelper.BeginUpdate(nDrawingView1);

                View.EventSinkService.Pause();
                Document.EventSinkService.Pause();
                Document.HistoryService.Pause();
            }
        }

        /// <summary>
        /// Resumes in the reverse order of Pause and redraws every view.
        /// </summary>
        private void Resume()
        {
            if (Document == null)
            {
                return;
            }

            Document.HistoryService.Resume();
            Document.EventSinkService.Resume();
            View.EventSinkService.Resume();
            NControlHelper.EndUpdate(nDrawingView1, true);

            Document.UpdateAllViews();
        }

        /// <summary>
        /// For every selection transaction on the undo stack, finds property-change operations on
        /// ports of the source device and adds a copy aimed at the port with the same index on the
        /// new device. The index after '_' is 1-based: "Port_2" maps to Ports child 1. The recorded
        /// value is written into the new operation through reflection on a non-public field named
        /// by the string given to GetField.
        /// </summary>
        private void RewriteSelectionHistoryForNewDevice(DeviceBase device, Guid originalDeviceGuid)
        {
            // Rewrite transactions to apply to the new connector Ids
            foreach (NOperation operation in Document.HistoryService.UndoStack)
            {
                if (operation.Description.Equals(NodeSelectionTransactionName))
                {
                    // Modify the operations
                    NOperationList operations = (operation as NTransaction).Operations;

                    if (operations.Count > 0)
                    {
                        // The operations are copied to an array because new operations are added
                        // to the same list while the matches are processed.
                        NOperation[] operationsArray = new NOperation[operations.Count];
                        operations.CopyTo(operationsArray, 0);
                        foreach (NElementPropertyChangeOperation item in new List<NOperation>(operationsArray).FindAll(delegate(NOperation o)
                        {
                            NElementPropertyChangeOperation op = o as NElementPropertyChangeOperation;
                            if (op != null)
                            {
                                NPort port = nDrawingDocument1.ActiveLayer.GetDescendantFromUniqueId(op.ElementUniqueId, -1) as NPort;
                                if (port != null && port.Shape.UniqueId.Equals(originalDeviceGuid))
                                {
                                    return true;
                                }
                            }
                            return false;
                        }))
                        {
                            int pos = Int32.Parse((nDrawingDocument1.ActiveLayer.GetDescendantFromUniqueId(item.ElementUniqueId, -1) as NPort).Name.Split('_')[1], CultureInfo.InvariantCulture);
                            NPort modifiedPort = (device.GetShape().Ports.GetChildAt(pos - 1) as NPort);
                            NElementPropertyChangeOperation restoredOperation = new NElementPropertyChangeOperation(item.Description, modifiedPort, item.PropertyName);
                            typeof(NElementPropertyChangeOperation).GetField("lIll1I1l", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(restoredOperation, item.PropertyValueCopy);
                            operations.Add(restoredOperation);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Searches the active layer only; null when there is no document or no shape with the id.
        /// </summary>
        private NShape FindShape(Guid uniqueId)
        {
            return Document == null ? null : Document.ActiveLayer.GetDescendantFromUniqueId(uniqueId, -1) as NShape;
        }

        /// <summary>
        /// Rewrite undo stack to prevent sizing shape transactions, ex.: when inserting cable
        /// </summary>
        /// <param name="transactionName">Name of transaction to restore</param>
        private void UndoHistoryTransaction(string transactionName)
        {
            // Takes the first matching operation found on the undo stack, removes it and undoes it
            // with recording paused, so the undo is not recorded itself. A "Failed to resolve
            // element" error is tolerated; any other invalid-operation error propagates. One
            // transaction at most is handled per call.
            if (Document == null)
            {
                return;
            }

            NDocumentHistoryService historyService = Document.HistoryService;
            foreach (NOperation operation in historyService.UndoStack)
            {
                if (operation.Description.Equals(transactionName))
                {
                    try
                    {
                        historyService.UndoStack.Remove(operation);
                        historyService.Pause();
                        operation.Undo(historyService);
                    }
                    catch (InvalidOperationException ex)
                    {
                        if (!ex.Message.Equals("Failed to resolve element"))
                        {
                            throw;
                        }
                    }
                    finally
                    {
                        historyService.Resume();
                    }
                    break;
                }
            }
            Document.UpdateAllViews();
        }

        /// <summary>
        /// Places the given device in the z-order of the view:
        /// backplanes go to the back, modules below the first head or CPU,
        /// heads below the first CPU.
        /// </summary>
        /// <param name="device"></param>
        private void FixZIndexOrdering(DeviceBase device)
        {
            if (Document == null)
            {
                return;
            }

            // History is resumed temporarily when paused so the z-order change is recorded, then
            // paused again.
            NDocumentHistoryService historyService = Document.HistoryService;
            bool resume = false;
            if (historyService.Status == ServiceStatus.Paused)
            {
                historyService.Resume();
                resume = true;
            }

            var positions = new List<DeviceBase>(AllDevices);

            // Racks move to z-order 0 when above it; modules take the lowest z-order of any
            // accessory, or of any cable when there is none; accessories take the lowest of any
            // cable. Example: accessories at 4 and 7 put a new module at 4. Other categories keep
            // their place.
            if (device.GetIsCategory(DeviceCategories.RacksCategory))
            {
                if (device.Shape.ZOrder > 0)
                {
                    device.Shape.ZOrder = 0;
                }
            }
            else
            {
                int zorder;
                if (device.GetIsCategory(DeviceCategories.ModulesCategory))
                {
                    zorder = GetMinZOrder(positions, DeviceCategories.AccessoriesCategory);
                    if (zorder == -1)
                    {
                        zorder = GetMinZOrder(positions, DeviceCategories.CablesCategory);
                    }
                    if (zorder != -1)
                    {
                        device.Shape.ZOrder = zorder;
                    }
                }
                else if (device.GetIsCategory(DeviceCategories.AccessoriesCategory))
                {
                    zorder = GetMinZOrder(positions, DeviceCategories.CablesCategory);
                    if (zorder != -1)
                    {
                        device.Shape.ZOrder = zorder;
                    }
                }
            }

            if (resume)
            {
                historyService.Pause();
            }
        }
        #endregion

        /// <summary>
        /// Gives the device with this id the name and shows it on its shape; an id the
        /// configuration does not hold is ignored.
        /// </summary>
        protected void RenameDevice(Guid uniqueId, string name)
        {
            // A missing configuration is handled like an unknown id; a missing shape skips the
            // redraw after the name is stored.
            var data = _configuration?.GetDevice(uniqueId, false);
            if (data == null)
            {
                return;
            }
            data.DeviceName = name;
            GetDevice(FindShape(uniqueId))?.UpdateName();
        }
    }
}
