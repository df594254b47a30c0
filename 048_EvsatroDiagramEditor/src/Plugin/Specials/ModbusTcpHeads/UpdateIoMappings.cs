/*
 * Keeps the IO mappings of a Modbus TCP head project in step with its devices, and runs the full
 * update before every compile and before every device login. UpdateMappings first checks for a
 * Modbus TCP head CPU and reports rack modules that are not IO modules. It then forces MainTask to
 * a 10 ms interval, registers a hidden global variable list through a language model provider, and
 * rewrites the IO mappings. UpdateAllIoMappings writes two data types and feeds every IO channel
 * to a Generator in rack order. It stores the returned global variable name on each device
 * channel, then lets the Generator write the mapped GVL and the Modbus server mappings. IsUpdating
 * is true only while this work runs.
 */
using System;
using System.Globalization;
using System.Linq;
using CodeBase;
using CodeBase.CommonInterfaces;
using CodeBase.Extensions;
using CodeBase.Guids;
using CodeBase.Messages;
using CodeBase.Objects;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.DUTObject;
using _3S.ElreVia.GVLObject;
using _3S.ElreVia.TaskConfig;
using _3S.ElreVia.VarDeclObject;
using Evsatro.Devices;
using Evsatro.Devices.DeviceData;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Plugin.Specials.ModbusTcpHeads
{
	[SystemInterface("Evsatro.DiagramEditor.Plugin.Specials.ModbusTcpHeads.UpdateIoMappings")]
	[TypeGuid("51fa9e7b-3f96-444a-a38f-8d73ca043629")]
	public partial class UpdateIoMappings : ISystemInstanceRequiresInitialization
	{
		/// <summary>
		/// The Generator addresses the IoBytes.ByteN and IoWord members of this data type, and its
		/// text comes from a resource.
		/// </summary>
		public const string UnionTypeName = "IO_WORD_BYTES";
		public const string BytesStructTypeName = "IO_BYTES";
		/// <summary>
		/// The Generator writes all of its collected declarations into the GVL with this name.
		/// </summary>
		public const string MappedGvlName = "IoModbusMapped";
		private const string ModbusServerName = "MODBUS_Symbol_Server";
		private const string GlobalGvlName = "IoModbusGlobal";
		/// <summary>
		/// UpdateMainTask forces this interval, in the unit given by MainTaskIntervalUnit.
		/// </summary>
		private const int MainTaskInterval = 10;
		private const string MainTaskIntervalUnit = "ms";
		/// <summary>
		/// Declaration text of the hidden GVL. LanguageModelProvider hands it to the language model
		/// instead of adding it as a project object.
		/// </summary>
		private const string GlobalGvlContent = "\r\n\t\t\tVAR_GLOBAL \r\n\t\t\t\tHeadMbusMappedDiagUpdate: UpdateDiagsToMODBUS; \r\n\t\t\tEND_VAR";

		/// <summary>
		/// Fixed GUIDs let ForceUpdateObject find and overwrite the same objects on every run
		/// instead of adding new ones.
		/// </summary>
		public static readonly Guid UnionTypeGuid = new Guid("c9e910c4-e8bf-4b16-a5f2-28981403e474");
		public static readonly Guid BytesStructTypeGuid = new Guid("72829229-9e72-43d8-9f4d-ca8c4793ca62");
		public static readonly Guid MappedGvlGuid = new Guid("006591b1-7038-4860-8a66-ee23f7e715ec");

		private static readonly Guid GlobalGvlGuid = new Guid("0f9b8cfb-9da6-40f7-8e5b-e05ef2fe513a");
		/// <summary>
		/// Parameter type suffixes of channels that each carry one byte of a word.
		/// GetVariableMapping folds such channels into one union variable.
		/// </summary>
		private static readonly string[] BitStringTypes = { "TBitStringInputByte0", "TBitStringInputByte1", "TBitStringOutputByte0", "TBitStringOutputByte1" };

		/// <summary>
		/// Supplies the hidden GVL to the language model manager. It builds only the structured
		/// model, and GetLanguageModel returns null.
		/// </summary>
		private class LanguageModelProvider : IStructuredLanguageModelProvider
		{
			private readonly IProject _project;

			public LanguageModelProvider(IProject project)
			{
				_project = project;
			}

			public ILanguageModel GetStructuredLanguageModel(ILanguageModelBuilder lmbuilder)
			{
				var builder = (ILanguageModelBuilder6)lmbuilder;

				// The model is scoped to the object two levels above the active application, which
				// is the parent of its parent.
				var unitGuid = SystemInstances.ObjectMgr.GetMetaObjectStub(_project.Handle, _project.ActiveApplication).ParentObjectGuid;
				var unitParentGuid = SystemInstances.ObjectMgr.GetMetaObjectStub(_project.Handle, unitGuid).ParentObjectGuid;
				var languageModel = builder.CreateLanguageModel(_project.ActiveApplication, unitParentGuid, Guid.Empty, string.Empty);
				languageModel.AddGlobalVariableList(CreateGlobalVariableList(builder, GlobalGvlGuid, GlobalGvlName, GlobalGvlContent));
				return languageModel;
			}

			public string GetLanguageModel()
			{
				return null;
			}

			private static ILMGlobVarlist CreateGlobalVariableList(ILanguageModelBuilder6 builder, Guid gvlGuid, string gvlName, string gvlContent)
			{
				var result = builder.CreateGlobVarlist(gvlName, gvlGuid);
				result.Interface = builder.ParseInterfaceSnippet(gvlContent, false);
				return result;
			}
		}

		/// <summary>
		/// UpdateMappings catches this exception and turns it into a compile error message instead
		/// of letting it propagate.
		/// </summary>
		public class UpdateIoMappingsException : Exception
		{
			public UpdateIoMappingsException(string message) : base(message)
			{
			}
		}

		/// <summary>
		/// OnAllSystemInstancesAvailable sets this, so UpdateTcpHead works only after that call.
		/// </summary>
		public static UpdateIoMappings Instance { get; private set; }
		public bool IsUpdating { get; private set; }

		public static void UpdateTcpHead()
		{
			Instance.UpdateMappings();
		}

		/// <summary>
		/// Subscribes both events to the full update and publishes the singleton through Instance.
		/// </summary>
		public void OnAllSystemInstancesAvailable()
		{
			ComponentManager.Singleton.GetSystemInstance<IEventManager>().OnBeforeCompile += (s, e) => UpdateMappings();
			SystemInstances.OnlineMgr.BeforeDeviceLogin += (s, e) => UpdateMappings();

			Instance = ComponentManager.Singleton.GetSystemInstance<UpdateIoMappings>();
		}

		/// <summary>
		/// Registers a new provider on every update, so the hidden GVL is supplied again each time.
		/// </summary>
		private static void AddGvlForHiddenVariables(IProject project)
		{
			SystemInstances.LanguageModelMgr.PutLanguageModel(new LanguageModelProvider(project), true);
		}

		/// <summary>
		/// The two data types are written first. Connector mappings and the CPU head diagnostics
		/// reach the generator before any IO channel, so they take the lowest Modbus registers of
		/// their ranges. DeclareVariables runs last, once every variable is known.
		/// </summary>
		private static void UpdateAllIoMappings(IProject project)
		{
			ForceUpdateObject<IDUTObject>(project, BytesStructTypeGuid, BytesStructTypeName, Files.UpdateIoMappings_DutIoBytesContent);
			ForceUpdateObject<IDUTObject>(project, UnionTypeGuid, UnionTypeName, Files.UpdateIoMappings_DutIoWordBytesContent);

			var applicationName = SystemInstances.ObjectMgr.GetMetaObjectStub(project.Handle, project.ActiveApplication).Name;
			var generator = new Generator();
			generator.IncludeIoConnectorMappings(project.Handle);

			var moduleData = (ModuleDataBase)Configuration.FindDevice(CoDeSysDeviceHelper.GetCpuDevice(project.Handle).MetaObject);
			// A null parameter only registers the module-level diagnostics and returns null.
			generator.GetVariableMapping(applicationName, moduleData, null);

			// GroupBy reads the whole sorted sequence before the first group comes back, so
			// GetVariableMapping runs for every channel in rack, slot and channel type order
			// before any device is edited. The generator assigns registers in call order, so this
			// sort fixes the Modbus layout.
			foreach (var devicesByModbusTcp in SystemInstances.ObjectMgr.GetAllDevices(project.Handle)
				.Select(device => new { device, moduleData = Configuration.FindDevice(device.MetaObject) as ModuleDataBase })
				.Where(d => d.moduleData != null && CoDeSysDeviceHelper.IsIoModule(d.device))
				.SelectMany(a => a.device.Connectors.Cast<IConnector>(), (a, connector) => new { device = a, connector })
				.SelectMany(a => a.connector.HostParameterSet.Cast<IParameter10>(), (a, parameter) => new { a.device, a.connector, parameter })
				.Where(d => d.parameter.ChannelType == ChannelType.Input || d.parameter.ChannelType == ChannelType.Output)
				.OrderBy(a => a.device.moduleData.RackNum)
				.ThenBy(a => a.device.moduleData.RackSlot)
				.ThenBy(a => a.parameter.ChannelType)
				.Select(mapping => new
				{
					mapping.parameter,
					MetaObject = mapping.device.device.MetaObject,
					connectorId = mapping.connector.ConnectorId,
					variableMapping = generator.GetVariableMapping(applicationName, mapping.device.moduleData, mapping.parameter)
				})
				.GroupBy(a => a.MetaObject)
				.Select(g => new { g.Key, Mappings = g.ToArray() }))
			{
				// Each device is edited and saved once, and Save learns whether any of its channel
				// mappings actually changed.
				var deviceEditor = new DeviceEditor(devicesByModbusTcp.Key);
				var hasModification = false;
				foreach (var m in devicesByModbusTcp.Mappings)
				{
					hasModification |= StoreIoMappingData(deviceEditor.GetDataElement(m.connectorId, m.parameter.Id, null, true), m.variableMapping);
				}
				deviceEditor.Save(hasModification);
			}

			generator.DeclareVariables(project);
		}

		/// <summary>
		/// Leaves exactly one mapping to the given variable, with CreateVariable off, and reports
		/// whether anything changed. For example, three mappings lose the last two and the first is
		/// renamed, giving true. A single matching mapping with CreateVariable false gives false,
		/// and no mapping gets a new one, giving true.
		/// </summary>
		private static bool StoreIoMappingData(IDataElement dataElement, string variableMappingName)
		{
			var hasModification = false;
			while (dataElement.IoMapping.VariableMappings.Count > 1)
			{
				dataElement.IoMapping.VariableMappings.RemoveAt(dataElement.IoMapping.VariableMappings.Count - 1);
				hasModification = true;
			}

			if (dataElement.IoMapping.VariableMappings.Count == 1)
			{
				var variableMapping = dataElement.IoMapping.VariableMappings[0];
				hasModification |= variableMapping.Variable != variableMappingName;
				hasModification |= variableMapping.CreateVariable;

				variableMapping.Variable = variableMappingName;
				variableMapping.CreateVariable = false;
			}
			else
			{
				dataElement.IoMapping.VariableMappings.AddMapping(variableMappingName, false);
				hasModification = true;
			}

			return hasModification;
		}

		/// <summary>
		/// Writes only when the text differs under ordinal comparison, so unchanged objects are not
		/// saved as modified. It returns whether it wrote.
		/// </summary>
		private static bool SetVarDeclContent(IVarDeclObject varDeclObject, string content)
		{
			var textDocument = ((ITextVarDeclObject)varDeclObject).TextDocument;
			if (string.CompareOrdinal(textDocument.Text, content) == 0)
				return false;

			textDocument.Text = content;
			return true;
		}

		/// <summary>
		/// Creates or overwrites a GVL or DUT with the given text, at a fixed GUID under the active
		/// application. T selects the factory and the declaration accessor, and any other T makes
		/// First throw.
		/// </summary>
		private static void ForceUpdateObject<T>(IProject project, Guid objectGuid, string objectName, string objectContent) where T : IObject
		{
			var objectMetaInfo = new[]
			{
				new
				{
					Type = typeof(IGVLObject),
					FactoryGuid = ObjectGuids.GVLObjectFactoryGuid,
					GetVarDeclarations = new Func<IObject, IVarDeclObject>(obj => ((IGVLObject)obj).Interface),
				},
				new
				{
					Type = typeof(IDUTObject),
					FactoryGuid = ObjectGuids.DutObjectFactoryGuid,
					GetVarDeclarations = new Func<IObject, IVarDeclObject>(obj => ((IDUTObject)obj).Interface),
				}
			}.First(f => f.Type.IsAssignableFrom(typeof(T)));

			// Line endings are reduced to LF before the text is compared and written, so the same
			// text gives the same stored form whether its source used CRLF or LF.
			objectContent = objectContent.Replace("\r\n", "\n");

			if (!SystemInstances.ObjectMgr.ExistsObject(project.Handle, objectGuid))
			{
				var factory = SystemInstances.ObjectMgr.ObjectFactoryManager.GetFactory(objectMetaInfo.FactoryGuid);
				IObject newObject = factory.Create();
				SetVarDeclContent(objectMetaInfo.GetVarDeclarations(newObject), objectContent);
				SystemInstances.ObjectMgr.AddObject(project.Handle, project.ActiveApplication, objectGuid, newObject, objectName, -1);
				factory.ObjectCreated(project.Handle, objectGuid);
			}
			else
			{
				var stub = SystemInstances.ObjectMgr.GetMetaObjectStub(project.Handle, objectGuid);
				// An existing object with the fixed GUID but another name is renamed back to the
				// expected name.
				if (stub.Name != objectName)
					SystemInstances.ObjectMgr.RenameObject(project.Handle, objectGuid, objectName);

				T gvlObject = stub.ToObject<T>(true);
				var hasModification = SetVarDeclContent(objectMetaInfo.GetVarDeclarations(gvlObject), objectContent);
				// The object is saved with a modified flag only when its declaration text changed.
				gvlObject.MetaObject.Save(hasModification);
			}
		}

		/// <summary>
		/// Adds one compile error for each distinct rack module, other than the CPU itself, that is
		/// not an IO module. It only reports and does not stop the update.
		/// </summary>
		private static void VerifyErrors(int projectHandle)
		{
			var cpuDevice = CoDeSysDeviceHelper.GetCpuDevice(projectHandle);
			if (cpuDevice == null)
				return;

			var cpuModule = (CpuDataBase)Configuration.FindDevice(cpuDevice.MetaObject);
			foreach (var moduleDataGuid in cpuModule.Rack.GetDeviceList().Where(moduleGuid => moduleGuid != Guid.Empty && moduleGuid != cpuModule.UniqueId).Distinct())
			{
				var deviceMetaObject = SystemInstances.ObjectMgr.GetObjectToRead(projectHandle, moduleDataGuid);
				if (!CoDeSysDeviceHelper.IsIoModule((IDeviceObject)deviceMetaObject.Object))
					CompilationMessageStore.AddMessage(projectHandle, moduleDataGuid, Severity.Error, Strings.UpdateIoMappings_SupportOnlyIoModules, cpuDevice.DeviceInfo.Name);
			}
		}

		private static void UpdateMainTask(int projectHandle)
		{
			var mainTask = SystemInstances.ObjectMgr.GetFirstObject<ITaskObject>(projectHandle, "MainTask");
			// Interval and unit are joined into an IEC time literal such as T#20ms and converted
			// to a duration before the comparison with MainTaskInterval.
			if (mainTask != null && SystemInstances.LanguageModelMgr.GetConverterFromIEC().GetDuration($"T#{mainTask.Interval}{mainTask.IntervalUnit}") != MainTaskInterval)
			{
				// The change is made on a modify copy, which is then saved.
				var modifiedMainTask = (ITaskObject)mainTask.MetaObject.GetModifyCopy().Object;
				modifiedMainTask.Interval = MainTaskInterval.ToString(CultureInfo.InvariantCulture);
				modifiedMainTask.IntervalUnit = MainTaskIntervalUnit;
				modifiedMainTask.MetaObject.Save(true);
			}
		}

		/// <summary>
		/// Does nothing without a primary project or a Modbus TCP head CPU.
		/// </summary>
		private void UpdateMappings()
		{
			var project = SystemInstances.Engine.Projects.PrimaryProject;
			if (project == null || !Helper.HasModbusTcpHeadCpu(project.Handle))
				return;

			// This runs outside the try, so its messages are recorded even if the update fails
			// afterwards.
			VerifyErrors(project.Handle);

			try
			{
				IsUpdating = true;

				UpdateMainTask(project.Handle);
				AddGvlForHiddenVariables(project);
				UpdateAllIoMappings(project);
			}
			catch (UpdateIoMappingsException exception)
			{
				CompilationMessageStore.AddMessage(project.Handle, Guid.Empty, Severity.Error, exception.Message);
			}
			finally
			{
				// The finally block clears the flag even when an exception other than
				// UpdateIoMappingsException escapes.
				IsUpdating = false;
			}
		}
	}
}
