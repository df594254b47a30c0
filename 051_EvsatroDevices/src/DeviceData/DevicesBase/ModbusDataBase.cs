/*
 * Keeps the project-side record of a Modbus device (TCP server or client, RTU slave or master) in
 * step with its device object, its cyclic bus task and the IEC addresses it uses. Device
 * parameters are read and written by number: 0 holds the task name, 1 the task cycle, 2 the
 * diagnostic start address and 3 the disabling-mapping address. The nested ModbusTask creates,
 * finds, renames and removes a cyclic task named "ATModbus" plus the device object's name.
 * Object-manager hooks add, remove and rename records as objects change. Verification derives the
 * task cycle from the mappings' polling and timeouts, then reports mappings whose address ranges
 * overlap.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Xml.Serialization;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.TaskConfig;
using CodeBase;
using CodeBase.Extensions;
using CodeBase.Guids;
using CodeBase.Helper;
using CodeObject;
using Evsatro.DiagramEditor.Verifications;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.DeviceData.Modules.Modbus;
using Evsatro.Devices.Modbus;
using Evsatro.Devices.Verification;
using Evsatro.Resources;
using Strings = Evsatro.Resources.Strings;
using DeviceHelper = Evsatro.Devices.Configurations.Helpers.DeviceHelper;
using Evsatro.Utilities;
using Evsatro.Utilities.IecVar;

namespace Evsatro.Devices.DeviceData.DevicesBase
{
	/// <summary>
	/// Base for the four Modbus device records; the device id passed to a constructor picks the
	/// kind and drives every id check in this class.
	/// </summary>
	[Serializable]
	public abstract class ModbusDataBase : ModbusCommonData, IVerifiableOnCompilation, IIecVariableReferenceble
	{
		[XmlIgnore]
		protected abstract bool IsSerial { get; }

		/// <summary>
		/// Prefix of generated task names; Create and the rename handler both build "ATModbus" plus
		/// the device object's name.
		/// </summary>
		public const string ModbusTaskPrefix = "ATModbus";
		/// <summary>
		/// Device identification ids of the four Modbus devices, matched against
		/// DeviceIdentification.Id in From, IsModbusDeviceId and the id checks below.
		/// </summary>
		public const string ModbusTcpServerDeviceId = "1026 F001";
		public const string ModbusRtuSlaveDeviceId = "1026 F003";
		public const string ModbusRtuMasterDeviceId = "1026 F004";
		public const string ModbusTcpClientDeviceId = "1026 F002";

		public const string ComTypeRS485 = "0";
		public const string ComTypeRS422 = "1";
		public const string ComTypeRS232 = "2";

		public const string ComHandshakeRts = "2";
		public const string ComHandshakeRtsOff = "3";
		public const string ComHandshakeRtsOn = "4";
		public const string ComHandshakeRtsCts = "5";
		public const string ComHandshakeManualRts = "6";

		public const string ComAllowDisable = "0";
		public const string ComAllowEnable = "1";

		/// <summary>
		/// Byte length of the diagnostic area; DiagInfoSize reports it and GetAllIecVariables
		/// reserves that many bytes from DiagnosticsStartAddress.
		/// </summary>
		public const int DiagnosticByteSize = 20;
		/// <summary>
		/// Bit length reserved for each disabling-mapping range in GetAllIecVariables.
		/// </summary>
		public const int DisablingMapBitSize = 32;

		/// <summary>
		/// Lookup table for IsModbusDeviceId; only read, with Array.IndexOf.
		/// </summary>
		[SuppressMessage("Microsoft.Security", "CA2105:ArrayFieldsShouldNotBeReadOnly", Justification = "Defined this way for easier access and is guaranteed to stay unmodified")]
		private static readonly string[] AllModbusDevices = new[] { ModbusTcpServerDeviceId, ModbusTcpClientDeviceId, ModbusRtuMasterDeviceId, ModbusRtuSlaveDeviceId };

		/// <summary>
		/// Set once by each constructor and returned by DeviceId.
		/// </summary>
		private string _deviceId;

		#region ctor

		protected ModbusDataBase(string deviceId)
		{
			_deviceId = deviceId;
		}

		protected ModbusDataBase(Guid uniqueId, Configuration configuration, string deviceId)
			: base(uniqueId, configuration)
		{
			_deviceId = deviceId;
		}

		protected ModbusDataBase(IDeviceObject device, string deviceId)
			: base(device)
		{
			_deviceId = deviceId;
		}
		#endregion

		[XmlIgnore]
		public override string DeviceId => _deviceId;

		/// <summary>
		/// Smallest Poling value among GetMappings(false), or -1 when that list is empty;
		/// ValidateCycle relies on -1 meaning "no mappings".
		/// </summary>
		public int LowMappingPoling
		{
			get
			{
				var modbusMappings = GetMappings(false);

				if (modbusMappings.Count != 0)
				{
					// Starting value acts as a cap: polls of 500 and 200 give 200, but if every
					// poll exceeds 3600000 the result is 3600000.
					var lowestModbusPoling = 3600000;
					foreach (var mapping in modbusMappings)
					{
						if (mapping.Poling < lowestModbusPoling)
						{
							lowestModbusPoling = mapping.Poling;
						}
					}

					return lowestModbusPoling;
				}

				return -1;
			}
		}

		/// <summary>
		/// Smallest TimeOut among GetMappings(true, true), or -1 when empty; ValidateTimeOut uses
		/// it.
		/// </summary>
		public int LowMappingTimeOut
		{
			get
			{
				var modbusMappings = GetMappings(true, true);

				if (modbusMappings.Count != 0)
				{
					// Starting value is also the cap, so timeouts above 65535 are reported as
					// 65535.
					var lowestModbusTimeOut = 65535;
					foreach (var mapping in modbusMappings)
					{
						if (mapping.TimeOut < lowestModbusTimeOut)
						{
							lowestModbusTimeOut = mapping.TimeOut;
						}
					}
					return lowestModbusTimeOut;
				}

				return -1;
			}
		}

		/// <summary>
		/// Task-cycle parameter (number 1) of the device object; its Value, Unit, MinValue and
		/// MaxValue feed ModbusTaskCycle and ApplyModbusParameters.
		/// </summary>
		[XmlIgnore]
		public IParameter6 TaskCycle
		{
			get
			{
				var device = DeviceObject;

				return ParameterHelper.GetParameter(1L, device, device.DeviceIdentification.Type);
			}
		}

		/// <summary>
		/// Task cycle as an integer; the getter yields 0 when the stored text is not an
		/// invariant-culture integer.
		/// </summary>
		[XmlIgnore]
		public int ModbusTaskCycle
		{
			get
			{
				int value;

				if (!int.TryParse(TaskCycle.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
				{
					return 0;
				}

				return value;
			}
			// Setter returns without writing when the device has no cycle parameter.
			set
			{
				var taskCycle = TaskCycle;

				if (taskCycle == null)
				{
					return;
				}

				var maxValue = Convert.ToInt32(taskCycle.MaxValue, CultureInfo.InvariantCulture);
				var minValue = Convert.ToInt32(taskCycle.MinValue, CultureInfo.InvariantCulture);

				var newValue = value;
				// Clamps into [MinValue, MaxValue]: with limits 1 and 1000, a value of 2000
				// becomes 1000 and 0 becomes 1.
				newValue = Math.Min(maxValue, value);
				newValue = Math.Max(minValue, newValue);

				// Writes only when the text differs, so repeated validation with the same result
				// leaves the object untouched.
				if (taskCycle.Value != newValue.ToString(CultureInfo.InvariantCulture))
				{
					// The change goes through a generic editor that reloads the device object and
					// sets parameter 1 on that copy, not on the cached DeviceObject.
					DeviceObject.ToStub().ToGenericEditor().TryModifyAndSaveObject(editor =>
					{
						var device = editor.GetObject<IDeviceObject>(true);
						ParameterHelper.GetParameter(1L, device, device.DeviceIdentification.Type).Value =
							newValue.ToString(CultureInfo.InvariantCulture);
					});
				}
			}
		}

		[XmlIgnore]
		public Guid BusCycleTaskGuid => (((IDeviceObject2)DeviceObject).DriverInfo as IDriverInfo5).BusCycleTaskGuid;

		/// <summary>
		/// Diagnostic range built from DiagnosticsStartAddress and DiagInfoSize; the setter keeps
		/// only the start address because the size is fixed at DiagnosticByteSize.
		/// </summary>
		[XmlIgnore]
		public override IecVariableRange DiagInfo
		{
			get { return DeviceHelper.MakeDiagAddress(DiagnosticsStartAddress, DiagInfoSize); }
			set
			{
				DiagnosticsStartAddress = value.Start.Address;
			}
		}

		[XmlIgnore]
		public override int DiagInfoSize { get { return DiagnosticByteSize; } }

		/// <summary>
		/// Diagnostic start address stored as text in parameter 2; an unparsable value reads as 0,
		/// and setting it does nothing when the parameter is missing.
		/// </summary>
		[XmlIgnore]
		public int DiagnosticsStartAddress
		{
			get
			{
				int value;
				if (!int.TryParse(ParameterHelper.GetParameter(2L, DeviceObject, DeviceObject.DeviceIdentification.Type).Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
				{
					return 0;
				}

				return value;
			}
			set
			{
				var parameter = ParameterHelper.GetParameter(2L, DeviceObject, DeviceObject.DeviceIdentification.Type);

				if (parameter != null)
				{
					parameter.Value = value.ToString(CultureInfo.InvariantCulture);
				}
			}
		}

		/// <summary>
		/// Turns the IEC address mapped on parameter 3 into a bit address of the form
		/// "%QX&lt;address&gt;.0", the first bit of the disabling range.
		/// </summary>
		[XmlIgnore]
		public string DisablingMappingsStartAddress
		{
			get
			{
				var parameter =
					ParameterHelper.GetParameter(3L, DeviceObject, DeviceObject.DeviceIdentification.Type);
				var addr = new IecVariable(parameter.IoMapping.IecAddress);
				return new IecVariable(string.Format(CultureInfo.InvariantCulture, "%QX{0}.0", addr.Address)).ToString();
			}
		}

		/// <summary>
		/// Each read of LazyTask builds a new Lazy, so every access to Task yields a new ModbusTask
		/// and its cached task object lasts only as long as the caller keeps that instance.
		/// </summary>
		[XmlIgnore]
		public IModbusTask Task { get { return LazyTask.Value; } }

		private Lazy<IModbusTask> LazyTask
		{
			get { return new Lazy<IModbusTask>(() => new ModbusTask(this)); }
		}

		/// <summary>
		/// Task wrapper bound to one Modbus record: it resolves the task by name inside the
		/// project's task configuration and keeps the found task in _task.
		/// </summary>
		private class ModbusTask : IModbusTask
		{
			private ITaskObject _task;
			private readonly ModbusDataBase _parent;

			public ModbusTask(ModbusDataBase parent)
			{
				_parent = parent;
			}

			public string Name
			{
				// Read through GetTaskName, which strips the quotes stored in parameter 0.
				get { return GetTaskName(_parent.DeviceObject); }
				// Stores the name wrapped in single quotes after removing any quotes given, so
				// "ATModbusX" and "'ATModbusX'" are both saved as "'ATModbusX'"; the write sits
				// between GetModifyableCopy and Save on the parent.
				set
				{
					_parent.GetModifyableCopy();
					ParameterHelper.GetParameter(0L, _parent.DeviceObject, _parent.DeviceObject.DeviceIdentification.Type)
						.Value = string.Format(CultureInfo.InvariantCulture, "'{0}'", value.Trim('\''));
					_parent.Save();
				}
			}

			/// <summary>
			/// Returns the cached task, re-resolving by name when the cache is empty or its
			/// MetaObject has gone; the recursive call runs once because _task is null by then, and
			/// the result is null when no task has the current name.
			/// </summary>
			public ITaskObject Object
			{
				get
				{
					if (_task == null)
					{
						_task = FindTask();
					}
					else if (_task.MetaObject == null)
					{
						_task = null;
						return Object;
					}

					return _task;
				}
			}
			/// <summary>
			/// Needs an existing task, since it reads Object.MetaObject directly.
			/// </summary>
			public Guid ObjectId { get { return Object.MetaObject.ObjectGuid; } }

			private IMetaObjectStub TaskContainer
			{
				get
				{
					// Looks up the project's task-configuration object for this configuration's
					// target; tasks are created in and found among its children.
					return CoDeSysDeviceHelper.FindObjectInProject(_parent.Configuration.ProjectHandle, _parent.Configuration.TargetId, typeof(ITaskConfigObject));
				}
			}

			/// <summary>
			/// Brings the task to the wanted settings: cyclic, the interval and unit of the cycle
			/// parameter, the configured Modbus priority and a disabled 1000 ms watchdog.
			/// </summary>
			public void ApplyModbusParameters()
			{
				var taskCycle = _parent.TaskCycle;
				var cycleTimeValue = taskCycle.Value;
				// An empty unit on the cycle parameter falls back to milliseconds.
				var cycleTimeUnit = string.IsNullOrEmpty(taskCycle.Unit) ? "ms" : taskCycle.Unit;
				var taskPriority = ConfigurationOptions.ModbusTaskPriority.Value.ToString(CultureInfo.InvariantCulture);
				var taskWatchdog = "1000";
				var taskWatchdogTimeUnit = "ms";

				// The task is edited and stored only if at least one setting differs, which avoids
				// a needless object change.
				if (Object.KindOf != KindOfTask.cyclic
					|| Object.Interval != cycleTimeValue
					|| Object.IntervalUnit != cycleTimeUnit
					|| Object.Priority != taskPriority
					|| Object.Watchdog.Enabled != false
					|| Object.Watchdog.Time != taskWatchdog
					|| Object.Watchdog.TimeUnit != taskWatchdogTimeUnit)
				{
					// Edits a modifiable copy of the task found by Object, then SetObject stores
					// it back.
					var task = ObjectMgrHelper.GetObjectToModify(_task.MetaObject) as ITaskObject;
					task.KindOf = KindOfTask.cyclic;
					task.Interval = cycleTimeValue;
					task.IntervalUnit = cycleTimeUnit;
					task.Priority = taskPriority;
					task.Watchdog.Enabled = false;
					task.Watchdog.Time = taskWatchdog;
					task.Watchdog.TimeUnit = taskWatchdogTimeUnit;
					AP.Deps.ObjectMgr.SetObject(task.MetaObject, true, null);
				}
			}

			/// <summary>
			/// Creates the bus task for this device, deleting any task that already has the target
			/// name first so that a new one is always built.
			/// </summary>
			[SuppressMessage("Microsoft.Performance", "CA1825:AvoidZeroLengthArrayAllocations", Justification = "Existent code will not be changed, only avoid this implementation in future code.")]
			public void Create()
			{
				// Default name, e.g. a device object named Dev1 gives "ATModbusDev1".
				var taskName = $"{ModbusTaskPrefix}{_parent.DeviceObject.MetaObject.Name}";
				var taskContainer = TaskContainer;

				// Keeps the name already stored in parameter 0 when it carries the prefix but no
				// task exists for it yet.
				if (Name.StartsWith(ModbusTaskPrefix, StringComparison.Ordinal) && FindTask() == null)
				{
					taskName = Name;
				}

				// Removes every task in the container whose name matches exactly (ordinal
				// comparison).
				foreach (var taskGuid in taskContainer.SubObjectGuids)
				{
					var task = AP.Deps.ObjectMgr.GetMetaObjectStub(taskContainer.ProjectHandle, taskGuid);
					if (task.Name.Equals(taskName, StringComparison.Ordinal))
					{
						AP.Deps.ObjectMgr.RemoveObject(task.ProjectHandle, task.ObjectGuid);
					}
				}

				// Only creates when no task with that name remains in the project.
				if (ObjectMgrHelper.FindObject<ITaskObject>(taskContainer.ProjectHandle, task => task.MetaObject.Name == taskName) == null)
				{
					_task = CoDeSysDeviceHelper.CreateAndAddObjectToProject(ObjectGuids.TaskObjectFactoryGuid,
						new string[0], taskContainer.ProjectHandle, taskContainer.ObjectGuid, taskName) as ITaskObject;
					if (_task != null)
					{
						Name = taskName;
						// Adds one POU call named after the device object with "_Instance.Task"
						// appended, e.g. "Dev1_Instance.Task".
						string pouName = $"{_parent.DeviceObject.MetaObject.Name}{"_Instance.Task"}";
						_task.POUs.Add(_task.CreatePOU(pouName));
					}
				}
			}

			public void Remove()
			{
				Remove(null);
			}

			/// <summary>
			/// Finds the task by the name derived from the given device, or by the current Name
			/// when device is null, and deletes it if it still exists; the cache is cleared either
			/// way.
			/// </summary>
			public void Remove(IDeviceObject device)
			{
				var task = FindTask(device);
				if (task != null && AP.Deps.ObjectMgr.ExistsObject(task.MetaObject.ProjectHandle, task.MetaObject.ObjectGuid))
				{
					AP.Deps.ObjectMgr.RemoveObject(task.MetaObject.ProjectHandle, task.MetaObject.ObjectGuid);
				}

				_task = null;
			}

			/// <summary>
			/// Reads the task name from parameter 0 without quotes, or an empty string when the
			/// parameter is missing.
			/// </summary>
			private static string GetTaskName(IDeviceObject device)
			{
				var p = ParameterHelper.GetParameter(0L, device, device.DeviceIdentification.Type);
				string param = p != null ? p.Value.Trim('\'') : string.Empty;
				var defaultName = ModbusTaskPrefix + device.MetaObject.Name;

				// A name that is not the default gets the device description name, with spaces
				// turned into underscores, replaced by the object name: with description "A B" and
				// object "Dev1", "ATModbusA_B" becomes "ATModbusDev1".
				if (param != defaultName)
				{
					param = param.Replace(device.DeviceInfo.Name.Replace(@" ", @"_"), device.MetaObject.Name);
				}

				return param;
			}

			/// <summary>
			/// Searches the task container for a task with the resolved name and returns null when
			/// none matches.
			/// </summary>
			private ITaskObject FindTask(IDeviceObject device = null)
			{
				var name = device != null ? GetTaskName(device) : Name;
				return Finder.GetTaskFrom(TaskContainer, name).To<ITaskObject>(false);
			}
		}

		/// <summary>
		/// Subscribes the remove and rename handlers to the object manager; each call adds another
		/// subscription.
		/// </summary>
		public static void InitModbusHooks()
		{
			AP.Deps.ObjectMgr.ObjectRemoved += ObjectMgr_ObjectRemoved;
			AP.Deps.ObjectMgr.ObjectRenamed += ObjectMgr_OnObjectRenamed;
		}

		/// <summary>
		/// True only for the four Modbus device ids held in AllModbusDevices.
		/// </summary>
		public static bool IsModbusDeviceId(string deviceId)
		{
			return Array.IndexOf(AllModbusDevices, deviceId) != -1;
		}

		/// <summary>
		/// Handles a newly added object: for a Modbus device it restores or creates the matching
		/// record in its configuration, then, on paste (not cut) or redo of a mapping, gives the
		/// mapping a fresh initial IEC address.
		/// </summary>
		public static void OnObjectAdded(object sender, ObjectEventArgs e)
		{
			var metaObject = AP.Deps.ObjectMgr.GetObjectToRead(e.ProjectHandle, e.ObjectGuid);
			var dev = metaObject.Object as IDeviceObject;

			if (dev != null && IsModbusDeviceId(dev.DeviceIdentification.Id))
			{
				// The configuration is looked up by the added object's own guid; a null result
				// skips the record handling.
				var config = DeviceDataBase.GetConfiguration(metaObject.ProjectHandle, metaObject.ObjectGuid);
				if (config != null)
				{
					bool restored = false;

					// RestoreDevice returns false when there is no stored record to bring back; a
					// new record is then built and added.
					restored = config.RestoreDevice(config.GetDevice(metaObject.ObjectGuid, false));
					
					// A new record takes the object's parent guid as ParentUniqueId and is added
					// and saved before OnAdded runs.
					if (!restored)
					{
						var modbus = From(dev, config);

						modbus.ParentUniqueId = metaObject.ParentObjectGuid;

						if (!restored)
						{
							config.AddDevice(modbus);
							config.SaveToStream(null);
						}

						modbus.OnAdded();
					}
					else
					{
						// A restored record is read back from the configuration so that OnAdded
						// runs on the stored instance.
						ModbusCommonData modbus = (ModbusCommonData)config.GetDevice(metaObject.ObjectGuid, true);
						modbus.OnAdded();
					}
				}

				// Applies only to devices whose description name is listed in
				// ModbusHelper.ModbusMappings and only when a configuration was found.
				if (ModbusHelper.ModbusMappings.Contains(dev.DeviceInfo.Name) && config != null)
				{
					// Pasting a copy or redoing places an existing mapping again, so it receives a
					// new initial IEC address; a cut-and-paste keeps the old one.
					if ((CoDeSysDeviceHelper.IsPasting && !CoDeSysDeviceHelper.IsCutting) || CoDeSysDeviceHelper.IsRedo)
					{
						var mapping = config.GetDevice(dev.MetaObject.ObjectGuid) as ModbusMappingData;
						mapping.GetModifyableCopy();
						mapping.SetInitialIecAddress();
						mapping.Save();
					}
				}
			}
		}

		#region ObjectMgr

		/// <summary>
		/// Drops the record of a removed Modbus device from the configuration found through the
		/// removed object's parent, then saves that configuration.
		/// </summary>
		private static void ObjectMgr_ObjectRemoved(object sender, ObjectRemovedEventArgs e)
		{
			var dev = e.MetaObject.Object as IDeviceObject;

			if (dev != null && IsModbusDeviceId(dev.DeviceIdentification.Id))
			{
				var config = DeviceDataBase.GetConfiguration(e.MetaObject.ProjectHandle, e.MetaObject.ParentObjectGuid);
				if (config != null)
				{
					ModbusCommonData modbus = config.GetDevice(e.MetaObject.ObjectGuid) as ModbusCommonData;
					config.RemoveDevice(modbus);
					config.SaveToStream(null);
				}
			}
		}

		/// <summary>
		/// On rename, every configuration holding the object updates it: server and slave records
		/// rename their mappings after the parent, and every Modbus record resets its task name to
		/// the prefix plus the new object name.
		/// </summary>
		private static void ObjectMgr_OnObjectRenamed(object sender, ObjectRenamedEventArgs e)
		{
			foreach (var config in Configuration.FindConfigurationsForDevice(e.ObjectGuid, e.ProjectHandle, null))
			{
				var mbData = config.GetDevice(e.ObjectGuid) as ModbusDataBase;

				if (mbData != null)
				{
					if (mbData.DeviceId == ModbusRtuSlaveDeviceId || mbData.DeviceId == ModbusTcpServerDeviceId)
					{
						foreach (var mapping in mbData.GetMappings(false))
						{
							mapping.AdjustNameAccordingToParent();
						}
					}

					// Assigning Task.Name writes parameter 0 through the ModbusTask setter, which
					// saves the record.
					mbData.Task.Name = $@"{ModbusTaskPrefix}{mbData.DeviceObject.MetaObject.Name}";
				}
			}
		}

		#endregion
		#region Verification

		/// <summary>
		/// Builds the record type for a device object: any module becomes a ModbusMappingData, the
		/// four device ids map to their record classes, and other ids give null.
		/// </summary>
		public static ModbusCommonData From(IDeviceObject device, Configuration config)
		{
			// With no configuration the record is built from the device object itself; otherwise
			// it is bound by object guid to that configuration.
			if (device.DeviceIdentification is IModuleIdentification)
			{
				if (config == null)
				{
					return new ModbusMappingData(device);
				}
				else
				{
					return new ModbusMappingData(device.MetaObject.ObjectGuid, config);
				}
			}
			else
			{
				switch (device.DeviceIdentification.Id)
				{
					case ModbusTcpServerDeviceId:
						{
							if (config == null)
							{
								return new ModbusTcpServerData(device);
							}
							else
							{
								return new ModbusTcpServerData(device.MetaObject.ObjectGuid, config);
							}
						}
					case ModbusTcpClientDeviceId:
						{
							if (config == null)
							{
								return new ModbusTcpClientData(device);
							}
							else
							{
								return new ModbusTcpClientData(device.MetaObject.ObjectGuid, config);
							}
						}
					case ModbusRtuSlaveDeviceId:
						{
							if (config == null)
							{
								return new ModbusRtuSlaveData(device);
							}
							else
							{
								return new ModbusRtuSlaveData(device.MetaObject.ObjectGuid, config);
							}
						}
					case ModbusRtuMasterDeviceId:
						{
							if (config == null)
							{
								return new ModbusRtuMasterData(device);
							}
							else
							{
								return new ModbusRtuMasterData(device.MetaObject.ObjectGuid, config);
							}
						}
					default:
						return null;
				}
			}
		}

		/// <summary>
		/// Lists the IEC ranges this device occupies: the diagnostic bytes, the disabling range or
		/// ranges, and for server and slave one data range per mapping. As an iterator it runs only
		/// when enumerated, and each mapping's parameters are parsed at that time.
		/// </summary>
		[SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", Justification = "TODO: Fix and remove this when possible.")]
		[SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", Justification = "TODO: Fix and remove this when possible.")]
		public override IEnumerable<IecVariableRef> GetAllIecVariables()
		{
			// Diagnostic area: DiagnosticByteSize bytes from DiagnosticsStartAddress, read access,
			// shared with everyone.
			yield return new IecVariableRef(new IecVariableRange(string.Format("%QB{0}", DiagnosticsStartAddress.ToString()), DiagnosticByteSize),
			Access.Read, ShareOption.Everyone, ShareOption.None, ChildConnector.GetDeviceObject().MetaObject.ObjectGuid,
			ChildConnector.GetDeviceObject().MetaObject.ObjectGuid, DeviceName, Strings.CpuDataBase_Diagnostics);

			// Server and slave have one disabling range at the device's own parameter 3; client
			// and master get one per entry of GetMappings(true, true), taken from each entry's
			// parameter 2.
			if (!DeviceId.Equals(ModbusTcpClientDeviceId) && !DeviceId.Equals(ModbusRtuMasterDeviceId))
			{
				yield return new IecVariableRef(new IecVariableRange(DisablingMappingsStartAddress, DisablingMapBitSize),
					Access.None, ShareOption.None, ShareOption.None, ChildConnector.GetDeviceObject().MetaObject.ObjectGuid,
					ChildConnector.GetDeviceObject().MetaObject.ObjectGuid, DeviceName, Strings.ModbusDataBase_DisablingMappings);
			}
			else
			{
				var mappingsDisabling = GetMappings(true, true);
				foreach (var mappingsDisabled in mappingsDisabling)
				{
					var addr = new IecVariable(mappingsDisabled.GetParameter(2L).IoMapping.IecAddress);
					var iecVariableRange = new IecVariableRange(string.Format("%QX{0}.0", addr.Address), DisablingMapBitSize);
					yield return new IecVariableRef(iecVariableRange,
						Access.None, ShareOption.None, ShareOption.None, ChildConnector.GetDeviceObject().MetaObject.ObjectGuid,
						mappingsDisabled.ChildConnector.GetDeviceObject().MetaObject.ObjectGuid, mappingsDisabled.MetaObject.Name, Strings.ModbusDataBase_DisablingMappings);
				}
			}

			// Data ranges are produced only for server and slave; client and master yield none
			// here.
			foreach (var mapping in GetMappings(false))
			{
				if (!DeviceId.Equals(ModbusTcpClientDeviceId) && !DeviceId.Equals(ModbusRtuMasterDeviceId))
				{
					var mappingDataType = mapping.DataType;
					if (mappingDataType.Equals(ModbusDataType.Coil) || mappingDataType.Equals(ModbusDataType.HoldingRegister))
					{
						// Start address comes from parameter 4 and length from parameter 3; coils
						// use a bit address ("%QX<n>.0"), holding registers a word address
						// ("%QW<n>").
						yield return new IecVariableRef(new IecVariableRange(mappingDataType.Equals(ModbusDataType.Coil) ? $"%QX{mapping.GetParameter(4L).Value}.0" : $"%QW{mapping.GetParameter(4L).Value}", int.Parse(mapping.GetParameter(3L).Value)),
						Access.None, ShareOption.None, ShareOption.Everyone, ChildConnector.GetDeviceObject().MetaObject.ObjectGuid,
						mapping.MetaObject.ObjectGuid, mapping.MetaObject.Name, Strings.ModbusDataBase_Data);
					}
					else
					{
						// Same layout for the other data types: input status as bits, everything
						// else as words.
						yield return new IecVariableRef(new IecVariableRange(mappingDataType.Equals(ModbusDataType.InputStatus) ? $"%QX{mapping.GetParameter(4L).Value}.0" : $"%QW{mapping.GetParameter(4L).Value}", int.Parse(mapping.GetParameter(3L).Value)),
						Access.None, ShareOption.None, ShareOption.Everyone, ChildConnector.GetDeviceObject().MetaObject.ObjectGuid,
						mapping.MetaObject.ObjectGuid, mapping.MetaObject.Name, Strings.ModbusDataBase_Data);
					}
				}
			}
		}

		/// <summary>
		/// Runs before compilation only; the after-compile pass returns at once.
		/// </summary>
		public virtual void Verify(IVerifier verifier, bool afterCompile)
		{
			if (afterCompile)
			{
				return;
			}

			// Checks every mapping of the device in one pass, without grouping by slave.
			VerifyMappingsRange(verifier, GetMappings(true));
		}

		/// <summary>
		/// Copies the bus task's guid and name into the driver info of every connector that has
		/// one, writing only fields that differ; the task must exist because ObjectId reads its
		/// MetaObject.
		/// </summary>
		public void UpdateBusCycleTaskInformation()
		{
			foreach (var conn in DeviceObject.Connectors)
			{
				var di = ((IConnector2)conn).DriverInfo as IDriverInfo5;
				if (di != null)
				{
					if (di.BusCycleTaskGuid != Task.ObjectId)
					{
						di.BusCycleTaskGuid = Task.ObjectId;
					}

					if (di.BusCycleTask != Task.Name)
					{
						di.BusCycleTask = Task.Name;
					}
				}
			}
		}

		/// <summary>
		/// Derives the task cycle for master and client from the lowest polling time; server and
		/// slave keep theirs.
		/// </summary>
		public void ValidateCycle()
		{
			if (DeviceId == ModbusRtuMasterDeviceId || DeviceId == ModbusTcpClientDeviceId)
			{
				if (LowMappingPoling != -1)
				{
					var lowestModbusPoling = LowMappingPoling;
					var modbusMappingCount = GetMappings(false).Count;

					if (DeviceId == ModbusRtuMasterDeviceId)
					{
						// Master: lowest poll / 5 / number of mappings, e.g. 1000 ms with 4
						// mappings gives 200 / 4 = 50. The count is non-zero because
						// LowMappingPoling is -1 for an empty list.
						ModbusTaskCycle = (lowestModbusPoling / 5) / modbusMappingCount;
					}
					else
					{
						// Client: a third of the lowest poll with integer division, e.g. 1000
						// gives 333; the setter then clamps it.
						ModbusTaskCycle = lowestModbusPoling / 3;
					}
				}
			}
		}

		/// <summary>
		/// Lowers the master or client cycle to the lowest mapping timeout when that is shorter,
		/// e.g. a cycle of 50 with a timeout of 30 becomes 30; with no polled mappings the timeout
		/// becomes the cycle.
		/// </summary>
		public void ValidateTimeOut()
		{
			if (DeviceId == ModbusRtuMasterDeviceId || DeviceId == ModbusTcpClientDeviceId)
			{
				if (LowMappingTimeOut != -1)
				{
					var lowestModbusTimeOut = LowMappingTimeOut;

					if (lowestModbusTimeOut < ModbusTaskCycle)
					{
						ModbusTaskCycle = lowestModbusTimeOut;
					}
					else
					{
						if (LowMappingPoling == -1)
						{
							ModbusTaskCycle = lowestModbusTimeOut;
						}
					}
				}
			}
		}

		/// <summary>
		/// Stores the record once right after it is added, using the usual GetModifyableCopy then
		/// Save pair.
		/// </summary>
		internal override void OnAdded()
		{
			GetModifyableCopy();
			Save();
		}

		/// <summary>
		/// Recomputes the cycle and timeout, groups the entries of GetMappings(true, true) that
		/// address the same slave, and checks the mapping ranges of each group together.
		/// ValidateCycle must run before ValidateTimeOut so the timeout can only shorten the
		/// polling-derived cycle.
		/// </summary>
		protected void VerifyModbusData(IVerifier verifier, ModbusDataBase modbus)
		{
			ValidateCycle();
			ValidateTimeOut();

			var isMaster = modbus is ModbusRtuMasterData;
			var verifyModbusMappingsMaster = new List<ModbusMappingData>();
			// Entries are removed from this list as they are grouped, so each entry ends up in
			// exactly one group.
			var modbusListClients = GetMappings(true, true);
			var clients0InOldDevice = new List<ModbusMappingData>();

			// Because the head is removed and i decremented at the end of each pass, i is always
			// 0: each pass takes the first remaining entry as a new group.
			for (var i = 0; i < modbusListClients.Count; i++)
			{
				clients0InOldDevice.Add(modbusListClients[i]);

				for (var c = 0; c < modbusListClients.Count; c++)
				{
					// Skips the entry compared with itself.
					if (modbusListClients[i] != modbusListClients[c])
					{
						// RTU master groups by slave address alone; the TCP case also needs the
						// same destination IP and port.
						if (isMaster)
						{
							if (modbusListClients[i].SlaveAddress == modbusListClients[c].SlaveAddress)
							{
								clients0InOldDevice.Add(modbusListClients[c]);
								modbusListClients.RemoveAt(c);
								c--;
							}
						}
						else
						{
							if (modbusListClients[i].SlaveAddress == modbusListClients[c].SlaveAddress &&
								modbusListClients[i].DestinationIp == modbusListClients[c].DestinationIp &&
								modbusListClients[i].TcpPort == modbusListClients[c].TcpPort)
							{
								clients0InOldDevice.Add(modbusListClients[c]);
								modbusListClients.RemoveAt(c);
								c--;
							}
						}
					}
				}

				// Removing the head and stepping back keeps i at 0 for the next pass.
				modbusListClients.RemoveAt(i);
				i--;

				foreach (var clientInOldDevice in clients0InOldDevice)
				{
					// Collects every mapping whose ParentUniqueId is one of the group's entries.
					foreach (var mapping in GetMappings(false))
					{
						if (clientInOldDevice.UniqueId == mapping.ParentUniqueId)
						{
							verifyModbusMappingsMaster.Add(mapping);
						}
					}
				}

				// The ranges of each group's mappings are checked together.
				VerifyMappingsRange(verifier, verifyModbusMappingsMaster);

				verifyModbusMappingsMaster.Clear();
				clients0InOldDevice.Clear();
			}
		}

		/// <summary>
		/// Sorts the mappings so equal data types are adjacent, then for each data type checks read
		/// mappings against each other and write mappings against each other. A ReadWrite mapping
		/// joins both lists, and unknown function types count as reads.
		/// </summary>
		private static void VerifyMappingsRange(IVerifier verifier, List<ModbusMappingData> mappingList)
		{
			// The comparer orders by data type name, which makes each type one contiguous run; the
			// flush below depends on that.
			mappingList.Sort(new MappingDataTypeComparer());

			var lastModbusType = ModbusDataType.None;
			var readingMappings = new List<ModbusMappingData>();
			var writingMappings = new List<ModbusMappingData>();

			foreach (var mapping in mappingList)
			{
				// A new data type closes the previous run; on the first mapping the lists are
				// empty, so this flush reports nothing.
				if (lastModbusType != mapping.DataType)
				{
					ValidateMappings(verifier, readingMappings, true);
					ValidateMappings(verifier, writingMappings, false);

					lastModbusType = mapping.DataType;
					readingMappings.Clear();
					writingMappings.Clear();
				}

				switch (mapping.FunctionType)
				{
					case ModbusFunctionType.Read:
						readingMappings.Add(mapping);
						break;
					case ModbusFunctionType.Write:
					case ModbusFunctionType.MaskWrite:
						writingMappings.Add(mapping);
						break;
					case ModbusFunctionType.ReadWrite:
						readingMappings.Add(mapping);
						writingMappings.Add(mapping);
						break;
					default:
						readingMappings.Add(mapping);
						break;
				}
			}

			ValidateMappings(verifier, readingMappings, true);
			ValidateMappings(verifier, writingMappings, false);
		}

		/// <summary>
		/// Reports each overlapping pair in the list once, attaching the error to the parent of the
		/// first mapping and the lower-indexed mapping to the message data. The list passed in ends
		/// up empty.
		/// </summary>
		[SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "NormalizeStringsToUppercase suggests invalid.")]
		private static void ValidateMappings(IVerifier verifier, List<ModbusMappingData> mappingList, bool isRead)
		{
			if (mappingList.Count > 0)
			{
				// Each outer pass compares mapping i with all remaining others and then removes
				// it, so a pair found at i is not compared again later.
				for (var i = mappingList.Count - 1; i >= 0; i--)
				{
					for (var j = mappingList.Count - 1; j >= 0; j--)
					{
						if (mappingList[i] != mappingList[j])
						{
							if (!MappingDataTypeComparer.IsValidRange(mappingList[i], mappingList[j], isRead))
							{
								var uid = new Guid();
								var message = string.Empty;
								// Lower and higher mapping indices, used to name the pair in order
								// in the message.
								var indexMinor = mappingList[i].MappingIndex < mappingList[j].MappingIndex ? mappingList[i].MappingIndex : mappingList[j].MappingIndex;
								var indexGreater = mappingList[i].MappingIndex > mappingList[j].MappingIndex ? mappingList[i].MappingIndex : mappingList[j].MappingIndex;
								var deviceName = mappingList[i].DeviceObject.DeviceInfo.Name.ToLowerInvariant();
								var parentMinorName = mappingList[i].ParentDevice.DeviceName;
								var parentGreaterName = mappingList[j].ParentDevice.DeviceName;

								// For a mapping nested under another mapping the error goes to
								// that parent's parent, and the message names both parents when
								// they differ; otherwise the error goes to the mapping's own
								// parent.
								if (mappingList[i].ParentDevice is ModbusMappingData)
								{
									uid = mappingList[i].ParentDevice.ParentUniqueId;
									var functionType = isRead ? ModbusFunctionType.Read.ToString().ToLowerInvariant() : ModbusFunctionType.Write.ToString().ToLowerInvariant();
									if (mappingList[i].ParentDevice.DeviceName != mappingList[j].ParentDevice.DeviceName)
									{
										message = string.Format(CultureInfo.InvariantCulture, Strings.ModbusDataBase_MappingDataRangeNotValidMCD, functionType, deviceName, mappingList[i].MappingIndex, mappingList[j].MappingIndex, parentMinorName, parentGreaterName);
									}
									else
									{
										message = string.Format(CultureInfo.InvariantCulture, Strings.ModbusDataBase_MappingDataRangeNotValidMC, functionType, deviceName, indexMinor, indexGreater, parentMinorName);
									}
								}
								else
								{
									uid = mappingList[i].ParentUniqueId;
									message = string.Format(CultureInfo.InvariantCulture, Strings.ModbusDataBase_MappingDataRangeNotValidSS, deviceName, indexMinor, indexGreater);
								}

								// The message data points at the mapping with the lower index and
								// tells whether the read or the write range clashed.
								var messageUid = mappingList[i].MappingIndex < mappingList[j].MappingIndex ? mappingList[i].UniqueId : mappingList[j].UniqueId;
								var msg = verifier.NotifyError(uid, message);
								verifier.SetMessageData(msg, new object[] { messageUid, isRead });
							}
						}
					}

					// Drops mapping i so later passes do not check it against the others again.
					mappingList.RemoveAt(i);
				}
			}
		}

		/// <summary>
		/// Orders mappings by data type name and decides whether two mappings' address ranges may
		/// coexist.
		/// </summary>
		private class MappingDataTypeComparer : IComparer<ModbusMappingData>
		{
			public static bool IsValidRange(ModbusMappingData modbus1, ModbusMappingData modbus2, bool isRead)
			{
				// Two mappings with different function types, neither of them ReadWrite, never
				// clash.
				if (modbus1.FunctionType != ModbusFunctionType.ReadWrite && modbus2.FunctionType != ModbusFunctionType.ReadWrite && modbus1.FunctionType != modbus2.FunctionType)
				{
					return true;
				}

				//get ParameterIds based on FunctionType
				long qtntParameterId;
				long startParamterId;
				// Parameter numbers come from the first mapping's function type; ReadWrite uses
				// its read or its write pair according to isRead.
				switch (modbus1.FunctionType)
				{
					case ModbusFunctionType.Write:
					case ModbusFunctionType.MaskWrite:
						// Quantity (Write | MaskWrite)
						qtntParameterId = 7L;
						// StartAddress (Write | MaskWrite)
						startParamterId = 6L;
						break;
					case ModbusFunctionType.Read:
						// Quantity (Read)
						qtntParameterId = 4L;
						// StartAddress (Read)
						startParamterId = 3L;
						break;
					case ModbusFunctionType.ReadWrite:
						// Quantity (Read | Write | MaskWrite)
						qtntParameterId = isRead ? 4L : 7L;
						// StartAddress (Read | Write | MaskWrite)
						startParamterId = isRead ? 3L : 6L;
						break;
					default:
						// Quantity - Discret (InputDiscretes | Coils)
						qtntParameterId = 3L;
						// StartAddress - Discret (InputDiscretes | Coils)
						startParamterId = 2L;
						break;
				}

				// Quantity (Read | Write | MaskWrite)
				var qtd1 = int.Parse(modbus1.GetParameter(qtntParameterId).Value, CultureInfo.InvariantCulture) - 1;
				// StartAddress (Read | Write | MaskWrite)
				var strt1 = int.Parse(modbus1.GetParameter(startParamterId).Value, CultureInfo.InvariantCulture);
				// Quantity (Read | Write | MaskWrite)
				var qtd2 = int.Parse(modbus2.GetParameter(qtntParameterId).Value, CultureInfo.InvariantCulture) - 1;
				// StartAddress (Read | Write | MaskWrite)
				var strt2 = int.Parse(modbus2.GetParameter(startParamterId).Value, CultureInfo.InvariantCulture);

				// Ranges are inclusive [start, start + quantity - 1]. Start 10 with quantity 5
				// (10..14) against start 14 with quantity 2 (14..15) fails because 14 lies in the
				// second range; start 15 with quantity 2 passes. This checks one range's ends
				// against the other, and the next line checks the reverse so that a range lying
				// wholly inside another also fails.
				var validateStartAddress = (strt1 < strt2 || strt1 > (strt2 + qtd2)) && ((strt1 + qtd1) < strt2 || (strt1 + qtd1) > (strt2 + qtd2));
				var validateStartAddress2 = (strt2 < strt1 || strt2 > (strt1 + qtd1)) && ((strt2 + qtd2) < strt1 || (strt2 + qtd2) > (strt1 + qtd1));

				return validateStartAddress && validateStartAddress2;
			}

			/// <summary>
			/// Culture-aware comparison of the data type names; only the grouping matters to
			/// VerifyMappingsRange.
			/// </summary>
			public int Compare(ModbusMappingData modbus1, ModbusMappingData modbus2)
			{
				return string.Compare(modbus1.DataType.ToString(), modbus2.DataType.ToString(), StringComparison.CurrentCulture);
			}
		}

		#endregion
	}
}
