/*
 * Keeps bus expansion cables in the diagram wired in a ring between racks. Object manager and
 * diagram editor events only raise a flag when a bus expansion module, a bus expansion cable or a
 * device of one category changes. The Application.Idle handler then runs ProcessAutoConnection.
 * That pass opens the CPU's diagram editor, links each rack's output bus expansion port to the
 * next rack's input port, deletes cables left on unused ports or missing an end, and writes each
 * module's connection state. The configuration, document and used-port list are shared fields that
 * hold values for one pass only and are reset in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using Nevron.Diagram;
using Nevron.Dom;
using Evsatro.Devices;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.DeviceData;
using Evsatro.Devices.DeviceData.Cables;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.DeviceData.Modules;
using Evsatro.Devices.ShapeControllers.Cables;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.DiagramEditor.Events;
using Evsatro.DiagramEditor.Plugin.Commands;
using Evsatro.DiagramEditor.Plugin.Interface.ObjectManagment;
using Evsatro.Resources;
using Evsatro.Utilities;

namespace Evsatro.DiagramEditor.Plugin
{
    [TypeGuid("{ef612578-2277-4c3a-86c8-3b232686ac45}"), SystemInterface("BusExpansionCablesAutoConnection")]
    public partial class BusExpansionCablesAutoConnection
    {
        /// <summary>
        /// Allowed values of the cable parameter, compared as strings in GetConfiguratedCable to
        /// pick the cable class.
        /// </summary>
        const string NX9202ElemId = "1";
        const string NX9205ElemId = "2";
        const string NX9210ElemId = "3";
        const string CustomCableElemId = "4";
        /// <summary>
        /// Connection states passed to SetConnectionType. IN and OUT act as separate bits, so both
        /// ends connected gives 1 + 2 = 3 and neither gives 0.
        /// </summary>
        const int ALL_desconected = 0;
        const int IN_connected = 1;
        const int OUT_connected = 2;
        const int ALL_connected = 3;

        /// <summary>
        /// Set by the event handlers and cleared after a completed ProcessAutoConnection, so many
        /// events between idle calls lead to a single pass.
        /// </summary>
        bool _needProcessAutoConnection;
        /// <summary>
        /// Valid only while ProcessAutoConnection runs. The finally block sets it and _document
        /// back to null, so helpers that use them only work inside that pass.
        /// </summary>
        Configuration _configuration;
        NDrawingDocument _document;
        /// <summary>
        /// Selection saved by DeselectAllObjects and emptied again by RestoreSelection.
        /// </summary>
        readonly NNodeList _nodes = new NNodeList();
        /// <summary>
        /// Port ids connected by ConnectAllRacks in the current pass. RemoveUnusedCables treats any
        /// bus expansion port not in this list as unused, so the list must be filled first. It is
        /// cleared at the end of each pass.
        /// </summary>
        List<Guid> _usedBusExpansionPortsGuids;
        /// <summary>
        /// Unlike _configuration and _document, this is left set after the pass ends.
        /// </summary>
        DiagramEditorWrapper _editor;
        bool _showError;

        /// <summary>
        /// Registers the singleton and all triggers. The handlers never edit the diagram
        /// themselves; they only set _needProcessAutoConnection for OnApplicationIdle to act on.
        /// </summary>
        public BusExpansionCablesAutoConnection()
        {
            Instance = this;
            SystemInstances.ObjectMgr.ObjectAdded += OnObjectAdded;
            SystemInstances.ObjectMgr.ObjectModified += OnObjectModified;
            SystemInstances.ObjectMgr.ObjectRemoved += OnObjectRemoved;
            DiagramEditorEventsCenter.Instance.DeviceInserted += OnDeviceInserted;
            DiagramEditorEventsCenter.Instance.DeviceBoundsChanged += OnDeviceBoundsChanged;

            _usedBusExpansionPortsGuids = new List<Guid>();
            Application.Idle += OnApplicationIdle;

        }

        /// <summary>
        /// Set by the constructor, so it refers to the most recently constructed instance.
        /// </summary>
        public static BusExpansionCablesAutoConnection Instance { get; private set; }

        /// <summary>
        /// Set by OnObjectAdded when a bus expansion is added, and cleared once GetAllRacks shows
        /// the rack limit message. The message therefore appears at most once per such addition.
        /// </summary>
        bool ShowLimitRackError
        {
            get { return _showError; }
            set { _showError = value; }
        }

        /// <summary>
        /// Does nothing unless a trigger has set the flag. If ProcessAutoConnection throws, the
        /// assignment is skipped and the flag stays set, so the next idle call tries again.
        /// </summary>
        public void RunAutoConnection()
        {
            if (_needProcessAutoConnection)
            {
                _needProcessAutoConnection = !ProcessAutoConnection();
            }
        }

        /// <summary>
        /// Maps the cable parameter of a bus expansion module to a cable class: "1" gives NX9202,
        /// "2" NX9205, "3" NX9210 and "4" CustomCable. It returns null when the module is not a bus
        /// expansion, when the parameter or its Value element is missing, or when the value is
        /// anything else. ConnectRacks then leaves that link unconnected.
        /// </summary>
        private static Type GetConfiguratedCable(ModuleDataBase module)
        {
            Type newCableInstance = null;

            if (Configuration.FindDevice(module.MetaObject) is IBusExpansion)
            {
                IParameter8 param = ParameterHelper.GetParameter(1627394049L, module.DeviceObject, 40065);
                IDataElement value = param?.SubElements["Value"];

                if (value != null)
                    switch (value.Value)
                    {
                        case NX9202ElemId:
                            newCableInstance = typeof(NX9202);
                            break;
                        case NX9205ElemId:
                            newCableInstance = typeof(NX9205);
                            break;
                        case NX9210ElemId:
                            newCableInstance = typeof(NX9210);
                            break;
                        case CustomCableElemId:
                            newCableInstance = typeof(CustomCable);
                            break;
                    }
            }

            return newCableInstance;
        }

        /// <summary>
        /// Finds the module whose output port feeds the next rack, or returns null for a null rack
        /// or one without bus expansion support. With exactly one bus expansion, slot 0 is tried,
        /// then slot 1, then an NX4000Data in slot TotalSlots - 2. With any other count, slot 0 is
        /// tried, then an NX4000Data in slot TotalSlots - 4 whose RackSlot equals that index.
        /// Example: TotalSlots 12, two expansions and slot 0 empty checks slot 8. An NX4000Data met
        /// in slot 0 or 1 gives null.
        /// </summary>
        private static IBusExpansion GetBusExpansionSource(RackDataBase rackData)
        {
            IBusExpansion busExpansionSource = null;
            if (rackData != null && rackData.HasBusExpansionSupport)
            {
                Guid[] deviceGuids = rackData.GetDeviceList();
                int busExpansionAmount = rackData.GetModuleCount(typeof(IBusExpansion));

                busExpansionSource = Configuration.FindDevice(deviceGuids[0],
                    SystemInstances.Engine.Projects.PrimaryProject.Handle) as IBusExpansion;

                if (busExpansionAmount == 1)
                {
                    if (busExpansionSource == null)
                    {
                        busExpansionSource = Configuration.FindDevice(deviceGuids[1],
                                     SystemInstances.Engine.Projects.PrimaryProject.Handle) as IBusExpansion;

                        if (busExpansionSource == null)
                        {
                            int idx = rackData.TotalSlots - 2;
                            Guid deviceGuid = deviceGuids[idx];
                            busExpansionSource = rackData.Configuration.GetDevice(deviceGuid) as NX4000Data;
                        }
                        else if (busExpansionSource is NX4000Data)
                        {
                            busExpansionSource = null;
                        }
                    }
                    else if (busExpansionSource is NX4000Data)
                    {
                        busExpansionSource = null;
                    }
                }
                else
                {
                    if (busExpansionSource == null)
                    {
                        int idx = rackData.TotalSlots - 4;
                        Guid deviceGuid = deviceGuids[idx];
                        NX4000Data slotReservedModule = rackData.Configuration.GetDevice(deviceGuid) as NX4000Data;

                        if (slotReservedModule != null && slotReservedModule.RackSlot == idx)
                        {
                            busExpansionSource = slotReservedModule;
                        }
                    }
                    else if (busExpansionSource is NX4000Data)
                    {
                        busExpansionSource = null;
                    }
                }
            }

            return busExpansionSource;
        }

        /// <summary>
        /// Finds the module whose input port receives the cable from the previous rack. Slot 1 is
        /// preferred over slot 0, except in a rack with zero or one CPU and exactly one bus
        /// expansion, which uses slot 0 only. If nothing is found, an NX4000Data in slot TotalSlots
        /// - 2 is used. An NX4000Data found in slot 0 or 1 gives null instead.
        /// </summary>
        private static IBusExpansion GetBusExpansionDestiny(RackDataBase rackData)
        {
            IBusExpansion busExpansionDestiny = null;
            if (rackData != null && rackData.HasBusExpansionSupport)
            {
                int cpuCount = rackData.GetModuleCount(typeof(ICpuDevice));
                int busExpansionCount = rackData.GetModuleCount(typeof(IBusExpansion));
                Guid[] deviceGuids = rackData.GetDeviceList();
                int handle = SystemInstances.Engine.Projects.PrimaryProject.Handle;

                IBusExpansion anyBusExpansion = Configuration.FindDevice(deviceGuids[0], handle) as IBusExpansion;

                IBusExpansion secondBusExpansion = Configuration.FindDevice(deviceGuids[1], handle) as IBusExpansion;
                
                busExpansionDestiny = secondBusExpansion ?? anyBusExpansion;

                if (cpuCount == 0 || cpuCount == 1)
                {
                    if (busExpansionCount == 1)
                    {
                        busExpansionDestiny = Configuration.FindDevice(deviceGuids[0],
                            SystemInstances.Engine.Projects.PrimaryProject.Handle) as IBusExpansion;
                    }
                }

                if (busExpansionDestiny == null)
                {
                    int idx = rackData.TotalSlots - 2;
                    Guid deviceGuid = deviceGuids[idx];
                    busExpansionDestiny = rackData.Configuration.GetDevice(deviceGuid) as NX4000Data;
                }
                else if (busExpansionDestiny is NX4000Data)
                {
                    busExpansionDestiny = null;
                }
            }

            return busExpansionDestiny;
        }

        void OnApplicationIdle(object sender, EventArgs e)
        {
            //precisa processar o automático aqui tambem, pois em alguns eventos a linha não tem entradas no banco e isso
            //gera um problema para conectar porque em algums eventos ela nao existe e em outros a mesma existe, nao permitindo processar
            //e também a configuração do cabo para não repetir o mesmo erro que ao criar um modulo de extensão o mesmo não é identificado a tempo de
            //processar a criação do cabo de entrada(correto), tambem é processado no idle, para de alguma forma o não conectamento de um cabo 
            //ele conecta em algum momento.
            RunAutoConnection();
        }

        void OnDeviceBoundsChanged(object sender, DeviceEventArgs e)
        {
            CheckIfNeedProcessAutoConnection(e.Device);
        }

        void OnDeviceInserted(object sender, DeviceEventArgs e)
        {
            CheckIfNeedProcessAutoConnection(e.Device);
        }

        void OnObjectRemoved(object sender, ObjectRemovedEventArgs e)
        {
            CheckIfNeedProcessAutoConnection(e.MetaObject);
        }

        void OnObjectModified(object sender, ObjectModifiedEventArgs e)
        {
            CheckIfNeedProcessAutoConnection(e.ProjectHandle, e.ObjectGuid);
        }

        /// <summary>
        /// A newly added bus expansion re-arms the rack limit message before the usual check.
        /// </summary>
        void OnObjectAdded(object sender, ObjectEventArgs e)
        {
            if (Configuration.FindDevice(e.ObjectGuid, e.ProjectHandle) is IBusExpansion)
            {
                ShowLimitRackError = true;
            }

            CheckIfNeedProcessAutoConnection(e.ProjectHandle, e.ObjectGuid);
        }

        /// <summary>
        /// The overloads bring every event payload to one decision. Bus expansion cables set the
        /// flag here; bus expansion modules and devices of the tested category set it in the
        /// IDeviceObject overload.
        /// </summary>
        void CheckIfNeedProcessAutoConnection(DeviceBase deviceBase)
        {
            if (deviceBase is BusExpansionCableBase)
            {
                _needProcessAutoConnection = true;
            }
        }

        void CheckIfNeedProcessAutoConnection(int projectHandle, Guid objectGuid)
        {
            // Only device objects are inspected; other added or modified objects never set the
            // flag.
            IMetaObjectStub metaObjectStub = SystemInstances.ObjectMgr.GetMetaObjectStub(projectHandle, objectGuid);
            if (typeof(IDeviceObject).IsAssignableFrom(metaObjectStub.ObjectType))
            {
                CheckIfNeedProcessAutoConnection(ObjectMgrHelper.GetObject(metaObjectStub) as IDeviceObject);
            }
        }

        void CheckIfNeedProcessAutoConnection(IMetaObject meta)
        {
            if (meta.Object is IDeviceObject)
            {
                CheckIfNeedProcessAutoConnection(meta.Object as IDeviceObject);
            }
        }

        void CheckIfNeedProcessAutoConnection(IDeviceObject device)
        {
            if (Configuration.FindDevice(device.MetaObject) is IBusExpansion || DeviceCategories.HasCategory(device.DeviceInfo.Categories, 43000))
            {
                _needProcessAutoConnection = true;
            }
        }

        /// <summary>
        /// Runs one full pass on the primary project's CPU diagram. It returns true both when it
        /// finishes and when there is no primary project or CPU, so the caller clears the flag in
        /// each case. Order matters: ConnectAllRacks fills the used-port list that
        /// RemoveUnusedCables reads. Connection types are written only after unused cables are
        /// gone, so they match the final cables.
        /// </summary>
        bool ProcessAutoConnection()
        {
            try
            {
                if (SystemInstances.Engine.Projects.PrimaryProject == null)
                {
                    return true;
                }

                int primaryProjectHandle = SystemInstances.Engine.Projects.PrimaryProject.Handle;
                IDeviceObject cpu = CoDeSysDeviceHelper.GetCpuDevice(primaryProjectHandle);

                if (cpu == null)
                {
                    return true;
                }

                _editor = CoDeSysDeviceHelper
                    .OpenDiagramEditorIfNeeded(primaryProjectHandle, cpu.MetaObject.ObjectGuid).Editor as
                    DiagramEditorWrapper;
                _configuration = Configuration.FindDevice(cpu.MetaObject).Configuration;
                _document = _editor.Document;

                // The selection is cleared before cables are moved or deleted, and restored
                // afterwards without shapes that no longer exist.
                DeselectAllObjects();
                
                // History is paused around the rewiring, so these edits are not recorded as
                // document history.
                _document.HistoryService.Pause();
                ConnectAllRacks();
                RemoveUnusedCables();
                _document.HistoryService.Resume();

                RestoreSelection();
                UpdatedParameterTypeConnection();

                return true;
            }
            finally
            {
                _configuration = null;
                _document = null;
                // Clearing the used-port list keeps ports from one pass from protecting cables in
                // the next.
                _usedBusExpansionPortsGuids.Clear();
            }
        }

        /// <summary>
        /// Links racks in a ring ordered by Number: the last rack feeds the first, then each rack
        /// feeds the next. The local rackDestiny is passed as ConnectRacks' source argument.
        /// Example with racks 1, 2 and 3: ConnectRacks(3, 1), ConnectRacks(1, 2), ConnectRacks(2,
        /// 3). Two racks get a cable in each direction. A single rack equals rackDestiny and gets
        /// no cable.
        /// </summary>
        private void ConnectAllRacks()
        {
            List<RackDataBase> allRacks = GetAllRacksSorted();

            if (allRacks.Count == 0)
            {
                return;
            }

            RackDataBase rackDestiny = allRacks[allRacks.Count - 1];
            foreach (RackDataBase rackSource in allRacks)
            {
                if (rackSource != rackDestiny)
                {
                    ConnectRacks(rackDestiny, rackSource);
                    rackDestiny = rackSource;
                }
            }
        }

        /// <summary>
        /// Makes one cable of the configured type run from the source rack's output port to the
        /// destination rack's input port. The racks come from GetAllRacks, which keeps only racks
        /// where both lookups returned a module. The cable type comes from the destination module.
        /// If no type is set, nothing is connected and the ports stay unused, so RemoveUnusedCables
        /// deletes their cables.
        /// </summary>
        private void ConnectRacks(RackDataBase rackSource, RackDataBase rackDestiny)
        {
            ModuleDataBase busExpansionSource = GetBusExpansionSource(rackSource) as ModuleDataBase;
            ModuleDataBase busExpansionDestiny = GetBusExpansionDestiny(rackDestiny) as ModuleDataBase;

            Guid busExpansionGuid = busExpansionSource.UniqueId;
            Guid busExpansionDestinyGuid = busExpansionDestiny.UniqueId;
            Type newCableType = GetConfiguratedCable(busExpansionDestiny);

            if (newCableType == null)
            {
                return;
            }

            CableBase cableOutputSource = GetCable(false, busExpansionGuid);
            CableBase cableInputDestiny = GetCable(true, busExpansionDestinyGuid);

            // A cable of the wrong type on either port is deleted so it is rebuilt as the
            // configured type.
            if (cableOutputSource != null)
                if (!newCableType.IsInstanceOfType(cableOutputSource))
                {
                    RemoveCable(cableOutputSource);
                    cableOutputSource = null;
                }

            if (cableInputDestiny != null)
                if (!newCableType.IsInstanceOfType(cableInputDestiny))
                {
                    RemoveCable(cableInputDestiny);
                    cableInputDestiny = null;
                }

            // Reuse order: the existing output cable, else the cable already on the destination
            // input, else a new one.
            if (cableOutputSource == null)
            {
                if (cableInputDestiny != null)
                {
                    cableOutputSource = cableInputDestiny;
                }
                else
                {
                    cableOutputSource = CreateNewCable(newCableType);
                }
            }

            // If the destination input still holds a cable other than the one in use, that cable
            // is deleted so only one cable serves this link.
            if (cableInputDestiny != null)
            {
                if (cableOutputSource.Shape.UniqueId != cableInputDestiny.Shape.UniqueId)
                {
                    RemoveCable(cableInputDestiny);
                    cableInputDestiny = null;
                }
            }

            // The cable is marked protected from deletion. Collision detection is off only while
            // its plugs are attached.
            DeviceBuilder.ProtectFromDelete(cableOutputSource);
            cableOutputSource.Data.Attributes &= ~DeviceAttributes.CollisionDetection;

            NShape cableShape = cableOutputSource.Shape;

            // The start plug goes to the source's output port (isPortIn false) and the end plug to
            // the destination's input port. Connect records each port as used.
            Connect(GetPort(false, busExpansionGuid), cableShape.StartPlug);
            Connect(GetPort(true, busExpansionDestinyGuid), cableShape.EndPlug);

            cableOutputSource.Data.Attributes |= DeviceAttributes.CollisionDetection;

        }

        /// <summary>
        /// Attaches the plug to the port and records the port as used in this pass, whether or not
        /// anything changed.
        /// </summary>
        private void Connect(NPort port, NPlug plug)
        {
            NNodeList connectedPoints = port.ConnectedPoints;
            if (connectedPoints != null && connectedPoints.Count > 0)
            {
                // A port already plugged into another cable is moved over to this one. If it
                // already holds this plug, it is left as it is and still counted as used.
                if (((NPlug)connectedPoints[0]).UniqueId != plug.UniqueId)
                {
                    plug.Disconnect();
                    plug.Connect(port);
                }
                AddToUsedBusExpansionPort(port.UniqueId);
            }
            else
            {
                plug.Connect(port);
                AddToUsedBusExpansionPort(port.UniqueId);
            }
        }

        /// <summary>
        /// Deletes the cable's shape from the active layer, if present, and its device data from
        /// the configuration. Null is ignored, so callers can pass GetCable's result directly.
        /// </summary>
        private void RemoveCable(CableBase cableBase)
        {
            if (cableBase != null)
            {
                NShape shape = _document.ActiveLayer.GetChildFromUniqueId(cableBase.Shape.UniqueId) as NShape;

                if (shape != null)
                {
                    _document.ActiveLayer.RemoveChild(shape);
                }

                _configuration.RemoveDevice(cableBase.Data);
            }
        }

        /// <summary>
        /// Same as the CableBase overload, but both the shape and the data are looked up by the
        /// cable id, for cables known only through their data.
        /// </summary>
        private void RemoveCable(Guid cableGuid)
        {
            NShape shape = _document.ActiveLayer.GetChildFromUniqueId(cableGuid) as NShape;

            if (shape != null)
            {
                _document.ActiveLayer.RemoveChild(shape);
            }

            DeviceDataBase dataBase = _configuration.GetDevice(cableGuid);
            _configuration.RemoveDevice(dataBase);
        }

        /// <summary>
        /// Makes two sweeps. First, any bus expansion port not connected in this pass loses its
        /// cable. Second, any bus expansion cable whose FromDeviceGuid or ToDeviceGuid is empty is
        /// deleted. When GetAllRacks returns no racks, no port is used, so every cable on a bus
        /// expansion port is removed.
        /// </summary>
        private void RemoveUnusedCables()
        {
            foreach (var item in _configuration.GetDevicesByType(typeof(ModuleDataBase)))
            {
                ModuleDataBase module = (ModuleDataBase) item;
                if (module is IBusExpansion)
                {
                    Guid moduleGuid = module.UniqueId;
                    Guid inputPortGuid = GetPort(true, moduleGuid).UniqueId;
                    Guid outputPortGuid = GetPort(false, moduleGuid).UniqueId;

                    if (!_usedBusExpansionPortsGuids.Contains(inputPortGuid))
                    {
                        var cable = GetCable(true, moduleGuid);
                        RemoveCable(cable);
                    }

                    if (!_usedBusExpansionPortsGuids.Contains(outputPortGuid))
                    {
                        var cable = GetCable(false, moduleGuid);
                        RemoveCable(cable);
                    }
                }
            }

            foreach (var item in _configuration.GetDevicesByType(typeof(BusExpansionCableData)))
            {
                var cableData = (BusExpansionCableData)item;
                bool validInput = !cableData.FromDeviceGuid.Equals(Guid.Empty);
                bool validOutput = !cableData.ToDeviceGuid.Equals(Guid.Empty);

                if (!(validInput && validOutput))
                {
                    RemoveCable(cableData.UniqueId);
                }
            }
        }

        private void AddToUsedBusExpansionPort(Guid portGuid)
        {
            if (!_usedBusExpansionPortsGuids.Contains(portGuid))
            {
                _usedBusExpansionPortsGuids.Add(portGuid);
            }
        }

        /// <summary>
        /// Builds a cable of the given type with a fresh id in the configuration and adds its shape
        /// to the active layer. The instance is created by full name from the type's own assembly
        /// with its public parameterless constructor. CustomizedNewCommand.CreatingNew is true only
        /// around AddChild and then returns to its previous value.
        /// </summary>
        private CableBase CreateNewCable(Type newCableType)
        {
            Guid cableGuid = Guid.NewGuid();

            CableBase baseCable =
                DeviceBuilder.CreateDeviceFromDeviceBase(
                    newCableType.Assembly.CreateInstance(newCableType.FullName) as CableBase, cableGuid,
                    _configuration)
                    as CableBase;

            bool origCreatingNew = CustomizedNewCommand.CreatingNew;
            CustomizedNewCommand.CreatingNew = true;
            _document.ActiveLayer.AddChild(baseCable.Shape);
            CustomizedNewCommand.CreatingNew = origCreatingNew;

            return baseCable;
        }

        /// <summary>
        /// Returns the cable whose plug sits first on the module's input port (isPortIn true) or
        /// output port. Returns null when the port is free.
        /// </summary>
        private CableBase GetCable(bool isPortIn, Guid busExpansionGuid)
        {
            NPort port = GetPort(isPortIn, busExpansionGuid);
            if (port.ConnectedPoints != null && port.ConnectedPoints.Count > 0)
            {
                return DeviceBuilder.GetDevice(((NPlug)port.ConnectedPoints[0]).Shape, _configuration) as CableBase;
            }

            return null;
        }

        /// <summary>
        /// Sorts by Number in ascending order; ConnectAllRacks relies on this order to build the
        /// ring.
        /// </summary>
        private List<RackDataBase> GetAllRacksSorted()
        {
            List<RackDataBase> result = new List<RackDataBase>(GetAllRacks());
            result.Sort((a, b) => a.Number.CompareTo(b.Number));
            return result;
        }

        /// <summary>
        /// Collects racks that have both a source and a destination bus expansion, up to a limit
        /// read from the CPU connectors. The limit is the last parameter value found, or 30 if it
        /// does not parse. It stays 0 if no connector has the parameter, so every rack is then over
        /// the limit. Racks are counted in configuration order, so which racks are dropped does not
        /// follow Number.
        /// </summary>
        private List<RackDataBase> GetAllRacks()
        {
            List<RackDataBase> racks = new List<RackDataBase>();
            bool extExists = false;
            int rackNum = 0;
            int rackCount = 0;
            IDeviceObject cpuDevice = CoDeSysDeviceHelper.GetCpuDevice(SystemInstances.Engine.Projects.PrimaryProject.Handle);
            foreach (IConnector connector in cpuDevice.Connectors)
            {
                IDataElement param = ParameterHelper.GetConnectorParameter(2147483762L, connector);
                if (param != null)
                {
                    if (!int.TryParse(param.Value, global::System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out rackNum))
                    {
                        rackNum = 30; //default of 30 Racks
                    }
                }
            }
            foreach (var deviceDataBase in _configuration.GetDevicesByType(typeof(RackDataBase)))
            {
                RackDataBase rackData = (RackDataBase)deviceDataBase;
                IBusExpansion source = GetBusExpansionSource(rackData);
                IBusExpansion destiny = GetBusExpansionDestiny(rackData);
                bool hasCPU = false;

                if (source != null && destiny != null)
                {
                    rackCount++;
                    // Example: with a limit of 2, the third qualifying rack reaches rackCount 3
                    // and is left out, and the message shows if armed.
                    if (rackCount > rackNum)
                    {
                        if (ShowLimitRackError)
                        {
                            VeltebexMessageBox.ShowError(Strings.MaxRacks_Reached);
                            ShowLimitRackError = false;
                        }
                    }
                    else
                    {
                        racks.Add(rackData);
                    }
                    // Over-limit racks still count toward this CPU check.
                    hasCPU = (rackData.GetModuleCount(typeof(CpuDataBase)) > 0);
                    extExists |= hasCPU;
                }
            }

            // If no counted rack holds a CPU module, nothing is connected.
            if (!extExists)
            {
                return new List<RackDataBase>();
            }

            return racks;
        }

        /// <summary>
        /// Saves the current selection into _nodes before clearing it; RestoreSelection must follow
        /// in the same pass.
        /// </summary>
        private void DeselectAllObjects()
        {
            _nodes.AddRange(_editor.View.Selection.Nodes);
            _editor.View.Selection.DeselectAll();
        }

        /// <summary>
        /// Reselects the saved shapes that are still on the active layer, so deleted cables drop
        /// out, then empties _nodes.
        /// </summary>
        private void RestoreSelection()
        {
            if (_nodes.Count > 0)
            {
                NNodeList list = new NNodeList();

                for (int i = 0; i < _nodes.Count; i++)
                {
                    NShape shape = _nodes[i] as NShape;

                    if (_document.ActiveLayer.GetChildFromUniqueId(shape.UniqueId) != null)
                    {
                        list.Add(_nodes[i]);
                    }
                }

                _editor.View.Selection.MultiSelect(list);
                _nodes.Clear();
            }
        }

        /// <summary>
        /// Writes each bus expansion module's connection state from the cables now on its ports.
        /// </summary>
        private void UpdatedParameterTypeConnection()
        {
            foreach (var item in _configuration.GetDevicesByType(typeof(IBusExpansion)))
            {
                ModuleDataBase module = (ModuleDataBase) item;
                SetTypeConnection(module);
            }
        }

        /// <summary>
        /// Input and output cables give ALL_connected, input only gives IN_connected, output only
        /// gives OUT_connected, and no cable gives ALL_desconected. Nothing is written if the
        /// module does not resolve to an IBusExpansion.
        /// </summary>
        private void SetTypeConnection(ModuleDataBase module)
        {
            Guid extGuid = module.UniqueId;
            CableBase inputCable = GetCable(true, extGuid);
            CableBase outputCable = GetCable(false, extGuid);
            IBusExpansion extension = Configuration.FindDevice(module.MetaObject) as IBusExpansion;

            if (extension != null)
            {
                if (inputCable != null)
                {
                    if (outputCable != null)
                    {
                        extension.SetConnectionType(module, ALL_connected);
                    }
                    else
                    {
                        extension.SetConnectionType(module, IN_connected);
                    }
                }
                else
                {
                    if (outputCable != null)
                    {
                        extension.SetConnectionType(module, OUT_connected);
                    }
                    else
                    {
                        extension.SetConnectionType(module, ALL_desconected);
                    }
                }
            }
        }
    }
}
