/*
 * Keeps bus-expansion cables in the diagram in step with the rack configuration. Object-manager
 * and diagram-editor events only set a flag. On the next idle tick, ProcessAutoConnection makes
 * one pass over the primary project. The pass collects the qualifying racks sorted by number and
 * wires the last rack to the first, then each rack to the next. It then deletes cables on ports
 * the pass did not use, along with half-connected cables, and writes each bus expansion's
 * connection state. _configuration, _document and _usedBusExpansionPortsGuids are shared by the
 * helpers and are valid only during a pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using Nevron.Diagram;
using Nevron.Dom;
using Evsatro.DiagramEditor.Base;
using Evsatro.DiagramEditor.Base.Events;
using Evsatro.DiagramEditor.Commands;
using Evsatro.Devices;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.DeviceData;
using Evsatro.Devices.DeviceData.Cables;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.DeviceData.Modules;
using Evsatro.Devices.ShapeControllers.Cables;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Resources;
using Evsatro.Utilities;
using DeviceEventArgs = Evsatro.DiagramEditor.Base.DeviceEventArgs;

namespace Evsatro.DiagramEditor
{
	[TypeGuid("{ef612578-2277-4c3a-86c8-3b232686ac45}")]
	[SystemInterface("BusExpansionCablesAutoConnection")]
	public class BusExpansionCablesAutoConnection
	{
		/// <summary>
		/// The cable parameter's string value is compared with these ids in GetConfiguratedCable to
		/// pick the cable type.
		/// </summary>
		private const string NX9202ElemId = "1";
		private const string NX9205ElemId = "2";
		private const string NX9210ElemId = "3";
		private const string CustomCableElemId = "4";

		/// <summary>
		/// Bit flags passed to SetConnectionType: IN is bit 0, OUT is bit 1, and ALL_connected is
		/// IN | OUT = 3.
		/// </summary>
		private const int ALL_desconected = 0x0;
		private const int IN_connected = 0x1;
		private const int OUT_connected = 0x2;
		private const int ALL_connected = 0x3;
		/// <summary>
		/// Set by the event handlers and cleared only when ProcessAutoConnection returns. If the
		/// pass throws, the flag stays set and the pass is retried on the next idle tick.
		/// </summary>
		private bool _needProcessAutoConnection;
		private Evsatro.Devices.DeviceData.Configuration _configuration;
		private NDrawingDocument _document;
		/// <summary>
		/// Port GUIDs that Connect wires during the current pass. RemoveUnusedCables deletes cables
		/// on any bus-expansion port not listed here.
		/// </summary>
		private List<Guid> _usedBusExpansionPortsGuids;
		private DiagramEditorWrapper _editor;
		/// <summary>
		/// Turned on when a bus expansion is added and turned off once the rack-limit error is
		/// shown, so each addition reports the limit at most once.
		/// </summary>
		private bool _showError = false;

		private bool ShowLimitRackError
		{
			get { return _showError; }
			set { _showError = value; }
		}

		/// <summary>
		/// Holds the selection that DeselectAllObjects saves before a pass so that RestoreSelection
		/// can reselect it afterwards.
		/// </summary>
		private NNodeList _nodes = new NNodeList();

		/// <summary>
		/// Instance points to the most recently constructed object. Every constructed object stays
		/// subscribed to the static event sources.
		/// </summary>
		public BusExpansionCablesAutoConnection()
		{
			Instance = this;
			AP.Deps.ObjectMgr.ObjectAdded += OnObjectAdded;
			AP.Deps.ObjectMgr.ObjectModified += OnObjectModified;
			AP.Deps.ObjectMgr.ObjectRemoved += OnObjectRemoved;
			DiagramEditorEventsCenter.Instance.DeviceInserted += OnDeviceInserted;
			DiagramEditorEventsCenter.Instance.DeviceBoundsChanged += OnDeviceBoundsChanged;
			_usedBusExpansionPortsGuids = new List<Guid>();
			// Deferring the work to idle time merges a burst of add, modify or insert events into
			// a single pass.
			System.Windows.Forms.Application.Idle += OnApplicationIdle;
		}

		public static BusExpansionCablesAutoConnection Instance { get; private set; }

		public void RunAutoConnection()
		{
			if (_needProcessAutoConnection)
			{
				_needProcessAutoConnection = !ProcessAutoConnection();
			}
		}

		/// <summary>
		/// The first special-cable configuration that matches the module wins. Otherwise a bus
		/// expansion's parameter value "1" to "4" maps to a cable type. Any other value, or a
		/// missing parameter, returns null, and ConnectRacks then leaves that rack pair untouched.
		/// </summary>
		private static Type GetConfiguratedCable(ModuleDataBase module)
		{
			var getSpecialCableConfiguration = AP.Deps.GetSpecialCableConfigurationList.FirstOrDefault(s => s.Match(module.MetaObject));
			
			if (getSpecialCableConfiguration != null)
			{
				return getSpecialCableConfiguration.GetConfiguratedCable(module.DeviceObject);
			}
			
			if (Configuration.FindDevice(module.MetaObject) is IBusExpansion)
			{
				var automateDetectionElement = ParameterHelper.GetParameter(1627394049L, module.DeviceObject, 40065);
				var parElement = automateDetectionElement?.SubElements["Value"];
				if (parElement != null)
				{
					switch (parElement.Value)
					{
						case NX9202ElemId:
							return typeof(NX9202);
						case NX9205ElemId:
							return typeof(NX9205);
						case NX9210ElemId:
							return typeof(NX9210);
						case CustomCableElemId:
							return typeof(CustomCable);
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Picks the module whose OUT port starts the cable leaving this rack. With exactly one bus
		/// expansion it tries slot 0, then slot 1, then the NX4000Data at TotalSlots - 2 (slot 10
		/// of 12). With any other count it tries slot 0, then an NX4000Data at TotalSlots - 4 whose
		/// RackSlot equals that index. An NX4000Data found in slot 0 or 1 yields null.
		/// </summary>
		private static IBusExpansion GetBusExpansionSource(RackDataBase rackData)
		{
			IBusExpansion busExpansion = null;
			if (rackData != null && rackData.HasBusExpansionSupport)
			{
				var slotsGuids = rackData.GetDeviceList();
				var busExpansionCount = rackData.GetModuleCount(typeof(IBusExpansion));

				// The device list must hold at least two entries, because slots 0 and 1 are
				// indexed directly.
				busExpansion = Configuration.FindDevice(slotsGuids[0], AP.Deps.Engine.Projects.PrimaryProject.Handle) as IBusExpansion;

				if (busExpansionCount == 1)
				{
					if (busExpansion == null)
					{
						busExpansion = Configuration.FindDevice(slotsGuids[1], AP.Deps.Engine.Projects.PrimaryProject.Handle) as IBusExpansion;
						if (busExpansion == null)
						{
							int rightSlot = rackData.TotalSlots - 2;
							var guid = slotsGuids[rightSlot];
							busExpansion = rackData.Configuration.GetDevice(guid) as NX4000Data;
						}
						else if(busExpansion is NX4000Data)
							busExpansion = null;
					}
					else if (busExpansion is NX4000Data)
						busExpansion = null;
				}
				else
				{
					if (busExpansion == null)
					{
						int leftSlot = rackData.TotalSlots - 4;
						var guid = slotsGuids[leftSlot];
						var busExpansionLeft = rackData.Configuration.GetDevice(guid) as NX4000Data;
						if (busExpansionLeft != null && busExpansionLeft.RackSlot == leftSlot)
						{
							busExpansion = busExpansionLeft;
						}
					}
					else if (busExpansion is NX4000Data)
						busExpansion = null;
				}
			}
			return busExpansion;
		}

		/// <summary>
		/// Picks the module whose IN port receives the cable from the previous rack. It prefers
		/// slot 1 over slot 0. When the rack has no CPU or one CPU and exactly one bus expansion,
		/// only slot 0 counts. If nothing is found it falls back to the NX4000Data at TotalSlots -
		/// 2. An NX4000Data found in slot 0 or 1 yields null.
		/// </summary>
		private static IBusExpansion GetBusExpansionDestiny(RackDataBase rackData)
		{
			IBusExpansion busExpansion = null;
			if (rackData != null && rackData.HasBusExpansionSupport)
			{
				var cpusCount = rackData.GetModuleCount(typeof(ICpuDevice));
				var busExpansionCount = rackData.GetModuleCount(typeof(IBusExpansion));
				var slotsGuids = rackData.GetDeviceList();
				var engine = AP.Deps.Engine.Projects.PrimaryProject.Handle;

				IBusExpansion slot0 = Configuration.FindDevice(slotsGuids[0], engine) as IBusExpansion;
				IBusExpansion slot1 = Configuration.FindDevice(slotsGuids[1], engine) as IBusExpansion;
				busExpansion = slot1 ?? slot0;

				if (cpusCount == 0 || cpusCount == 1)
				{
					if (busExpansionCount == 1)
					{
						busExpansion = Configuration.FindDevice(slotsGuids[0], AP.Deps.Engine.Projects.PrimaryProject.Handle) as IBusExpansion;
					}
				}
				if (busExpansion == null)
				{
					int rightSlot = rackData.TotalSlots - 2;
					var guid = slotsGuids[rightSlot];
					busExpansion = rackData.Configuration.GetDevice(guid) as NX4000Data;
				}
				else if (busExpansion is NX4000Data)
					busExpansion = null;
			}
			return busExpansion;
		}

		private void OnApplicationIdle(object sender, EventArgs e)
		{
			RunAutoConnection();
		}

		private void OnDeviceBoundsChanged(object sender, DeviceEventArgs e)
		{
			CheckIfNeedProcessAutoConnection(e.Device);
		}

		private void OnDeviceInserted(object sender, DeviceEventArgs e)
		{
			CheckIfNeedProcessAutoConnection(e.Device);
		}

		private void OnObjectRemoved(object sender, ObjectRemovedEventArgs e)
		{
			CheckIfNeedProcessAutoConnection(e.MetaObject);
		}

		private void OnObjectModified(object sender, ObjectModifiedEventArgs e)
		{
			CheckIfNeedProcessAutoConnection(e.ProjectHandle, e.ObjectGuid);
		}

		/// <summary>
		/// Arms the one-time rack-limit message before the usual check, so the next pass may report
		/// the limit.
		/// </summary>
		private void OnObjectAdded(object sender, ObjectEventArgs e)
		{
			if(Configuration.FindDevice(e.ObjectGuid, e.ProjectHandle) is IBusExpansion)
			{
				ShowLimitRackError = true;
			}
			CheckIfNeedProcessAutoConnection(e.ProjectHandle, e.ObjectGuid);
		}

		/// <summary>
		/// Diagram-level events only flag cable shapes. Module changes arrive through the
		/// object-manager overloads.
		/// </summary>
		private void CheckIfNeedProcessAutoConnection(DeviceBase deviceBase)
		{
			if(deviceBase is BusExpansionCableBase)
			{
				_needProcessAutoConnection = true;
			}
		}

		/// <summary>
		/// Resolves the stub first so that non-device objects are ignored without loading them as
		/// devices.
		/// </summary>
		private void CheckIfNeedProcessAutoConnection(int projectHandle, Guid objectGuid)
		{
			var objectStub = AP.Deps.ObjectMgr.GetMetaObjectStub(projectHandle, objectGuid);
			if (typeof(IDeviceObject).IsAssignableFrom(objectStub.ObjectType))
			{
				CheckIfNeedProcessAutoConnection(ObjectMgrHelper.GetObject(objectStub) as IDeviceObject);
			}
		}

		private void CheckIfNeedProcessAutoConnection(IMetaObject meta)
		{
			if (meta.Object is IDeviceObject)
			{
				CheckIfNeedProcessAutoConnection(meta.Object as IDeviceObject);
			}
		}

		/// <summary>
		/// A pass is needed for bus-expansion modules and for devices carrying category 43000.
		/// </summary>
		private void CheckIfNeedProcessAutoConnection(IDeviceObject device)
		{
			if (Configuration.FindDevice(device.MetaObject) is IBusExpansion ||
				DeviceCategories.HasCategory(device.DeviceInfo.Categories, 43000))
			{
				_needProcessAutoConnection = true;
			}
		}

		/// <summary>
		/// Returns true even when there is no primary project or no CPU, which clears the flag
		/// until a later event sets it again. The user's selection is cleared before the edits and
		/// restored afterwards. Connection types are written after the history service resumes.
		/// </summary>
		private bool ProcessAutoConnection()
		{
			try
			{
				if (AP.Deps.Engine.Projects.PrimaryProject == null)
				{
					return true;
				}
				var projectHandle = AP.Deps.Engine.Projects.PrimaryProject.Handle;

				var cpuMetaObj = CoDeSysDeviceHelper.GetCpuDevice(projectHandle);
				if (cpuMetaObj == null)
				{
					return true;
				}

				_editor = AP.Deps.DiagramEditorService.OpenDiagramEditorIfNeeded(projectHandle) as DiagramEditorWrapper;
				_configuration = Configuration.FindDevice(cpuMetaObj.MetaObject).Configuration;
				_document = _editor.Document;

				DeselectAllObjects();
				// Connecting and removing cables happen while the document history service is
				// paused.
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
				_usedBusExpansionPortsGuids.Clear();
			}
		}

		/// <summary>
		/// The chain closes into a ring. For racks A, B, C (by number), previousRack starts as C,
		/// giving C→A, A→B, B→C. A single rack matches previousRack and gets no cable. Two racks
		/// give B→A and then A→B.
		/// </summary>
		private void ConnectAllRacks()
		{
			var racks = GetAllRacksSorted();
			if (racks.Count == 0)
				return;

			var previousRack = racks[racks.Count - 1];
			foreach (var rack in racks)
			{
				if (rack == previousRack) continue;
				ConnectRacks(previousRack, rack);
				previousRack = rack;
			}
		}

		/// <summary>
		/// The cable runs from the source's OUT port to the destination's IN port, and its type
		/// comes from the destination module. Cables of the wrong type are deleted. An empty OUT
		/// port reuses the cable already on the IN port, or a new one is created. A different cable
		/// left on the IN port is deleted, so only one cable joins the pair.
		/// </summary>
		private void ConnectRacks(RackDataBase rackSource, RackDataBase rackDestiny)
		{
			ModuleDataBase busExpansionSource = GetBusExpansionSource(rackSource) as ModuleDataBase;
			ModuleDataBase busExpansionDestiny = GetBusExpansionDestiny(rackDestiny) as ModuleDataBase;
			Guid sourceGuid = busExpansionSource.UniqueId;
			Guid destinyGuid = busExpansionDestiny.UniqueId;
			Type newCable = GetConfiguratedCable(busExpansionDestiny);

			if (newCable == null)
			{
				return;
			}

			CableBase cableOut = GetCable(false, sourceGuid);
			CableBase cableIn = GetCable(true, destinyGuid);

			if (cableOut != null && !newCable.IsInstanceOfType(cableOut))
			{
				RemoveCable(cableOut);
				cableOut = null;
			}

			if(cableIn != null && !newCable.IsInstanceOfType(cableIn))
			{
				RemoveCable(cableIn);
				cableIn = null;
			}

			if(cableOut == null)
			{
				if (cableIn != null)
				{
					cableOut = cableIn;
				}
				else
				{
					cableOut = CreateNewCable(newCable);
				}
			}

			if (cableIn != null && cableOut.Shape.UniqueId != cableIn.Shape.UniqueId)
			{
				RemoveCable(cableIn);
				cableIn = null;
			}

			DeviceBuilder.ProtectFromDelete(cableOut);
			// PreventDisconnection is cleared so the plugs can be moved, then set again once both
			// ends are attached.
			cableOut.Data.Attributes &= ~DeviceAttributes.PreventDisconnection;
			NShape cableOutShape = cableOut.GetShape();

			Connect(GetPort(false, sourceGuid), cableOutShape.StartPlug);
			Connect(GetPort(true, destinyGuid), cableOutShape.EndPlug);

			cableOut.Data.Attributes |= DeviceAttributes.PreventDisconnection;
		}

		private void Connect(NPort port, NPlug plug)
		{
			// Only the first connected point is inspected; it is taken to be the plug occupying
			// the port.
			var points = port.ConnectedPoints;
			if (points != null && points.Count > 0)
			{
				// Only reconnects when a different plug occupies the port; the port is recorded as
				// used either way.
				if (((NPlug)points[0]).UniqueId != plug.UniqueId)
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
		/// A null cable is ignored. The shape is removed only if it is in the active layer, but the
		/// device data is always removed from the configuration.
		/// </summary>
		private void RemoveCable(CableBase cableBase)
		{
			if (cableBase != null)
			{
				var shape = _document.ActiveLayer.GetChildFromUniqueId(cableBase.Shape.UniqueId) as NShape;
				if (shape != null)
				{
					_document.ActiveLayer.RemoveChild(shape);
				}
				_configuration.RemoveDevice(cableBase.Data);
			}
		}

		private void RemoveCable(Guid cableGuid)
		{
			var shape = _document.ActiveLayer.GetChildFromUniqueId(cableGuid) as NShape;
			if (shape != null)
			{
				_document.ActiveLayer.RemoveChild(shape);
			}
			DeviceDataBase device = _configuration.GetDevice(cableGuid);
			_configuration.RemoveDevice(device);
		}

		/// <summary>
		/// Runs after ConnectAllRacks and depends on _usedBusExpansionPortsGuids from that pass. If
		/// GetAllRacks returned no racks, no port is marked as used, so cables on every
		/// bus-expansion port are removed.
		/// </summary>
		private void RemoveUnusedCables()
		{
			var modules = _configuration.GetDevicesByType(typeof(ModuleDataBase));

			foreach (ModuleDataBase device in modules)
			{
				if (device is IBusExpansion)
				{
					var deviceGuid = device.UniqueId;
					var portIn = GetPort(true, deviceGuid).UniqueId;
					var portOut = GetPort(false, deviceGuid).UniqueId;

					if (!_usedBusExpansionPortsGuids.Contains(portIn))
					{
						var cableIn = GetCable(true, deviceGuid);
						RemoveCable(cableIn);
					}

					if (!_usedBusExpansionPortsGuids.Contains(portOut))
					{
						var cableOut = GetCable(false, deviceGuid);
						RemoveCable(cableOut);
					}
				}
			}

			// A second sweep deletes any bus-expansion cable that lacks either endpoint device
			// GUID.
			var cables = _configuration.GetDevicesByType(typeof(BusExpansionCableData));
			foreach (BusExpansionCableData cable in cables)
			{
				var hasFromDeviceId = !cable.FromDeviceGuid.Equals(Guid.Empty);
				var hasToDeviceId = !cable.ToDeviceGuid.Equals(Guid.Empty);
				if (!(hasFromDeviceId && hasToDeviceId))
					RemoveCable(cable.UniqueId);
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
		/// The cable type is instantiated by full name from its own assembly, so it needs a public
		/// parameterless constructor. CustomizedNewCommand.CreatingNew is forced to true while the
		/// shape is added, then restored to its prior value.
		/// </summary>
		private CableBase CreateNewCable(Type newCableType)
		{
			Guid guid = Guid.NewGuid();
			var newCable = DeviceBuilder.CreateDeviceFromDeviceBase(
			newCableType.Assembly.CreateInstance(newCableType.FullName) as CableBase,
			guid,
			_configuration
			) as CableBase;
			var creatingNew = CustomizedNewCommand.CreatingNew;
			CustomizedNewCommand.CreatingNew = true;
			_document.ActiveLayer.AddChild(newCable.GetShape());
			CustomizedNewCommand.CreatingNew = creatingNew;
			return newCable;
		}

		/// <summary>
		/// A cable is identified through the shape of the first plug connected to the port. A port
		/// with no plugs returns null.
		/// </summary>
		private CableBase GetCable(bool isPortIn, Guid busExpansionGuid)
		{
			var port = GetPort(isPortIn, busExpansionGuid);
			if (port.ConnectedPoints != null && port.ConnectedPoints.Count > 0)
			{
				return DeviceBuilder.GetDevice(((NPlug)port.ConnectedPoints[0]).Shape, _configuration) as CableBase;
			}
			return null;
		}

		/// <summary>
		/// If the module shape has a nested "Shapes"/"Connectors" child, its ports are used: index
		/// 1 is IN and index 0 is OUT. Otherwise the module's own ports are used: index 2 is IN and
		/// index 1 is OUT.
		/// </summary>
		private NPort GetPort(bool isPortIn, Guid busExpansionGuid)
		{
			var busExpansion = _document.GetElementFromUniqueId(busExpansionGuid) as NShape;

			var connectorPlugs = (NRectangleShape)((NShapeCollection)busExpansion.GetChildByName("Shapes")).GetChildByName("Connectors");
			if (connectorPlugs != null)
			{
				return connectorPlugs.Ports.GetChildAt(isPortIn ? 1 : 0) as NPort;
			}

			return busExpansion.Ports.GetChildAt(isPortIn ? 2 : 1) as NPort;
		}

		private List<RackDataBase> GetAllRacksSorted()
		{
			var racksSorted = new List<RackDataBase>(GetAllRacks());
			racksSorted.Sort((a, b) => a.Number.CompareTo(b.Number));
			return racksSorted;
		}

		/// <summary>
		/// The rack limit comes from the CPU connectors' parameter. The last connector that has it
		/// wins, and an unparsable value becomes 30. Only racks with both a source and a
		/// destination module count. Racks past the limit are dropped unless NotVerifyMaxRacks is
		/// set; with a limit of 2, the third counted rack is left out and the error is shown once.
		/// If no counted rack holds a CPU, the list is empty.
		/// </summary>
		private List<RackDataBase> GetAllRacks()
		{
			var rackList = new List<RackDataBase>();
			bool findCPU = false;
			var rackLimitStr = 0;
			var rackCount = 0;

			// Verificar limite de racks permitido
			foreach (IConnector connector in CoDeSysDeviceHelper.GetCpuDevice(AP.Deps.Engine.Projects.PrimaryProject.Handle).Connectors)
			{
				IDataElement element = ParameterHelper.GetConnectorParameter(0x80000072L, connector);

				if (element != null)
				{
					if (!int.TryParse(element.Value, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out rackLimitStr))
						rackLimitStr = 30;
				}
			}

			foreach (RackDataBase rack in _configuration.GetDevicesByType(typeof(RackDataBase)))
			{
				var busExpansionSource = GetBusExpansionSource(rack);
				var busExpansionDestiny = GetBusExpansionDestiny(rack);
				var findCpu = false;

				if (busExpansionSource != null && busExpansionDestiny != null)
				{
					rackCount++;

					if (rackCount > rackLimitStr && !ConfigurationOptions.NotVerifyMaxRacks.Value)
					{
						if (ShowLimitRackError)
						{
							AP.Deps.Engine.MessageService.Error(Strings.MaxRacks_Reached);
							ShowLimitRackError = false;
						}
					}
					else
					{
						rackList.Add(rack);
					}

					findCpu = rack.GetModuleCount(typeof(CpuDataBase)) > 0;
				}

				findCPU |= findCpu;
			}

			if (!findCPU)
			{
				return new List<RackDataBase>();
			}
			return rackList;
		}

		private void DeselectAllObjects()
		{
			_nodes.AddRange(_editor.View.Selection.Nodes);
			_editor.View.Selection.DeselectAll();
		}

		/// <summary>
		/// Only saved nodes still present in the active layer are reselected, which drops cables
		/// deleted during the pass. Every saved node is cast to NShape.
		/// </summary>
		private void RestoreSelection()
		{
			if (_nodes.Count > 0)
			{
				var restoredNodes = new NNodeList();
				for (int i = 0; i < _nodes.Count; i++)
				{
					var shape = _nodes[i] as NShape;
					if (_document.ActiveLayer.GetChildFromUniqueId(shape.UniqueId) != null)
					{
						restoredNodes.Add(_nodes[i]);
					}
				}
				_editor.View.Selection.MultiSelect(restoredNodes);
				_nodes.Clear();
			}
		}

		private void UpdatedParameterTypeConnection()
		{
			foreach (ModuleDataBase device in _configuration.GetDevicesByType(typeof(IBusExpansion)))
			{
				SetTypeConnection(device);
			}
		}

		/// <summary>
		/// Both cables give 3, IN only gives 1, OUT only gives 2 and none gives 0. A module that
		/// does not resolve to an IBusExpansion is left unchanged.
		/// </summary>
		private void SetTypeConnection(ModuleDataBase module)
		{
			Guid guid = module.UniqueId;
			CableBase portIn = GetCable(true, guid);
			CableBase portOut = GetCable(false, guid);
			IBusExpansion busExpansion = Configuration.FindDevice(module.MetaObject) as IBusExpansion;

			if (busExpansion != null)
			{
				if (portIn != null)
				{
					if (portOut != null)
					{
						busExpansion.SetConnectionType(module, ALL_connected);
					}
					else
					{
						busExpansion.SetConnectionType(module, IN_connected);
					}
				}
				else
				{
					if (portOut != null)
					{
						busExpansion.SetConnectionType(module, OUT_connected);
					}
					else
					{
						busExpansion.SetConnectionType(module, ALL_desconected);
					}
				}
			}
		}
	}
}
