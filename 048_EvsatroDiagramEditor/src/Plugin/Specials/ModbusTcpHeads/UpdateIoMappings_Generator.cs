/*
 * Builds the declaration text of the mapped GVL and the Modbus holding register layout for the IO
 * of the head. The generator is fed in a fixed order: IncludeIoConnectorMappings first, then
 * GetVariableMapping with a null parameter for the CPU, then GetVariableMapping once per IO
 * channel, and DeclareVariables last. Each call appends to _declarations and _mappings and
 * advances a running register counter for its range (inputs, outputs or diagnostics), so addresses
 * depend on call order. The ValueChange fields compare each value only with the one before it, so
 * consecutive repeats of a module, header or variable name are added once. DeclareVariables writes
 * the GVL, gets or creates the Modbus server and hands it all mappings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CodeBase.Extensions;
using CodeBase.Helper;
using CodeBase.Objects;
using Protocols.PreventModification;
using Evsatro.Utilities.IecVar;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.GVLObject;
using _3S.ElreVia.POUObject;
using _3S.ElreVia.STObject;
using _3S.ElreVia.VarDeclObject;
using Modbus.Server;
using Evsatro.Devices;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.ModuleBindings.CPUs;
using Evsatro.Devices.ShapeControllers.Modules;
using Evsatro.DiagramEditor.Plugin.Interface.Library;
using Evsatro.DiagramEditor.Plugin.Specials.ModbusTcpHeads.Devices;
using Evsatro.Devices.DeviceData.DevicesBase;

namespace Evsatro.DiagramEditor.Plugin.Specials.ModbusTcpHeads
{
	public partial class UpdateIoMappings
	{
		private class Generator
		{
			/// <summary>
			/// Each entry is one output line. Three items are a name, an AT clause and a type, and
			/// one item is a comment header.
			/// </summary>
			private readonly List<string[]> _declarations = new List<string[]>();
			/// <summary>
			/// These hold the longest name and AT clause seen so far, and DeclareVariables pads to
			/// them so the columns line up.
			/// </summary>
			private int _maxVarNameLength;
			private int _maxVarAddressLength;

			/// <summary>
			/// Only Input and Output channel types are present, so a lookup for any other channel
			/// type throws.
			/// </summary>
			private readonly Dictionary<ChannelType, ModbusAllocation> _modbusAllocations = new Dictionary<ChannelType, ModbusAllocation>
			{
				{ChannelType.Input, ModbusAllocation.Input},
				{ChannelType.Output, ModbusAllocation.Output}
			};

			/// <summary>
			/// Next free holding register for each range. Inputs start at 1, outputs at 10001 and
			/// diagnostics at 20001, and each added variable advances its range by its register
			/// count.
			/// </summary>
			private readonly Dictionary<ModbusAllocation, int> _modbusOffsets = new Dictionary<ModbusAllocation, int>
			{
				{ModbusAllocation.Input, 1},
				{ModbusAllocation.Output, 10001},
				{ModbusAllocation.Diagnostic, 20001}
			};

			private readonly ValueChange _moduleChange = new ValueChange();
			private readonly ValueChange _variableNameChange = new ValueChange();
			private readonly ValueChange _headerChange = new ValueChange();
			private readonly List<ModbusMapping> _mappings = new List<ModbusMapping>();

			/// <summary>
			/// Remembers only the last value. SetValue stores the new value and returns true when
			/// it differs, ignoring case, from the previous one; for example A, a, B, A gives true,
			/// false, true, true.
			/// </summary>
			private class ValueChange
			{
				private string _oldValue;

				public bool SetValue(string newValue)
				{
					if (!string.Equals(newValue, _oldValue, StringComparison.OrdinalIgnoreCase))
					{
						_oldValue = newValue;
						return true;
					}

					return false;
				}
			}

			private enum ModbusAllocation
			{
				Input,
				Output,
				Diagnostic
			}

			/// <summary>
			/// Reserves registers for the IO connector variables before any device channel. Each
			/// gets a Modbus mapping but no declaration in the mapped GVL.
			/// </summary>
			public void IncludeIoConnectorMappings(int projectHandle)
            {
				if (IoConnectorHelper.HasIoConnector(projectHandle))
				{
					var mappedIos = IOsConnector.UpdateIoMappings.Instance.Mappings;
					foreach (var ioConnectorVariable in mappedIos)
						AddModbusMappingOnly(ioConnectorVariable.Name, ioConnectorVariable.IecType, 1, _modbusAllocations[ioConnectorVariable.ChannelType]);
				}
			}
			/// <summary>
			/// Returns the application-qualified variable name the channel should be mapped to, or
			/// null when parameter is null. For example, a module in slot 3 named DI16 gets the
			/// prefix SLOT03_DI16_.
			/// </summary>
			public string GetVariableMapping(string applicationName, ModuleDataBase moduleData, IParameter10 parameter)
			{
				string deviceName = moduleData.DeviceObject.DeviceInfo.Name;
				var namePrefix = $"SLOT{moduleData.RackSlot:00}_{deviceName}_";

				var iProject = SystemInstances.Engine.Projects.PrimaryProject;
				var cpuDevice = CoDeSysDeviceHelper.GetCpuDevice(iProject.Handle);

				#region module
				// Module-level variables are added only on the first call for a module, because
				// later consecutive calls with the same module name return false.
				if (_moduleChange.SetValue(moduleData.MetaObject.Name))
				{
					var diagAddress = GetDiagnosticAddress(moduleData);
					if (diagAddress != null && diagAddress.Count > 0)
					{

						_declarations.Add(new[] { $"// {deviceName} - Diagnostics" });

						var varName = namePrefix + "Diagnostic";
						// The diagnostic area is declared as an array of Count/2 WORDs at the
						// module's address. For example, Count 8 gives ARRAY [0..3] OF WORD, which
						// takes registers 20001 to 20004 if it is the first diagnostic.
						AddVariable(varName, diagAddress.Start.ToString(), "WORD", diagAddress.Count / 2, ModbusAllocation.Diagnostic);

						// An NX5101 module also gets one digital input WORD and one digital output
						// WORD, neither with an address.
						if (moduleData?.DeviceObject?.DeviceIdentification?.Id == NX5101.DeviceIdentificationId)
						{
							varName = namePrefix + "DigitalInputs";
							AddVariable(varName, null, "WORD", 1, ModbusAllocation.Input);

							varName = namePrefix + "DigitalOutputs";
							AddVariable(varName, null, "WORD", 1, ModbusAllocation.Output);
						}
					}
				}


				// This runs on every call, for every channel, not only when the module changes.
				UpdateDigitalIoForNX5101(cpuDevice);

				#endregion

				if (parameter == null)
					return default;

				// The prefix already ends in an underscore, so joining leaves a double underscore,
				// and the loop collapses every run to one. For example, SLOT03_DI16_ and Input
				// Byte-0 give SLOT03_DI16_Input_Byte_0.
				var variableName = $"{namePrefix}_{parameter.VisibleName}".Replace("-", "_").Replace(" ", "_");
				while (variableName.IndexOf("__", StringComparison.OrdinalIgnoreCase) >= 0)
					variableName = variableName.Replace("__", "_");

				var globalVariableName = string.Join(".", applicationName, variableName);
				var baseType = parameter.BaseType;
				// The byte channels of a bit string share one union variable. The last character
				// of the name is the byte number, the _Byte_N suffix is cut off by its length, and
				// the channel maps to that byte. For example, SLOT03_DI16_Input_Byte_1 maps to
				// App.SLOT03_DI16_Input.IoBytes.Byte1; the sibling byte repeats the name, so
				// AddVariable skips it.
				if (UpdateIoMappings.BitStringTypes.Any(bitStringType => parameter.ParamType.EndsWith(bitStringType, StringComparison.OrdinalIgnoreCase)))
				{
					var lastCharacter = variableName.Last();
					var suffix = "_Byte_" + lastCharacter;
					var mapping = ".IoBytes.Byte" + lastCharacter;
					variableName = variableName.Substring(0, variableName.Length - suffix.Length);
					baseType = UpdateIoMappings.UnionTypeName;
					globalVariableName = $"{applicationName}.{variableName}{mapping}";
				}
				else if (baseType == "BYTE")
				{
					// A plain BYTE channel also becomes a union variable and is mapped to its
					// first byte.
					baseType = UpdateIoMappings.UnionTypeName;
					globalVariableName = $"{applicationName}.{variableName}.IoBytes.Byte0";
				}

				var variableHeader = $"// {moduleData.DeviceObject.DeviceInfo.Name} - {parameter.ChannelType}s";
				// A header such as // DI16 - Inputs is written once for each run of channels with
				// the same device name and channel type.
				if (_headerChange.SetValue(variableHeader))
					_declarations.Add(new[] { variableHeader });

				AddVariable(variableName, string.Empty, baseType, 1, _modbusAllocations[parameter.ChannelType]);
				return globalVariableName;
			}

			/// <summary>
			/// Call this last. It writes all collected declarations as one VAR_GLOBAL block into
			/// the mapped GVL, passes every mapping to the Modbus server service, and sets the
			/// server binding to keep running when the CPU stops.
			/// </summary>
			public void DeclareVariables(IProject project)
			{
				var declarations = new List<string>();
				declarations.Add("VAR_GLOBAL");
				foreach (var declaration in _declarations)
				{
					// Declaration lines are padded to the column widths, then a tab, a colon and
					// the type follow. Headers start with a newline, which leaves a blank line
					// before each group.
					if (declaration.Length > 1)
						declarations.Add($"\t{declaration[0].PadRight(_maxVarNameLength)} {declaration[1].PadRight(_maxVarAddressLength)}\t: {declaration[2]};");
					else if (declaration.Length == 1)
						declarations.Add("\n\t" + declaration[0]);
					else if (declaration.Length == 0)
						declarations.Add(string.Empty);
				}
				declarations.Add("END_VAR");
				var declarationsText = string.Join("\n", declarations);

				ForceUpdateObject<IGVLObject>(project, MappedGvlGuid, MappedGvlName, declarationsText);

				var projectHandle = project.Handle;
				// An existing server device is reused; otherwise a new one is created under the
				// CPU's second Ethernet channel.
				var modbusServer = GetModbusServer(projectHandle) ?? CreateModbusServer(projectHandle);

				var service = ComponentManager.Singleton.GetSystemInstance<IModbusServerService>();
				service.AddMappings(modbusServer.ObjectGuid, _mappings);

				var deviceAdapter = service.GetDeviceAdapter();
				// First throws if the server has no Modbus device binding.
				IModbusBaseDeviceBinding deviceBinding = deviceAdapter.LoadDevices(modbusServer.ProjectHandle, modbusServer.ObjectGuid).OfType<IModbusBaseDeviceBinding>().First();
				deviceBinding.KeepRunningOnCpuStop = true;
				deviceAdapter.SaveDevice(deviceBinding);
			}

			/// <summary>
			/// A CPU head reads its diagnostic range from connector parameters. Other modules use
			/// their declaration address and DiagInfoSize, and return null when they have no
			/// address.
			/// </summary>
			private static IecVariableRange GetDiagnosticAddress(ModuleDataBase moduleData)
			{
				if (moduleData is CpuDataBase cpuModbusHeadData)
					return GetDiagnosticAddressForModbusHead(cpuModbusHeadData);

				var varDeclaration = ((DeviceDataBase)moduleData).GetVarDeclaration();
				if (!string.IsNullOrEmpty(varDeclaration.Address))
					return new IecVariableRange(varDeclaration.Address, moduleData.DiagInfoSize);

				return null;
			}

			/// <summary>
			/// Acts only for an NX5101 CPU. It creates the UpdateDigitalIo program once and
			/// protects its implementation code, then makes sure MainPrg calls it, suspending the
			/// protection on MainPrg while the text changes.
			/// </summary>
			public static void UpdateDigitalIoForNX5101(IDeviceObject cpu)
			{
				if (cpu.DeviceIdentification.Id == NX5101.DeviceIdentificationId)
				{

					var preventModifySI = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IPreventObjectModification>();

					IPSNode POUUpdateDigitalIo;

					if (!CodeBase.Helper.PouHelper.ExistsPou(cpu.MetaObject.ProjectHandle, Pous.UpdateDigitalIo.pouName))
					{
						string[] strings = new string[]
						{
								"{attribute 'symbol' := 'readwrite'}",
								"PROGRAM " + Pous.UpdateDigitalIo.pouName,
								"VAR",
								"END_VAR"
						};

						var pouHeader = string.Join("\n", strings);
						POUUpdateDigitalIo = CodeBase.Helper.PouHelper.CreatePou(Pous.UpdateDigitalIo.pouName, pouHeader, Pous.UpdateDigitalIo.pouBody);
						preventModifySI.Add(POUUpdateDigitalIo.ObjectType, ModificationOption.ImplementationCode, Pous.UpdateDigitalIo.IsUpdateDigitalIO);
						preventModifySI.Resume(POUUpdateDigitalIo.ObjectGuid);
					}

					var mainPrg = CodeBase.Helper.PouHelper.GetPOUObject("MainPrg").MetaObject;
					preventModifySI.Suspend(mainPrg.ObjectGuid);
					var childFolderMainPrgImplePou = SystemInstances.ObjectMgr.GetObjectToModify(mainPrg).Object as IPOUObject;

					var text = (childFolderMainPrgImplePou.Implementation as ISTImplementationObject).TextDocument.Text;
					// The call is appended only if MainPrg does not already contain it, so
					// repeated updates add it once.
					if (!text.Contains($"{Pous.UpdateDigitalIo.pouName}();"))
					{
						(childFolderMainPrgImplePou.Implementation as ISTImplementationObject).TextDocument.Text = text + $"\r\n{Pous.UpdateDigitalIo.pouName}();";
					}

					// The object is stored even when its text did not change.
					SystemInstances.ObjectMgr.SetObject(childFolderMainPrgImplePou.MetaObject, true, null);
					preventModifySI.Resume(mainPrg.ObjectGuid);
				}

			}

			/// <summary>
			/// The range starts at the diagnostic start, moved on by the offset plus the head
			/// address, and spans the structure size. If any of the three values is -1, the result
			/// is null.
			/// </summary>
			private static IecVariableRange GetDiagnosticAddressForModbusHead(CpuDataBase cpuModbusHeadData)
			{
				var moduleDeviceData = new DeviceEditor(cpuModbusHeadData.MetaObject);
				// First throws when no connector matches the CPU connector module type.
				var ioConnectorId = ((IDeviceObject)cpuModbusHeadData.DeviceObject).Connectors.Cast<IConnector>()
					.Where(c => c.ModuleType == cpuModbusHeadData.CPUConnectorModuleType).Select(c => c.ConnectorId).First();

				var headDiagnosticAddress = GetIntegerValue(moduleDeviceData, ioConnectorId, 2147483730L);
				var outputOffsetAddress = GetIntegerValue(moduleDeviceData, ioConnectorId, 2147484713L, "DetailOffsetStartAddress");
				var outputStructureSize = GetIntegerValue(moduleDeviceData, ioConnectorId, 2147484713L, "DetailSizeOfData");

				return headDiagnosticAddress != -1 && outputOffsetAddress != -1 && outputStructureSize != -1
					? new IecVariableRange(new IecVariable(cpuModbusHeadData.DiagInfo.Start) + outputOffsetAddress + headDiagnosticAddress, outputStructureSize)
					: null;
			}

			/// <summary>
			/// Returns defaultValue when the element is missing or its value does not parse as an
			/// int, so callers cannot tell a stored -1 from a missing value.
			/// </summary>
			private static int GetIntegerValue(DeviceEditor deviceEditor, int connectorId, long parameterId, string subElementName = null, int defaultValue = -1)
			{
				var dataElement = deviceEditor.GetDataElement(connectorId, parameterId, subElementName, false);
				var value = 0;
				return dataElement != null && int.TryParse(dataElement.Value, out value) ? value : defaultValue;
			}

			private static IMetaObjectStub GetModbusServer(int projectHandle)
			{
				// Takes the first device of this type found in the project, or null when there is
				// none.
				return SystemInstances.ObjectMgr.GetAllDevicesAsStub(projectHandle, "1026 G001", null).FirstOrDefault();
			}

			private static IMetaObjectStub CreateModbusServer(int projectHandle)
			{
				var cpuDevice = CoDeSysDeviceHelper.GetCpuDevice(projectHandle);
				var connector = EthernetHelper.GetEthernetConnector(cpuDevice, EthernetChannelId.Channel2);

				var newDeviceId = CoDeSysDeviceHelper.GetNewestDeviceDescription(43111, "1026 G001").DeviceIdentification;
				CoDeSysDeviceHelper.CreateAndAddDeviceToProject(projectHandle, connector.MetaObject.ObjectGuid, newDeviceId, ModbusServerName);
				// The device is looked up again after creation, so the caller gets the stub of the
				// added device.
				return GetModbusServer(projectHandle);
			}

			/// <summary>
			/// Number of 16-bit holding registers a type takes. Any other type, including BYTE,
			/// BOOL or the union type, gives 0 and does not advance the offset.
			/// </summary>
			private static int GetHoldingRegisterCount(string variableType)
			{
				switch (variableType)
				{
					//1 Holding Register
					case "INT":
					case "UINT":
					case "WORD":
						return 1;
					//2 Holding Registers
					case "DINT":
					case "UDINT":
					case "DWORD":
					case "REAL":
						return 2;
					//4 Holding Registers
					case "LINT":
					case "ULINT":
					case "LWORD":
					case "LREAL":
						return 4;
					default:
						return 0;
				}
			}

			/// <summary>
			/// Declares a variable and maps it to the next register of its range, unless its name
			/// equals the previous variable's name. A single union variable is mapped through its
			/// IoWord member as one WORD.
			/// </summary>
			private void AddVariable(string variableName, string variableAddress, string baseType, int count, ModbusAllocation modbusAllocation)
			{
				if (_variableNameChange.SetValue(variableName))
				{
					variableAddress = !string.IsNullOrEmpty(variableAddress) ? "AT " + variableAddress : string.Empty;
					_maxVarNameLength = Math.Max(_maxVarNameLength, variableName.Length);
					_maxVarAddressLength = Math.Max(_maxVarAddressLength, variableAddress.Length);

					// A count of 1 keeps the plain type, while a count of 4 gives ARRAY [0..3] OF
					// WORD.
					var baseVariableType = count > 1 ? $"ARRAY [0..{count - 1}] OF {baseType}" : baseType;
					_declarations.Add(new[] { variableName, variableAddress, baseVariableType });

					var modbusVariableName = variableName;
					// Only a single union matches, because an array type string never equals the
					// union name.
					if (string.Equals(baseVariableType, UnionTypeName))
					{
						baseType = "WORD";
						modbusVariableName = string.Join(".", variableName, "IoWord");
					}

					var currentOffset = _modbusOffsets[modbusAllocation];
					_mappings.Add(new ModbusMapping
					{
						VarName = modbusVariableName,
						ModbusDataType = ModbusServerDataType.Holding,
						StartAddress = currentOffset
					});
					// For example, a union at input offset 1 maps X.IoWord to register 1 and moves
					// the offset to 2.
					_modbusOffsets[modbusAllocation] += GetHoldingRegisterCount(baseType) * count;
				}
			}

			/// <summary>
			/// Uses the same register allocation as AddVariable, and the same previous-name check,
			/// but adds no GVL declaration.
			/// </summary>
			private void AddModbusMappingOnly(string variableName, string baseType, int count, ModbusAllocation modbusAllocation)
			{
				if (_variableNameChange.SetValue(variableName))
				{
					var modbusVariableName = variableName;

					var currentOffset = _modbusOffsets[modbusAllocation];
					_mappings.Add(new ModbusMapping
					{
						VarName = modbusVariableName,
						ModbusDataType = ModbusServerDataType.Holding,
						StartAddress = currentOffset
					});
					_modbusOffsets[modbusAllocation] += GetHoldingRegisterCount(baseType) * count;
				}
			}
		}
	}
}
