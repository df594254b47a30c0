/*
 * Static helpers that answer questions about devices, tasks and projects in the CODESYS engine,
 * and that create devices, modules and objects and add them to a project. Most members reach the
 * engine through the AP.Deps services. They walk the object manager in the same way: list every
 * object guid of a project, read each meta stub, test its object type, then open the object for
 * reading. A lazily created device factory is shared by CreateModule and AddDeviceToProject, and
 * AddDeviceToProject notifies it after each add. The cut, paste, redo and invalid-project flags
 * are static state that other code sets and reads. The diagnostic helpers pull a type name out of
 * custom item data with one regex and map it to a byte size.
 */
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.NavigatorControl;
using _3S.ElreVia.TaskConfig;
using CdsObjectsHelper.Devices.Services;
using CodeBase;
using CodeBase.Extensions;
using CodeObject;
using DependencyInjection;
using NetExtensions;
using NextoSet;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.DeviceData;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Devices.ShapeControllers.Modules;
using Evsatro.DiagramEditor.NextoFeatures;
using Evsatro.Utilities;
using Evsatro.Utilities.IecVar;

namespace Evsatro.Devices
{
	/// <summary>
	/// Provides CODESYS specific helper functions to deal with devices.
	/// </summary>
	public static class CoDeSysDeviceHelper
	{
		/// <summary>
		/// Determines whether [is generate code].
		/// </summary>
		public static bool IsGenerateCode { get; set; } = false;

		public const int NumLimitOfModulesToCopy = 1;

		/// <summary>
		/// Name of the custom item whose data holds the diagnostic variable type between tags.
		/// GetVarTypeName(IConnector) finds it by ordinal comparison.
		/// </summary>
		private const string DiagnosticVarTypeName = "DiagnosticVarType";
		/// <summary>
		/// Name of the custom item on a device's first connector. GetInternalDiagnosticsSize parses
		/// the tagged data of this item as an integer.
		/// </summary>
		private const string DiagSizeAllocation = "DiagSizeAllocation";

		/// <summary>
		/// Fixed, read-only list of the identification ids of the NX3008, NX3020, NX3030, NX3035
		/// and NX3035R CPUs. Callers cannot add or remove entries.
		/// </summary>
		public static readonly ReadOnlyCollection<string> ListCPUAccept = new ReadOnlyCollection<string>(
			new string[]
			{
				NX3008.DeviceIdentificationId,
				NX3020.DeviceIdentificationId,
				NX3030.DeviceIdentificationId,
				NX3035.DeviceIdentificationId,
				NX3035R.DeviceIdentificationId,
			});

		/// <summary>
		/// Captures the text between the first '&gt;' and the last '&lt;' of the data. Singleline
		/// lets the match span line breaks, and the greedy .+ runs to the last '&lt;'. For
		/// "&lt;T&gt; WORD\n&lt;/T&gt;" the group is " WORD\n", which callers trim to "WORD".
		/// </summary>
		private static readonly Regex TypeNameRegex = new Regex(">(.+)<", RegexOptions.Compiled | RegexOptions.Singleline);

		/// <summary>
		/// Cache behind Factory. It stays null until a creation succeeds.
		/// </summary>
		private static _3S.ElreVia.Core.Objects.IObjectFactory _deviceFactory;
		/// <summary>
		/// Backing fields for IsCutting, IsPasting, IsRedo and IsInvalidProject. This class only
		/// stores these values and never acts on them itself.
		/// </summary>
		private static bool _isCutting = false;
		private static bool _isPasting = false;
		private static bool _isRedo = false;
		private static bool _isInvalidProject = false;
		/// <summary>
		/// Limit that GetLimitOfIOModules returns when no CPU connector carries the limit
		/// parameter, or when the parameter's value does not parse as an integer.
		/// </summary>
		private const int DefaultLimitOfIOModules = 128;

		/// <summary>
		/// Gets the guid of the first task in project. Returns System.Guid.Empty if there is no task in project
		/// </summary>
		[Obsolete("MULTI-TARGET.")]
		public static Guid GetFirstUserTaskInProject
		{
			// Scans every task configuration object of the primary project. It returns the first
			// child task that DocumentFilterCallBack would show, so Modbus, configuration or PID
			// tasks are skipped while their show options are off. The order comes from
			// GetAllObjects and then SubObjectGuids. The result is Guid.Empty when there is no
			// project or no visible task.
			get
			{
				var primaryProj = AP.Deps.Engine.Projects.PrimaryProject;
				if (primaryProj != null)
				{
					var projectHandle = primaryProj.Handle;
					var toal = AP.Deps.ObjectMgr.GetAllObjects(projectHandle);
					foreach (var item in toal)
					{
						var objectStub = AP.Deps.ObjectMgr.GetMetaObjectStub(projectHandle, item);

						if (typeof(ITaskConfigObject).IsAssignableFrom(objectStub.ObjectType))
						{
							foreach (var subObjectGuid in objectStub.SubObjectGuids)
							{
								var task = AP.Deps.ObjectMgr.GetMetaObjectStub(projectHandle, subObjectGuid);

								if (CoDeSysDeviceHelper.DocumentFilterCallBack(null, task, null))
								{
									return task.ObjectGuid;
								}
							}
						}
					}
				}

				return Guid.Empty;
			}
		}

		[SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", Justification = "TODO: Fix and remove this when possible.")]
		public static bool CanSaveProject
		{
			// Saving is refused while no primary project is open or while the OEM customization
			// reports a running command. Otherwise any one of these allows it: a CPU compatible
			// with the license, a library project (no active application), or a run without UI.
			get
			{
				var primaryProj = AP.Deps.Engine.Projects.PrimaryProject;
				var isCommandExecuting = Convert.ToBoolean(AP.Deps.Engine.OEMCustomization.GetValue("IsCommandExecuting", "IsLoginOriginalCommandExecuting"));
				if ((primaryProj is null) || isCommandExecuting)
				{
					return false;
				}

				var isLibrary = IsLibrary(primaryProj);

				return IsCpuCompatibleToLicense(primaryProj) || isLibrary || IsNoUI;
			}
		}

		/// <summary>The program runs without its user interface: the console start (--noUI), as the older copy of this helper says.</summary>
		public static bool IsNoUI => ProductCommandLine.ContainsSwitchNoUI;

		[Obsolete("MULTI-TARGET.")]
		public static bool IsLoggedIn
		{
			// The order of the checks matters. GetApplication is only called with a non-empty
			// active application guid, so a library or a missing project reports false.
			get
			{
				var primaryProj = AP.Deps.Engine.Projects.PrimaryProject;
				return primaryProj != null && primaryProj.ActiveApplication != Guid.Empty &&
					AP.Deps.OnlineMgr.GetApplication(primaryProj.ActiveApplication).IsLoggedIn;
			}
		}

		public static bool IsCutting
		{
			get => _isCutting;
			set => _isCutting = value;
		}

		public static bool IsPasting
		{
			get => _isPasting;
			set => _isPasting = value;
		}

		public static bool IsRedo
		{
			get => _isRedo;
			set => _isRedo = value;
		}

		public static bool IsUpdateDevice => AP.Deps.TargetUpdateInfo.IsExecuting;

		[Obsolete("MULTI-TARGET. Use IsSimulationModeFrom().")]
		public static bool IsSimulationMode
		{
			// Reads the simulation flag of the primary project's PLC device. Without a project or
			// a PLC device the result is false.
			get
			{
				var primaryProj = AP.Deps.Engine.Projects.PrimaryProject;
				if (primaryProj != null)
				{
					var deviceObject = CodeBase.DeviceHelper.GetPlcDevice(primaryProj.Handle, false);
					if (deviceObject != null)
					{
						return (deviceObject as IDeviceObject4).SimulationMode;
					}
				}

				return false;
			}
		}

		public static bool IsInvalidProject
		{
			get => _isInvalidProject;
			set => _isInvalidProject = value;
		}

		[Obsolete("MULTI-TARGET. Use CodeObject.Finder.GetActiveApplication()")]
		public static Guid ActiveAppObjectGuid
		{
			// Returns Guid.Empty both when there is no primary project and for a library, whose
			// active application is empty (see IsLibrary).
			get
			{
				var primaryProj = AP.Deps.Engine.Projects.PrimaryProject;
				return primaryProj is null
					? Guid.Empty
					: primaryProj.ActiveApplication;
			}
		}

		private static _3S.ElreVia.Core.Objects.IObjectFactory Factory
		{
			// Created on first use from the device object factory guid and then kept in the static
			// field. If TryCreateInstance yields null, the field stays null and the next access
			// tries again.
			get
			{
				if (_deviceFactory is null)
				{
					_deviceFactory =
						ComponentManager.Singleton.InstanceFactory
						.TryCreateInstance<_3S.ElreVia.Core.Objects.IObjectFactory>(
							CodeBase.Guids.ObjectGuids.DeviceObjectFactoryGuid, null);
				}

				return _deviceFactory;
			}
		}

		/// <summary>
		/// Resolves ISimulationMode in the scope that RunReferencedScope builds for the stub's
		/// object reference, and asks it whether simulation is on. The answer depends on the
		/// referenced object, not on the primary project.
		/// </summary>
		public static bool IsSimulationModeFrom(IMetaObjectStub referenceStub)
		{
			var objectRef = CodeObject.ObjectRef.ToObjectRef(referenceStub);
			return AP.Deps.RunReferencedScope.Execute(objectRef, (ISimulationMode simulationMode) =>
			{
				return simulationMode.IsActivated();
			});
		}

		/// <summary>
		/// Same scoped lookup as IsSimulationModeFrom. Here the INextoFeature service of that scope
		/// decides.
		/// </summary>
		public static bool IsHighPerformancePlc(IMetaObjectStub stub)
		{
			var objectRef = CodeObject.ObjectRef.ToObjectRef(stub);
			return AP.Deps.RunReferencedScope.Execute(objectRef,
				(IServiceRepository services) => services.GetService<INextoFeature>().IsHighPerformanceTarget());
		}

		public static bool IsLibrary(IProject project)
		{
			// A project counts as a library when its active application is empty. A null project
			// gives false.
			return project != null && project.ActiveApplication == Guid.Empty;
		}

		public static bool IsLibrary(int projectHandle)
		{
			return IsLibrary(AP.Deps.Engine.Projects.GetProjectByHandle(projectHandle));
		}

		/// <summary>
		/// Finds the Nexto CPU device related to the stub, opened read-only, and reads its limit.
		/// Without a CPU the connectors are null, so the result is 0, not the default of 128.
		/// </summary>
		public static int GetLimitOfIOModulesFrom(IMetaObjectStub referenceStub)
		{
			var cpuDevice = NextoDeviceHelper.GetNextoCpuDeviceFrom(referenceStub).To<IDeviceObject>(isToModify: false);
			return GetLimitOfIOModules(cpuDevice?.Connectors);
		}

		public static int GetLimitOfIOModules(IDeviceDescription cpuDevDesc)
		{
			// Same rule for a device description: a null description gives 0.
			return GetLimitOfIOModules(cpuDevDesc?.Connectors);
		}

		[Obsolete("MULTI-TARGET. Use GetLimitOfIOModulesFrom()")]
		public static int NumberLimitOfIOModules()
		{
			// Uses the primary project's active application as the reference stub.
			var activeApplication = CodeObject.Finder.GetActiveApplication(AP.PrimaryProject);
			return GetLimitOfIOModulesFrom(activeApplication);
		}

		[SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison",
			Justification = "TODO: Fix and remove this when possible.")]
		[Obsolete("MULTI-TARGET. Use Finder.GetTaskFrom().")]
		public static Guid GetTaskGuidByName(string taskName)
		{
			// Matches task names under every task configuration object of the primary project with
			// string.Equals, which is ordinal and case-sensitive. The first hit wins; the result
			// is Guid.Empty when nothing matches or there is no project.
			var primaryProj = AP.Deps.Engine.Projects.PrimaryProject;
			if (primaryProj != null)
			{
				var projectHandle = primaryProj.Handle;
				var toal = AP.Deps.ObjectMgr.GetAllObjects(projectHandle);
				foreach (var item in toal)
				{
					var objectStub = AP.Deps.ObjectMgr.GetMetaObjectStub(projectHandle, item);

					if (typeof(ITaskConfigObject).IsAssignableFrom(objectStub.ObjectType))
					{
						foreach (var subObjectGuid in objectStub.SubObjectGuids)
						{
							var task = AP.Deps.ObjectMgr.GetMetaObjectStub(projectHandle, subObjectGuid);

							if (task.Name.Equals(taskName))
							{
								return task.ObjectGuid;
							}
						}
					}
				}
			}

			return Guid.Empty;
		}

		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "The parameter is used by a interface.")]
		public static bool DocumentFilterCallBack(INavigatorControl control, IMetaObjectStub metaObject, object data)
		{
			// The checks run in this order, so a task that fits several rules gets the option of
			// the first one. Matching tasks follow their ConfigurationOptions flags and Nexto bus
			// devices are hidden. Everything else, including objects that are not tasks, is shown.
			// IsNextoBus opens each remaining object to read its categories.
			if (IsModbusTask(metaObject))
			{
				return ConfigurationOptions.ShowModbusTask.Value;
			}
			if (IsConfigurationTask(metaObject))
			{
				return ConfigurationOptions.ShowConfigurationTask.Value;
			}
			if (IsPidTask(metaObject))
			{
				return ConfigurationOptions.ShowPidTask.Value;
			}
			if (IsNextoBus(metaObject))
			{
				return false;
			}
			return true;
		}

		[Obsolete("MULTI-TARGET. Don't use. A new method will be needed. (NÃO SERÁ RESOLVIDO AGORA)")]
		public static bool IsCpuCompatibleToLicense()
		{
			return IsCpuCompatibleToLicense(AP.Deps.Engine.Projects.PrimaryProject);
		}

		[Obsolete("MULTI-TARGET. Don't use. A new method will be needed. (NÃO SERÁ RESOLVIDO AGORA)")]
		public static bool IsCpuCompatibleToLicense(IProject project)
		{
			// Null project gives false. A library (no active application) is accepted. A Nexto PLC
			// project needs its CPU to pass the license feature check. Any other PLC is accepted.
			// A project without a PLC device gives false.
			if (project is null)
			{
				return false;
			}

			if (project.ActiveApplication == Guid.Empty)
			{
				return true;
			}

			if (HasNextoPlcDevice(project.Handle))
			{
				var activeApplication = CodeObject.Finder.GetActiveApplication();
				var cpu = AP.NextoSystem.GetCpuDeviceFrom(activeApplication);

				return AP.Deps.LicenseFeatures.IsDeviceCompatibleToLicense(cpu);
			}
			else if (CodeBase.DeviceHelper.HasPlcDevice(project.Handle))
			{
				return true;
			}

			return false;
		}

		[Obsolete("Use `CdsObjectsHelper.Devices.Services.IAddNewModuleToProject\u200B`")]
		public static IDeviceObject CreateModule(string type, string id, string version, string moduleId)
		{
			// Passes type, id, version and module id to the factory as its string parameters, in
			// that order. The result is null when the created object is not an IDeviceObject.
			return Factory.Create(new string[] { type, id, version, moduleId }) as IDeviceObject;
		}

		[Obsolete("Use `CdsObjectsHelper.Devices.Services.IAddNewModuleToProject\u200B`")]
		public static IDeviceObject CreateAddModuleToProject(
			int projectHandle,
			Guid parentGuid,
			string deviceId,
			Guid moduleGuid,
			int moduleType,
			string moduleVersion,
			string moduleId,
			string moduleName,
			int index = -1)
		{
			// Builds the module through the DeviceHelper service and adds it under parentGuid with
			// the given guid and index. It then returns the object as the object manager gives it
			// for reading.
			var module = AP.Deps.DeviceHelper.CreateModule(moduleType, deviceId, moduleVersion, moduleId);
			AddDeviceToProject(projectHandle, parentGuid, moduleGuid, moduleName, module, index);

			return AP.Deps.ObjectMgr.GetObjectToRead(projectHandle, moduleGuid).Object as IDeviceObject;
		}

		[Obsolete("Use `CdsObjectsHelper.Devices.Services.IAddNewDeviceToProject\u200B`")]
		public static IDeviceObject CreateAndAddDeviceToProject(
			int projectHandle,
			Guid parentDeviceId,
			IDeviceIdentification deviceIdent,
			string deviceName = null,
			Guid deviceGuid = default,
			Action<IDeviceObject> updateDevice = null,
			int index = -1)
		{
			// An empty guid is replaced with a new one, so the default argument still yields a
			// fresh object id.
			deviceGuid = deviceGuid == Guid.Empty ? Guid.NewGuid() : deviceGuid;

			var device = AP.Deps.DeviceHelper.CreateDevice(deviceIdent);
			// The callback runs before AddDeviceToProject, so whatever it changes is part of the
			// object that gets added.
			updateDevice?.Invoke(device);

			AddDeviceToProject(projectHandle, parentDeviceId, deviceGuid, deviceName, device, index);

			return AP.Deps.ObjectMgr.GetObjectToRead(projectHandle, deviceGuid).Object as IDeviceObject;
		}

		[Obsolete("Use " +
			"'CdsObjectsHelper.Devices.Services.IAddNewDeviceToProject', " +
			"'CdsObjectsHelper.Devices.Services.IAddNewModuleToProject\u200B' or " +
			"'CdsObjectsHelper.Objects.Services.IAddObjectToProject\u200B'.")]
		public static string AddDeviceToProject(
			int projectHandle,
			Guid parentDeviceId,
			Guid deviceId,
			string baseName,
			IDeviceObject deviceObject,
			int index = -1)
		{
			// The base name is first resolved against the device info, then made unique among the
			// children of parentDeviceId. The returned name can therefore differ from baseName.
			var name = AP.Deps.ResolveDeviceBaseName.Execute(baseName, deviceObject.DeviceInfo);
			var finalName = AP.Deps.GetUniqueDeviceName.Execute((projectHandle, parentDeviceId), name);

			AP.Deps.ObjectMgr.AddObject(projectHandle, parentDeviceId, deviceId, deviceObject, finalName, index);

			// The device factory is notified after every add made here, whichever code built the
			// device.
			Factory.ObjectCreated(projectHandle, deviceId);

			return finalName;
		}

		[Obsolete("Use 'CdsObjectsHelper.Objects.Services.IAddNewObjectToProject\u200B'.")]
		public static _3S.ElreVia.Core.Objects.IObject CreateAndAddObjectToProject(
			Guid factoryId,
			string[] objectParams,
			int projectHandle,
			Guid parentId,
			string objName,
			Action<_3S.ElreVia.Core.Objects.IObject> afterCreatedCallback = null)
		{
			// Forwards with callObjectCreated set, so the factory is told about the new object.
			return CreateAndAddObjectToProject(
				factoryId,
				objectParams,
				projectHandle,
				parentId,
				objName,
				callObjectCreated: true,
				afterCreatedCallback);
		}

		[Obsolete("Use 'CdsObjectsHelper.Objects.Services.IAddNewObjectToProject\u200B'.")]
		public static _3S.ElreVia.Core.Objects.IObject CreateAndAddObjectToProject(
			Guid factoryId,
			string[] objectParams,
			int projectHandle,
			Guid parentId,
			string objName,
			bool callObjectCreated,
			Action<_3S.ElreVia.Core.Objects.IObject> afterCreatedCallback = null)
		{
			// Resolves the factory by guid on each call. Without a factory nothing is created and
			// null is returned.
			var factory =
				ComponentManager.Singleton.InstanceFactory
				.TryCreateInstance<_3S.ElreVia.Core.Objects.IObjectFactory>(
					factoryId, null);

			if (factory != null)
			{
				// A null parameter array selects the parameterless Create.
				var createdObject = objectParams is null
					? factory.Create()
					: factory.Create(objectParams);

				// The callback sees the object before it enters the project.
				afterCreatedCallback?.Invoke(createdObject);

				// Every call generates a new guid, and the guid that AddObject returns is the one
				// used afterwards.
				var guid = AP.Deps.ObjectMgr.AddObject(
					projectHandle,
					parentId,
					Guid.NewGuid(),
					createdObject,
					objName,
					-1);

				if (callObjectCreated)
				{
					factory.ObjectCreated(projectHandle, guid);
				}

				return AP.Deps.ObjectMgr.GetObjectToRead(projectHandle, guid).Object;
			}

			return null;
		}

		public static int GetInternalDiagnosticsSize(this IDeviceObject device)
		{
			device.RequireArgNotNull(nameof(device));

			// Only the first connector is searched, and the first custom item named
			// DiagSizeAllocation decides. Its tagged text is parsed with the invariant culture,
			// e.g. "<x>16</x>" gives 16. Text that is not an integer makes Convert.ToInt32 throw.
			// Without such an item the result is 0.
			foreach (ICustomItem item in device.Connectors[0].CustomItems)
			{
				if (item.Name == DiagSizeAllocation)
				{
					return Convert.ToInt32(GetVarTypeName(item), CultureInfo.InvariantCulture);
				}
			}

			return 0;
		}

		public static IEnumerable<IDeviceObject> GetConnectedSubModules(this IDeviceObject device)
		{
			// Lazy iterator: child objects are opened only as the sequence is enumerated, in
			// SubObjectGuids order. Only device children whose identification is a module
			// identification are yielded.
			foreach (var item in device.MetaObject.SubObjectGuids)
			{
				if (AP.Deps.ObjectMgr.GetObjectToRead(device.MetaObject.ProjectHandle, item).Object
					is IDeviceObject subModule && subModule.DeviceIdentification is IModuleIdentification)
				{
					yield return subModule;
				}
			}
		}

		[Obsolete("MULTI-TARGET. Use CodeObject.Finder.GetPlcDeviceFrom()")]
		public static IMetaObjectStub GetTargetDeviceForGivenObjectId(int projectHandle, Guid objectId)
		{
			// Climbs the parent chain by recursion up to a root object, which is returned only if
			// it is a device. An empty guid, or a guid the manager rejects with
			// InvalidObjectGuidException, gives null. The recursion depth equals the object's
			// nesting depth.
			if (objectId.Equals(Guid.Empty))
			{
				return null;
			}

			try
			{
				var objectStub = AP.Deps.ObjectMgr.GetMetaObjectStub(projectHandle, objectId);

				if (objectStub.ParentObjectGuid.Equals(Guid.Empty))
				{
					if (typeof(IDeviceObject).IsAssignableFrom(objectStub.ObjectType))
					{
						return objectStub;
					}
					else
					{
						return null;
					}
				}
				else
				{
					return GetTargetDeviceForGivenObjectId(projectHandle, objectStub.ParentObjectGuid);
				}
			}
			catch (InvalidObjectGuidException)
			{
				return null;
			}
		}

		[Obsolete("MULTI-TARGET. Don't use.")]
		public static IDeviceObject GetParentDevice(int parentCategory, int projectHandle, Guid objectId)
		{
			// Starts with objectId itself, so the object can be its own answer. It then climbs
			// parent guids until it finds a device that has parentCategory. It stops with null at
			// the root (empty parent) or at a guid the manager does not hold.
			while (objectId != Guid.Empty && AP.Deps.ObjectMgr.ExistsObject(projectHandle, objectId))
			{
				var metaObject = AP.Deps.ObjectMgr.GetObjectToRead(projectHandle, objectId);
				if (metaObject.Object is IDeviceObject device &&
					DeviceCategories.HasCategory(device.DeviceInfo.Categories, parentCategory))
				{
					return device;
				}

				objectId = metaObject.ParentObjectGuid;
			}

			return null;
		}

		[Obsolete("MULTI-TARGET. Use CodeObject.Finder.GetPlcObjectsFrom().GetOfType<>() or other.")]
		public static IMetaObjectStub FindObjectInProject(int projectHandle, Guid targetId, Type objectType)
		{
			// For each object of objectType, finds its root device through
			// GetTargetDeviceForGivenObjectId and returns the first object whose root device guid
			// equals targetId. The cost grows with the number of objects times their nesting
			// depth.
			var guids = AP.Deps.ObjectMgr.GetAllObjects(projectHandle);
			foreach (var guid in guids)
			{
				var stub = AP.Deps.ObjectMgr.GetMetaObjectStub(projectHandle, guid);
				if (objectType.IsAssignableFrom(stub.ObjectType))
				{
					var target = GetTargetDeviceForGivenObjectId(projectHandle, stub.ObjectGuid);
					if (target != null && targetId.Equals(target.ObjectGuid))
					{
						return stub;
					}
				}
			}

			return null;
		}

		[Obsolete("Use 'CdsObjectsHelper.Devices.Services.IGetUniqueDeviceName' or 'CdsObjectsHelper.Objects.Services.IGetUniqueObjectName\u200B'.")]
		public static bool CheckUniqueIdentifier(int projectHandle, string identifier)
		{
			// Passing Guid.Empty as the object's own guid means any device that already has the
			// identifier makes it non-unique.
			return CheckUniqueIdentifier(projectHandle, identifier, Guid.Empty);
		}

		#region Diagnostics
		public static string GetVarTypeName(this IConnector connector)
		{
			// Returns the type of the first item named DiagnosticVarTypeName whose data matches
			// the regex. An item with that name but no match is skipped and the scan continues.
			// Without a match the result is the empty string.
			foreach (ICustomItem item in connector.CustomItems)
			{
				if (item.Name.Equals(DiagnosticVarTypeName, StringComparison.Ordinal))
				{
					var match = TypeNameRegex.Match(item.Data);
					if (match.Success)
					{
						return match.Groups[1].Value.Trim(new[] { ' ', '\r', '\n' });
					}
				}
			}

			return string.Empty;
		}
		#endregion

		public static string GetVarTypeName(IDataElement dataElement, int index)
		{
			// Reads the custom item at index of the data element and extracts and trims its type
			// name like the other overloads.
			var match = TypeNameRegex.Match(dataElement.CustomItems[index].Data);
			if (match.Success)
			{
				return match.Groups[1].Value.Trim(new[] { ' ', '\r', '\n' });
			}

			return string.Empty;
		}

		/// <summary>
		/// Trimming removes only spaces, CR and LF, so tabs around the type name remain.
		/// </summary>
		public static string GetVarTypeName(this ICustomItem custom)
		{
			var match = TypeNameRegex.Match(custom.Data);
			if (match.Success)
			{
				return match.Groups[1].Value.Trim(new[] { ' ', '\r', '\n' });
			}

			return string.Empty;
		}

		public static int GetVarSize(this IConnector connector)
		{
			// Maps the connector's type name to a byte size, e.g. "DWORD" gives 4 and "LREAL"
			// gives 8. Any name not listed, such as "REAL", "BOOL" or an empty name, gives 0. The
			// matching is case-sensitive.
			return GetVarTypeName(connector) switch
			{
				"BYTE" or "SINT" or "USINT" => 1,
				"WORD" or "UINT" or "INT" => 2,
				"DINT" or "DWORD" or "UDINT" => 4,
				"LINT" or "LWORD" or "ULINT" or "LREAL" => 8,
				_ => 0,
			};
		}

		[Obsolete("MULTI-TARGET. Use Evsatro.Devices.NextoDeviceHelper.GetNextoCpuDeviceFrom().")]
		public static IDeviceObject GetCpuDevice(int projectHandle)
		{
			// When the active application has no CPU, falls back to the first device of category
			// 43000 in the project.
			var activeApplication = CodeObject.Finder.GetActiveApplication(projectHandle);
			var cpu = AP.NextoSystem.GetCpuDeviceFrom(activeApplication);

			return cpu is not null
				? AP.Deps.ObjectMgr.GetObjectToRead(cpu.ProjectHandle, cpu.ObjectGuid).Object as IDeviceObject
				: GetFirstDeviceByCategory(projectHandle, 43000);
		}

		public static int GetNextoCpuConnectorModuleType(IDeviceObject device)
		{
			// Devices that are not Nexto CPUs give -1. For a CPU, the configuration's CPU device
			// supplies the module type; when the configuration has none, the result is 63004.
			if (!AP.NextoSystem.Looks.Cpu.IsDevice(device.DeviceIdentification))
			{
				return -1;
			}
			else
			{
				var nextoDevice = (ICpuDevice)Configuration.FindDevice(device.MetaObject);
				return nextoDevice != null ? nextoDevice.CPUConnectorModuleType : 63004;
			}
		}

		[Obsolete("MULTI-TARGET. Use Evsatro.Devices.NextoDeviceHelper.HasNextoPlcDevice().")]
		public static bool HasNextoPlcDevice(IProject project)
		{
			return project != null && HasNextoPlcDevice(project.Handle);
		}

		[Obsolete("MULTI-TARGET. Use Evsatro.Devices.NextoDeviceHelper.HasNextoPlcDevice().")]
		public static bool HasNextoPlcDevice(int projectHandle)
		{
			// True when the project's PLC device stub is a Nexto target.
			var activeApplication = GetNextoPlcDeviceStub(projectHandle);
			return activeApplication != null;
		}

		[Obsolete("MULTI-TARGET. Use Evsatro.Devices.NonNextoDeviceHelper.HasNonNextoPlcDevice().")]
		public static bool HasNonNextoPlcDevice(int projectHandle)
		{
			// True only when a PLC device exists and it is not a Nexto target. A project without a
			// PLC gives false.
			var deviceStub = CodeBase.DeviceHelper.GetPlcDeviceStub(projectHandle);
			if (deviceStub != null && !IsNextoPlcDevice(deviceStub))
			{
				return true;
			}

			return false;
		}

		[Obsolete("MULTI-TARGET. Use Evsatro.Devices.NextoDeviceHelper.IsNextoPlcDevice().")]
		public static bool IsNextoPlcDevice(IMetaObjectStub deviceStub)
		{
			return IsNextoPlcDevice(CodeBase.DeviceHelper.GetDeviceIdentification(deviceStub));
		}

		[Obsolete("Use INextoSet.")]
		public static bool IsNextoPlcDevice(IDeviceIdentification deviceIdentification)
		{
			return AP.NextoSystem.Looks.Target.IsDevice(deviceIdentification);
		}

		[Obsolete("MULTI-TARGET. Use Evsatro.Devices.NextoDeviceHelper.GetNextoPlcDeviceFrom().")]
		public static IMetaObjectStub GetNextoPlcDeviceStub(int projectHandle)
		{
			// Returns the PLC stub only when it is a Nexto target, otherwise null.
			var deviceStub = CodeBase.DeviceHelper.GetPlcDeviceStub(projectHandle);
			if (!IsNextoPlcDevice(deviceStub))
			{
				return null;
			}

			return deviceStub;
		}

		[Obsolete("MULTI-TARGET. Use Evsatro.Devices.NextoDeviceHelper.GetNextoPlcDeviceFrom().")]
		public static IMetaObjectStub GetNextoPlcDeviceStub(IProject project)
		{
			return project is null
				? null
				: GetNextoPlcDeviceStub(project.Handle);
		}

		[Obsolete("MULTI-TARGET. Use Evsatro.Devices.NextoDeviceHelper.GetNextoPlcDeviceFrom().")]
		public static IDeviceObject GetNextoPlcDevice(int projectHandle, bool isToModify = false)
		{
			var nextoStub = GetNextoPlcDeviceStub(projectHandle);
			// Opens the stub for modification when isToModify is set, otherwise for reading.
			return nextoStub == null ? null : nextoStub.ToObject<IDeviceObject>(isToModify);
		}

		[Obsolete("MULTI-TARGET. Use Evsatro.Devices.NextoDeviceHelper.GetNextoPlcDeviceFrom().")]
		public static IDeviceObject GetNextoPlcDevice(IProject project, bool isToModify = false)
		{
			return project is null
				? null
				: GetNextoPlcDevice(project.Handle, isToModify);
		}

		public static IDeviceObject GetDevice(this int projectHandle, Guid deviceGuid)
		{
			// Existence is checked first, so a guid that is not in the project gives null without
			// calling GetObjectToRead. Objects that are not devices also give null.
			if (!AP.Deps.ObjectMgr.ExistsObject(projectHandle, deviceGuid))
			{
				return null;
			}

			var metaObjet = AP.Deps.ObjectMgr.GetObjectToRead(projectHandle, deviceGuid);
			return metaObjet == null ? null : metaObjet.Object as IDeviceObject;
		}

		[Obsolete("MULTI-TARGET. Don't use. Re-evaluate the code")]
		public static IDeviceObject GetFirstDeviceByCategory(int projectHandle, int category, bool isToModify = false)
		{
			// Takes the first device in GetDevicesByCategory order, which is opened for reading.
			// Only when isToModify is set is it reopened for modification through its meta object.
			var firstDevice = GetDevicesByCategory(projectHandle, category).FirstOrDefault();
			return firstDevice != null && isToModify
				? (IDeviceObject)AP.Deps.ObjectMgr.GetObjectToModify(firstDevice.MetaObject).Object
				: firstDevice;
		}

		[Obsolete("MULTI-TARGET. Don't use. Re-evaluate the code")]
		public static int CountDevices(int projectHandle, int category)
		{
			// Counts, through ObjectMgrHelper, every device whose category list passes
			// DeviceCategories.HasCategory for category.
			return ObjectMgrHelper.CountObjects<IDeviceObject>(projectHandle, (match) =>
			{
				return DeviceCategories.HasCategory(match.DeviceInfo.Categories, category);
			});
		}

		public static IEnumerable<T> GetDevices<T>(Configuration configuration = null) where T : class
		{
			IEnumerable<Configuration> availableCfgs;
			// Lazy: the primary project is read when enumeration starts. With a configuration
			// argument only that configuration is searched, otherwise every available
			// configuration of the primary project. Devices are filtered to type T in
			// configuration order. Without a primary project nothing is yielded, even when a
			// configuration was passed.
			var primaryProj = AP.Deps.Engine.Projects.PrimaryProject;
			if (primaryProj != null)
			{
				availableCfgs = configuration != null ? new[] { configuration } : Configuration.GetAvailableConfigurations(primaryProj.Handle);

				foreach (var availableCfg in availableCfgs)
				{
					foreach (var device in availableCfg)
					{
						if (device is T found)
						{
							yield return found;
						}
					}
				}
			}
		}

		[Obsolete("MULTI-TARGET. Use CoDeSysDeviceHelper.GetDevicesByCategoryFrom().")]
		public static IEnumerable<IDeviceObject> GetDevicesByCategory(int projectHandle, int category)
		{
			// A project handle that does not exist gives an empty sequence.
			if (!AP.Deps.ObjectMgr8.ExistsProject(projectHandle))
			{
				yield break;
			}

			var deviceType = typeof(IDeviceObject);

			// The category and all of its descendants form the accepted set. The list is sorted
			// because List.BinarySearch only finds entries reliably in sorted input.
			var descendents = new List<int>(DeviceCategories.GetCategoryDescendents(category));
			descendents.Add(category);
			descendents.Sort();

			foreach (var guid in AP.Deps.ObjectMgr.GetAllObjects(projectHandle))
			{
				var stub = AP.Deps.ObjectMgr.GetMetaObjectStub(projectHandle, guid);

				if (deviceType.IsAssignableFrom(stub.ObjectType))
				{
					var device = AP.Deps.ObjectMgr.GetObjectToRead(projectHandle, guid).Object as IDeviceObject;

					// Hidden objects are left out.
					if (device is not IHiddenObject)
					{
						foreach (var tmpCategory in device.DeviceInfo.Categories)
						{
							if (descendents.BinarySearch(tmpCategory) >= 0)
							{
								yield return device;
								// The loop breaks after the first accepted category, so a device
								// with several accepted categories is yielded once.
								break;
							}
						}
					}
				}
			}
		}

		public static IEnumerable<IDeviceObject> GetDevicesByCategoryFrom(
			IMetaObjectStub referenceStub,
			int category)
		{
			// Filters only the PLC devices that Finder returns for the reference stub, instead of
			// scanning a whole project.
			return GetDevicesByCategory(
				category,
				CodeObject.Finder.GetPlcDevicesFrom(referenceStub));
		}

		public static IEnumerable<IDeviceObject> GetDevicesByCategory(
			int category,
			IEnumerable<IMetaObjectStub> stubs)
		{
			return GetDevicesByCategory(category, stubs.ToObjects<IDeviceObject>());
		}

		public static IEnumerable<IDeviceObject> GetDevicesByCategory(
			int category,
			IEnumerable<IDeviceObject> devices)
		{
			// Null input yields nothing. The hash set below holds the category and its
			// descendants, giving the same test as the sorted list of the project overload without
			// sorting.
			if (devices is null)
			{
				yield break;
			}

			var catetories = new HashSet<int>(
				DeviceCategories.GetCategoryDescendents(category).Prepend(category));

			foreach (var device in devices)
			{
				if (device is not IHiddenObject
					&& device.DeviceInfo.Categories.Any(c => catetories.Contains(c)))
				{
					yield return device;
				}
			}
		}

		[Obsolete("MULTI-TARGET. Don't use. Re-evaluate the code.")]
		public static IEnumerable<IDeviceObject> GetDevicesById(int projectHandle, string deviceId)
		{
			var deviceType = typeof(IDeviceObject);

			foreach (var guid in AP.Deps.ObjectMgr.GetAllObjects(projectHandle))
			{
				var stub = AP.Deps.ObjectMgr.GetMetaObjectStub(projectHandle, guid);

				if (deviceType.IsAssignableFrom(stub.ObjectType))
				{
					var device = AP.Deps.ObjectMgr.GetObjectToRead(projectHandle, guid).Object as IDeviceObject;

					// The id comparison is ordinal and case-sensitive, and the version is not
					// looked at, so devices of every version with that id are returned.
					if (device.DeviceIdentification.Id == deviceId)
					{
						yield return device;
					}
				}
			}
		}

		[Obsolete("Use 'CdsObjectsHelper.Devices.Services.IGetNewestDeviceDescription\u200B'.")]
		public static IDeviceDescription GetNewestDeviceDescription(int type, string id)
		{
			// Matches descriptions of exactly this type and id through Devicer.IsDevice.
			// CodeBase.DeviceHelper picks the newest of them.
			return GetNewestDeviceDescription(
				identif => CodeObject.Devicer.IsDevice(identif, type, id));
		}

		[Obsolete("Use 'CdsObjectsHelper.Devices.Services.IGetNewestDeviceDescription\u200B'.")]
		/// <summary>The newest installed PLC (target) description of the id, in any version; the id is compared ignoring case.</summary>
		public static IDeviceDescription GetNewestTargetDescription(string id)
		{
			return GetNewestDeviceDescription((identif) => (CodeObject.Devicer.IsPlcDevice(identif) && identif.Id.Equals(id, StringComparison.OrdinalIgnoreCase)));
		}

		public static IDeviceIdentification GetNewestTargetIdentification(string deviceId)
		{
			// Null when no target description with that id is installed.
			return GetNewestTargetDescription(deviceId)?.DeviceIdentification;
		}

		public static IDeviceDescription GetNewestDeviceDescription(Func<IDeviceIdentification, bool> matchDevice)
		{
			return CodeBase.DeviceHelper.GetNewestDeviceDescription(matchDevice);
		}

		[Obsolete("Use 'CdsObjectsHelper.Devices.Services.IGetNewestDeviceDescription\u200B'.")]
		public static IDeviceIdentification GetNewestDeviceIdentification(
			int deviceType,
			string deviceId)
		{
			return GetNewestDeviceDescription(deviceType, deviceId)?.DeviceIdentification;
		}

		[Obsolete("Use 'CdsObjectsHelper.Devices.Services.IGetNewestDeviceDescription\u200B'.")]
		public static IDeviceIdentification GetNewestDeviceIdentification(
			Func<IDeviceIdentification, bool> matchDevice)
		{
			return GetNewestDeviceDescription(matchDevice)?.DeviceIdentification;
		}

		public static bool IsNX5000(this IDeviceObject device)
		{
			// A null device gives false. Otherwise the id must equal NX5000's id exactly.
			return device != null && device.DeviceIdentification.Id == NX5000.DeviceIdentificationId;
		}

		[Obsolete("MULTI-TARGET.")]
		public static void SetHotSwapSupport(int projectHandle)
		{
			// Visits the devices of category 41000 and keeps those that DeviceBuilder knows as a
			// module of the Jet family.
			var devicesInProject = GetDevicesByCategory(projectHandle, 41000);
			foreach (var deviceObject in devicesInProject)
			{
				if (DeviceBuilder.FindDeviceById(deviceObject.DeviceIdentification.Id) is ModuleBase
					module && module.Family.Equals(DeviceCategories.JetFamilyId))
				{
					// Only the connector named "Nexto.CYTATRO" is examined, and the device is
					// edited only when that connector's host parameter set holds parameter
					// 2147488000.
					var connetor = deviceObject.Connectors.GetConnector("Nexto.CYTATRO");
					if (connetor.HostParameterSet.Contains(2147488000L))
					{
						var deviceEditor = AP.Deps.DeviceEditorWrapperFactory.Create(
						projectHandle,
						deviceObject.MetaObject.ObjectGuid);

						try
						{
							// The reference uses the connector id of the editor's master tool
							// connector together with the same parameter id.
							var paramRef = new DeviceBinding.ParameterReference(
								deviceEditor.GetDeviceObject(false).GetMasterToolConnector().ConnectorId,
								2147488000L);

							var parameter = connetor.HostParameterSet.GetParameter(
								2147488000L);

							// Sets the parameter to TRUE when the project has an NX4000 device and
							// to FALSE otherwise. A value that is already right is not rewritten,
							// but the editor is saved in every case.
							if (HasNX4000(projectHandle))
							{
								if (parameter.Value == "FALSE")
								{
									deviceEditor.SetDataElementValue("TRUE", paramRef);
								}
							}
							else if (parameter.Value == "TRUE")
							{
								deviceEditor.SetDataElementValue("FALSE", paramRef);
							}
						}
						finally
						{
							// Save runs in finally, so the editor is saved even when setting the
							// value throws.
							deviceEditor.Save(true);
						}
					}
				}
			}
		}

		[Obsolete("MULTI-TARGET. Use NextoDeviceHelper.NX4000.HasDevice().")]
		public static bool HasNX4000(int projectHandle)
		{
			// Looks among the devices of category 44000 for the NX4000 id.
			var devicesInProject = GetDevicesByCategory(projectHandle, 44000);

			foreach (var deviceObject in devicesInProject)
			{
				if (deviceObject.DeviceIdentification.Id == NX4000.DeviceIdentificationId)
				{
					return true;
				}
			}

			return false;
		}

		[SuppressMessage(
			"Microsoft.Design",
			"CA1031:DoNotCatchGeneralExceptionTypes",
			Justification = "Return value parameter in exception case.")]
		[Obsolete("Use 'Evsatro.Utilities.IecVar.IecVariableHelper.GetCountRange()'")]
		public static int GetCountRange(IecVariable initialAddress, long sizeInBits)
		{
			// Turns a size in bits into a count of units of the start address's width by integer
			// division. For example, 64 bits from a word address give 4, and 20 bits from a byte
			// address give 2. A bit address, or any other kind of address, keeps the bit count.
			try
			{
				if (initialAddress.IsBit)
				{
					return Convert.ToInt32(sizeInBits);
				}
				else if (initialAddress.IsByte)
				{
					return Convert.ToInt32(sizeInBits / 8L);
				}
				else if (initialAddress.IsWord)
				{
					return Convert.ToInt32(sizeInBits / 16L);
				}
				else if (initialAddress.IsDWord)
				{
					return Convert.ToInt32(sizeInBits / 32L);
				}
				else if (initialAddress.IsLWord)
				{
					return Convert.ToInt32(sizeInBits / 64L);
				}
				else
				{
					return Convert.ToInt32(sizeInBits);
				}
			}
			catch
			{
				return Convert.ToInt32(sizeInBits);
			}
		}

		public static string GetCpuIdByTargetId(string plcDeviceId, bool isClusterRedundancyEnabled = false)
		{
			NetExtensions.Contracts.RequireArgNotNull(plcDeviceId, nameof(plcDeviceId));

			var deviceIdentification = AP.Deps.DeviceRepository.CreateDeviceIdentification(
				4096, plcDeviceId, "0.0.0.0");

			var cpuIdentification = GetCpuIdentificationByPlc(deviceIdentification, isClusterRedundancyEnabled);
			return cpuIdentification?.Id;
		}

		public static IDeviceIdentification GetCpuIdentificationByPlc(
			IDeviceIdentification plcIdentification,
			bool isClusterRedundancyEnabled = false)
		{
			NetExtensions.Contracts.RequireArgNotNull(plcIdentification, nameof(plcIdentification));

			// The redundancy flag chooses the CPU feature to match. The first CPU the Nexto
			// service finds for the PLC with that feature is returned.
			var tagetCpuFeature = isClusterRedundancyEnabled
				? TargetCpuFeatures.ClusterRedundancy
				: TargetCpuFeatures.Standalone;

			return AP.NextoSystem.Service.GetFirstCpu(plcIdentification, tagetCpuFeature);
		}

		public static bool IsIoModule(IDeviceObject deviceObject)
		{
			// True for devices whose categories DeviceCategories.IsDescendetCategory places under
			// 41000. A null device gives false.
			return deviceObject != null && DeviceCategories.IsDescendetCategory(deviceObject.DeviceInfo.Categories, 41000);
		}

		#region Private methods
		private static int GetLimitOfIOModules(IConnectorCollection connectors)
		{
			// Null connectors give 0. Otherwise the first connector that carries parameter
			// 2147675040 decides: its value parsed as an int (e.g. "64" gives 64), or 128 when the
			// text does not parse. When no connector has the parameter, the result is also 128.
			if (connectors != null)
			{
				foreach (var connector in connectors.Cast<IConnector>())
				{
					var connectorParameter = ParameterHelper.GetConnectorParameter(2147675040L, connector);
					if (connectorParameter != null) //Don't LINQ.
					{
						return int.TryParse(connectorParameter.Value, out var number)
							? number
							: DefaultLimitOfIOModules;
					}
				}

				return DefaultLimitOfIOModules;
			}

			return 0;
		}

		[Obsolete("Use 'CdsObjectsHelper.Devices.Services.IGetUniqueDeviceName' or 'CdsObjectsHelper.Objects.Services.IGetUniqueObjectName\u200B'.")]
		private static bool CheckUniqueIdentifier(int projectHandle, string identifier, Guid ownObjectGuid)
		{
			// A null or empty identifier is never accepted.
			if (string.IsNullOrEmpty(identifier))
			{
				return false;
			}

			// Any device other than ownObjectGuid that the manager returns for this identifier
			// makes it taken. Objects that are not devices do not block it.
			foreach (var guid in AP.Deps.ObjectMgr.GetAllObjects(projectHandle, identifier))
			{
				if (guid != ownObjectGuid)
				{
					var stub = AP.Deps.ObjectMgr.GetMetaObjectStub(projectHandle, guid);
					if (typeof(IDeviceObject).IsAssignableFrom(stub.ObjectType))
					{
						return false;
					}
				}
			}

			// Last, the identifier passes only if the language scanner reads its first token as an
			// Identifier.
			_ = AP.Deps.LanguageModelMgr.CreateScanner(identifier, false, false, false, false).GetNext(out var firstToken);
			return firstToken.Type.Equals(TokenType.Identifier);
		}

		private static bool IsModbusTask(IMetaObjectStub metaObject)
		{
			// Task objects whose name starts with "ATModbus", compared ordinally.
			return typeof(ITaskObject).IsAssignableFrom(metaObject.ObjectType) &&
				metaObject.Name.StartsWith("ATModbus", StringComparison.Ordinal);
		}

		private static bool IsConfigurationTask(IMetaObjectStub metaObject)
		{
			// Task objects named exactly "Configuration", compared ordinally.
			return typeof(ITaskObject).IsAssignableFrom(metaObject.ObjectType) &&
				metaObject.Name.Equals("Configuration", StringComparison.Ordinal);
		}

		private static bool IsPidTask(IMetaObjectStub metaObject)
		{
			// Ordinal prefix test on the name of a task object.
			return typeof(ITaskObject).IsAssignableFrom(metaObject.ObjectType) &&
				metaObject.Name.StartsWith("ATPid11efa6fa_", StringComparison.Ordinal);
		}

		private static bool IsNextoBus(IMetaObjectStub metaObject)
		{
			// Opens the object through GetDevice, so missing objects and objects that are not
			// devices do not count. A device counts when it has category 40064.
			var device = GetDevice(metaObject.ProjectHandle, metaObject.ObjectGuid);
			return device != null && DeviceCategories.HasCategory(device.DeviceInfo.Categories, 40064);
		}

		/// <summary>
		/// Counts the Ethernet connectors of a device's description (0 when the repository lacks it).
		/// </summary>
		public static int CountEthernets(IDeviceIdentification identification)
		{
			IDeviceDescription desc = AP.DeviceRepository.GetDevice(identification);

			if (desc == null)
			{
				return 0;
			}

			// EthernetHelper decides which connectors of the description count as Ethernet.
			IEnumerable<IConnector> ethernets = EthernetHelper.EthernetConnectors(desc);
			return ethernets.Count();
		}

		/// <summary>
		/// The newest description that matches and that the device constraints accept below the parent
		/// under the target. None without a parent, nor for a Nexto target or the soft controller.
		/// </summary>
		public static IDeviceDescription GetNewestDeviceDescriptionWeldera(IDeviceIdentification targetIdentification, IDeviceIdentification parentIdentification, Func<IDeviceIdentification, bool> matchDevice)
		{
			bool isNextoTarget = AP.NextoSystem.Looks.Target.IsDevice(targetIdentification);
			bool isCodesysTarget = CodeBus.CODESYSControl.CodesysControlWinV3x64.DeviceLook.IsDevice(targetIdentification);
			if (parentIdentification == null || isNextoTarget || isCodesysTarget)
			{
				return null;
			}

			return GetNewestDeviceDescription(identification =>
			{
				// matchDevice filters first, so the constraints service is only asked about
				// candidates. A candidate is kept only when VerifyParentChildRelationshipForPlc
				// reports it acceptable for this parent on this target.
				if (!matchDevice(identification))
				{
					return false;
				}

				AP.DeviceConstraintsService.VerifyParentChildRelationshipForPlc(targetIdentification, parentIdentification, identification, out bool acceptable);
				return acceptable;
			});
		}

		/// <summary>The identification of GetNewestDeviceDescriptionWeldera's description.</summary>
		public static IDeviceIdentification GetNewestDeviceIdentificationWeldera(IDeviceIdentification targetIdentification, IDeviceIdentification parentIdentification, Func<IDeviceIdentification, bool> matchDevice)
		{
			return GetNewestDeviceDescriptionWeldera(targetIdentification, parentIdentification, matchDevice)?.DeviceIdentification;
		}

		/// <summary>Whether the description has a connector of integrated digital I/O.</summary>
		public static bool HasIntegratedIo(IDeviceDescription devDesc)
		{
			if (devDesc == null)
			{
				return false;
			}

			// A single connector whose module type is the digital category id is enough.
			return devDesc.Connectors.OfType<IConnector>().Any(c => c.ModuleType == DeviceCategories.DigitalCategoryId);
		}

		/// <summary>The digital inputs of the CPU's integrated I/O (0 without).</summary>
		public static int NumberOfIntegratedDigitalInputs(IDeviceDescription cpuDevDesc)
		{
			// ParameterHelper reads the integer from the description's digital connector, with 0
			// as the default.
			return ParameterHelper.GetIntegerValue(cpuDevDesc, DeviceCategories.DigitalCategoryId, DeviceCategories.NumberOfInputs, 0);
		}

		/// <summary>The digital outputs of the CPU's integrated I/O (0 without).</summary>
		public static int NumberOfIntegratedDigitalOutputs(IDeviceDescription cpuDevDesc)
		{
			return ParameterHelper.GetIntegerValue(cpuDevDesc, DeviceCategories.DigitalCategoryId, DeviceCategories.NumberOfOutputs, 0);
		}

		/// <summary>
		/// The device of the primary project with the name (compared ordinally); null if there is none
		/// or the handle is not the primary project's.
		/// </summary>
		public static IDeviceObject GetDeviceByName(int projectHandle, string deviceName)
		{
			// The name is validated first, so an empty name throws even when the handle is not the
			// primary project's.
			if (string.IsNullOrEmpty(deviceName))
			{
				throw new ArgumentException("The 'deviceName' cann't be null or empty.", nameof(deviceName));
			}

			IProject project = AP.Deps.Engine.Projects.PrimaryProject;
			if (project == null || project.Handle != projectHandle)
			{
				return null;
			}

			// Returns the first device whose stub name matches, in the order ObjectMgrHelper
			// searches.
			return ObjectMgrHelper.FindObjectByStub<IDeviceObject>(projectHandle, stub => string.CompareOrdinal(stub.Name, deviceName) == 0);
		}
		#endregion

		/// <summary>
		/// The description of the PLC device (type 4096) of the id and the version; null when there is none or no version is given.
		/// </summary>
		public static IDeviceDescription GetPlcDeviceByVersion(string id, string version)
		{
			if (version == null)
			{
				return null;
			}

			return AP.DeviceRepository.GetAllDevices().Cast<IDeviceDescription>().FirstOrDefault(device =>
				device.DeviceIdentification.Id == id && device.DeviceIdentification.Type == 4096 &&
				device.DeviceIdentification.Version == version);
		}
	}
}
