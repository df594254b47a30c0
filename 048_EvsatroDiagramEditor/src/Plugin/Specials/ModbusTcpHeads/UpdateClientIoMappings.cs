/*
 * Generates global variable declarations and Modbus TCP client bindings for a head device that
 * carries the Nexto.NX5100_DEVICE connector and for the I/O modules beside it, and keeps a
 * separate Modbus client device in step with them. The static part hooks compile, login and
 * object-removal events. Each full update builds a fresh Generator, feeds it the head at slot 0
 * and then each sized module from slot 2 upward, and lets it write the IoModbusMapped GVL and
 * attach mapping bindings. GVL declarations and saved bindings come only from modules that
 * GetNewDevices finds without mapping bindings, passed through the shared static _devices list.
 * Request bindings are then derived from summed mapping sizes, ManagerModbusDevice copies every
 * binding onto the Modbus device, and before login a Python script can be written and run by a new
 * instance of the host executable.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CodeBase.CommonInterfaces;
using CodeBase.DeviceBinding;
using CodeBase.Extensions;
using CodeBase.Guids;
using CodeBase.Messages;
using Modbus.Client;
using Modbus.Client.Bindings;
using Evsatro.Devices;
using Evsatro.Utilities;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.GVLObject;
using _3S.ElreVia.ImplementationObject;
using _3S.ElreVia.VarDeclObject;
using _3S.ElreVia.Core.Messages;
using CodeObject;

namespace Evsatro.DiagramEditor.Specials.ModbusTcpHeads
{
	/// <summary>
	/// System instance that wires the update logic into the host's events once all instances exist;
	/// the state it shares between runs is held in static members.
	/// </summary>
	[TypeGuidAttribute("8c9ad30a-598e-45b2-bf62-4739970a0473")]
	[SystemInterfaceAttribute("Evsatro.DiagramEditor.Specials.ModbusTcpHeads.UpdateClientIoMappings")]
	public class UpdateClientIoMappings: ISystemInstanceRequiresInitialization
	{
		#region Internal Types
		/// <summary>
		/// Ueber eine von dieser Klasse abgeleitete Exception kann das Generieren abgebrochen werden
		/// und einuebergeordnetes Exceptionhandling auftreten.
		/// </summary>
		public class UpdateIoMappingsException: Exception
		{
			public UpdateIoMappingsException(string message): base(message)
			{}
		}

		/// <summary>
		/// Collects, for one update run, the GVL declaration rows and the Modbus mapping entries of
		/// the head and its modules, handing out consecutive addresses per allocation. Callers feed
		/// it through GetVariableMapping in slot order and finish with a single DeclareVariables
		/// call; AddRequestMappings works on saved bindings and uses none of this state.
		/// </summary>
		private class Generator
		{
			#region Private Fields

			/// <summary>
			/// Each row is either a variable (name, address text, type) or a one-element header
			/// line; DeclareVariables formats the two kinds differently.
			/// </summary>
			private readonly List<string[]> _declarations = new List<string[]>();

			/// <summary>
			/// Turns the module direction chosen in GetVariableMapping into the address range it
			/// draws from; only Input and Output are ever looked up.
			/// </summary>
			private readonly Dictionary<ChannelType, ModbusAllocation> _modbusAllocations =
				new Dictionary<ChannelType, ModbusAllocation>
				{
					{ChannelType.Input, ModbusAllocation.Input},
					{ChannelType.Output, ModbusAllocation.Output}
				};

			/// <summary>
			/// Next free Modbus address per allocation, advanced by AddVariable. AddRequestMappings
			/// sorts saved addresses with the thresholds 10000 and 20000, so each range has to stay
			/// below the start of the next one, or its variables would be counted in the wrong
			/// request.
			/// </summary>
			private readonly Dictionary<ModbusAllocation, int> _modbusOffsets =
				new Dictionary<ModbusAllocation, int>
				{
					{ModbusAllocation.Input, 1},
					{ModbusAllocation.Output, 10001},
					{ModbusAllocation.Diagnostic, 20001}
				};

			/// <summary>
			/// Each instance remembers only the last value it was given during one run, which is
			/// how repeated headers and repeated variable names are suppressed.
			/// </summary>
			private readonly ValueChange _moduleChange = new ValueChange();
			private readonly ValueChange _variableNameChange = new ValueChange();
			private readonly ValueChange _headerChange = new ValueChange();
			/// <summary>
			/// One entry per accepted variable, in call order; SplitMappings later cuts this list
			/// into per-module groups by name prefix.
			/// </summary>
			private readonly List<ModbusClientMapping> _mappings = new List<ModbusClientMapping>();
			/// <summary>
			/// Filled by AddVariable, so a module enters the list only once it has produced a
			/// mapping.
			/// </summary>
			private readonly List<IDeviceObject> _mappedModules = new List<IDeviceObject>();
			/// <summary>
			/// Set by GetVariableMapping before any AddVariable call, so each mapping is attributed
			/// to the module being processed.
			/// </summary>
			private IDeviceObject _currentModule;
			/// <summary>
			/// Widest variable name and widest AT-address text seen so far; DeclareVariables pads
			/// every row to these widths so the columns line up.
			/// </summary>
			private int _maxVarNameLength;
			private int _maxVarAddressLength;

			/// <summary>
			/// Change detector for a string: reports whether a value differs from the one passed in
			/// the previous call.
			/// </summary>
			private class ValueChange
			{
				private string _oldValue;

				public bool SetValue(string newValue)
				{
					// The comparison ignores case. A first call with null returns false because
					// nothing is stored yet, while any first non-null value returns true.
					if (!string.Equals(newValue, this._oldValue, StringComparison.OrdinalIgnoreCase))
					{
						this._oldValue = newValue;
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

		#endregion
		#region Public Methods

		/// <summary>
		/// Adds the diagnostic block and, for modules other than the head, one variable per
		/// channel, each with its declaration row, mapping entry and address step.
		/// </summary>
		public void GetVariableMapping(string deviceModelName, int projectHandle, IDeviceObject module, int slot = 0)
		{
			#region Generate Variable Names

			// The slot is always two digits: slot 2 with model NX1001 gives the prefix
			// SLOT02_NX1001_, and slot 12 gives SLOT12_NX1001_.
			string variableNamePrefix = string.Format(CultureInfo.InvariantCulture, "SLOT{0:00}_{1}_", slot, deviceModelName);
			_currentModule = module;
			// True when GetNewDevices recorded this module in _devices and the category query
			// yields any device. It gates every header and declaration row for the module, while
			// mapping entries are still recorded either way.
			var isNewModule = CoDeSysDeviceHelper.GetDevicesByCategory(projectHandle, 43112).Where(device => _devices.Contains(module)).Any();
			#region Diagnostics

			var nx5100HeadDiag = 0;
			// The head reads its diagnostic range from the Nexto.MB_CLIENT connector; every other
			// model reads it from the NX5100 connector instead.
			var nx5100Head = module.Connectors.GetConnector("Nexto.MB_CLIENT");
			if (deviceModelName != "NX5100")
			{
				nx5100Head = module.Connectors.GetConnector(NX5100Connector);
			}
			
			// With no connector or no diagnostic-range parameter the range stays 0 and no
			// diagnostic variable is made. int.Parse throws FormatException on a non-numeric
			// value, and UpdateMappings does not catch that type.
			if ((nx5100Head != null) && nx5100Head.HostParameterSet.Contains(UpdateClientIoMappings.DiagRangeParameterId))
			{
				nx5100HeadDiag = int.Parse(nx5100Head.HostParameterSet.GetParameter(UpdateClientIoMappings.DiagRangeParameterId).Value);
			}

			if (nx5100HeadDiag > 0)
			{
				string moduleHeaderName = string.Format(CultureInfo.InvariantCulture, "// {0} - Diagnostics", deviceModelName);
				// The header is written only for a new module and only when it differs from the
				// last header; two modules of the same model with no other header between them
				// share one header.
				if (_headerChange.SetValue(moduleHeaderName) && isNewModule)
				{
					_declarations.Add(new[] {moduleHeaderName});
				}
				string variableName = variableNamePrefix + "Diagnostic";
				// The diagnostic block is a single variable sized by the range. A range of 4
				// declares ARRAY [0..3] OF WORD and moves the Diagnostic offset from 20001 to
				// 20005.
				AddVariable(variableName, null, "WORD", nx5100HeadDiag, ModbusAllocation.Diagnostic, isNewModule);
			}
			#endregion

			// The head contributes only its diagnostic block; channel variables come from the
			// other modules.
			if (deviceModelName == "NX5100")
			{
				return;
			}
			#region Name Configuration

			string variableType = string.Empty;
			string type = string.Empty;
			ChannelType mapping = ChannelType.None;
			int analogCount = 0;
			List<string> listVariableName = new List<string>();
			// bool.Parse accepts only True or False in any case, so another value in any of these
			// three parameters raises FormatException and ends the run.
			bool isDigital = bool.Parse(module.Connectors.GetConnector(NX5100Connector).HostParameterSet.GetParameter(UpdateClientIoMappings.IsDigitalModuleParameterId).Value);
			bool isMixed = bool.Parse(module.Connectors.GetConnector(NX5100Connector).HostParameterSet.GetParameter(UpdateClientIoMappings.IsMixedModuleParameterId).Value);
			bool isInput = bool.Parse(module.Connectors.GetConnector(NX5100Connector).HostParameterSet.GetParameter(UpdateClientIoMappings.IsInputModuleParameterId).Value);

			if (isInput)
			{
				type = "Inputs";
				mapping = ChannelType.Input;
			}
			else
			{
				type = "Outputs";
				mapping = ChannelType.Output;
			}

			// Digital modules get a single WORD named after their direction, and analog modules
			// get one INT per channel. When isMixed is true none of the four cases match, the list
			// stays empty and only the header below is emitted.
			if (isDigital && isInput && !isMixed)
			{
				listVariableName.Add("Digital Inputs");
				variableType = "WORD";
			}

			if (isDigital && !isInput && !isMixed)
			{
				listVariableName.Add("Digital Outputs");
				variableType = "WORD";
			}

			// The channel count comes from the inputs-number parameter; a count of 0 adds no
			// names.
			if (!isDigital && isInput && !isMixed)
			{
				variableType = "INT";
				analogCount = int.Parse(module.Connectors.GetConnector(NX5100Connector).HostParameterSet.GetParameter(UpdateClientIoMappings.InputsNumberParameterId).Value);
				for (int i = 0; i < analogCount; i++)
				{
					// Indexes below 10 get a leading zero: channel 3 becomes Analog Input 03,
					// while channel 12 stays Analog Input 12.
					if (i < 10)
					{
						listVariableName.Add(string.Format("Analog Input 0{0}", i));
					}
					else
					{
						listVariableName.Add(string.Format("Analog Input {0}", i));
					}
				}
			}

			if (!isDigital && !isInput && !isMixed)
			{
				variableType = "INT";
				analogCount = int.Parse(module.Connectors.GetConnector(NX5100Connector).HostParameterSet.GetParameter(UpdateClientIoMappings.InputsNumberParameterId).Value);
				for (int i = 0; i < analogCount; i++)
				{
					if (i < 10)
					{
						listVariableName.Add(string.Format("Analog Output 0{0}", i));
					}
					else
					{
						listVariableName.Add(string.Format("Analog Output {0}", i));
					}
				}
			}

			#endregion
			#region Addresses

			// The header text names the model and direction, for example // NX1001 - Inputs, and
			// goes through the same change test as the diagnostic header.
			string moduleHeaderNameios = string.Format(CultureInfo.InvariantCulture, "// {0} - {1}", deviceModelName, type);
			if (_headerChange.SetValue(moduleHeaderNameios) && isNewModule)
			{
				_declarations.Add(new[] { moduleHeaderNameios });
			}

			foreach (string modName in listVariableName)
			{
				// The prefix already ends in an underscore, and spaces and hyphens become
				// underscores. Slot 2, NX1001 and Digital Inputs give
				// SLOT02_NX1001__Digital_Inputs before the loop below.
				string variableNameio = string.Format(CultureInfo.InvariantCulture, "{0}_{1}", variableNamePrefix, modName).Replace("-", "_").Replace(" ", "_");
				// A single Replace pass turns three underscores into two, so it is repeated until
				// no double underscore remains; the example becomes SLOT02_NX1001_Digital_Inputs.
				for (; variableNameio.IndexOf("__", StringComparison.OrdinalIgnoreCase) >= 0; variableNameio = variableNameio.Replace("__", "_"))					
				{}
				// No address means no AT clause. Each channel is a scalar, so count 1 advances the
				// Input or Output offset by one register for WORD or INT.
				AddVariable(variableNameio, string.Empty, variableType, 1, _modbusAllocations[mapping], isNewModule);
			}

			#endregion
			#endregion
		}
		/// <summary>
		/// Turns the collected rows into GVL text and binds the mappings. It must run once, after
		/// every GetVariableMapping call, because the padding widths and the mapping list are only
		/// final at that point.
		/// </summary>
		public void DeclareVariables(IProject project)
		{
			var namesBuilder = new List<string>();
			foreach (var array in _declarations)
			{
				// A variable row becomes a tab, the padded name, a space, the padded address, a
				// tab, a colon and the type. With widths 28 and 0 the address column is empty and
				// every colon lines up.
				if (array.Length > 1)
				{
					namesBuilder.Add(string.Format(
									CultureInfo.InvariantCulture,
									"\t{0} {1}\t: {2};",
									array[0].PadRight(_maxVarNameLength),
									array[1].PadRight(_maxVarAddressLength),
									array[2]));
				}
				else if (array.Length == 1)
				{
					// Header rows are prefixed by a newline, so each group of variables is set off
					// by a blank line.
					namesBuilder.Add(string.Format(
									 CultureInfo.InvariantCulture,
									 "\n\t{0}",
									 array[0]));
				}
				else if (array.Length == 0)
				{
					namesBuilder.Add(string.Empty);
				}
			}

			// Creates the GVL if it is absent; otherwise the new lines are inserted into its
			// existing text.
			ForceUpdateObject(project, MappedGvlGuid, MappedGvlName, namesBuilder);

			var primaryProjectHandle = project.Handle;
			var nx5100MetaObjectStub = SystemInstances.ObjectMgr.GetAllDevicesAsStub(primaryProjectHandle, "1026 F012", "1").FirstOrDefault();
			// Modules are bound below from _mappedModules, in the order their mappings were
			// added, so the i-th mapping group goes to the i-th recorded module.
			// The groups come out in the order mappings were added, one group per run of equal
			// 13-character prefixes.
			var deviceMappings = SplitMappings(_mappings);

			// Only modules that produced mappings are recorded, one per group.
			for (var i = 0; i < _mappedModules.Count; i++)
			{
				AddMappings(nx5100MetaObjectStub.ObjectGuid, deviceMappings.ElementAt(i), _mappedModules[i].MetaObject);
			}
		}

		/// <summary>
		/// Derives request bindings for the head from the mapping bindings already saved under it
		/// or its direct children, summing their sizes by address range. The ranges match the
		/// Generator offsets, which start at 1, 10001 and 20001.
		/// </summary>
		public void AddRequestMappings(IMetaObject metaObject)
		{
			var deviceGuid = metaObject.ObjectGuid;
			var projectHandle = SystemInstances.Engine.Projects.PrimaryProject.Handle;
			// The adapter has to know every binding type for LoadDevices to return it; request and
			// base bindings are then dropped by the filter on type names ending in MappingBinding.
			var existMappings = new DeviceAdapter();
			existMappings.AddDeviceBindType(typeof(ModbusClientNX5100Binding));
			existMappings.AddDeviceBindType(typeof(ModbusClientNX5100MappingBinding));
			existMappings.AddDeviceBindType(typeof(ModbusClientNX1001MappingBinding));
			existMappings.AddDeviceBindType(typeof(ModbusClientNX2001MappingBinding));
			existMappings.AddDeviceBindType(typeof(ModbusClientNX6000MappingBinding));
			existMappings.AddDeviceBindType(typeof(ModbusClientNX6100MappingBinding));
			existMappings.AddDeviceBindType(typeof(ModbusClientNX5100RequestBinding));
			var devicesFromProject = existMappings.LoadDevices(projectHandle, true, false)
													.ToList()
													.Where(device => (device.MetaObject.ParentObjectGuid == deviceGuid || device.MetaObject.ObjectGuid == deviceGuid) &&
																	 device.GetType().ToString().EndsWith("MappingBinding", StringComparison.Ordinal));
			// With no mapping bindings there is nothing to request, and nothing is saved.
			var firstBinding = devicesFromProject.FirstOrDefault();
			if (firstBinding == null)
			{
				return;
			}
			// Properties are looked up by name on the first binding's type and read from each
			// binding, and the casts below need int values for DataStartAddress and DataSize.
			var propertyDescriptor = TypeDescriptor.GetProperties(firstBinding.GetType());

			var modbusBitsSize = 0;
			var modbusRegistersSize = 0;
			var modbusDiagnosticsSize = 0;

			foreach (var device in devicesFromProject)
			{
				var dataStartAddress = (int) propertyDescriptor["DataStartAddress"].GetValue(device);
				var dataSize = (int) propertyDescriptor["DataSize"].GetValue(device);

				// For example, bindings at 1 and 2 with size 1, at 10001 with size 1 and at 20001
				// with size 4 give bits 2, registers 1 and diagnostics 4.
				if (dataStartAddress > 20000)
				{
					modbusDiagnosticsSize += dataSize;
				}
				else if (dataStartAddress > 10000)
				{
					modbusRegistersSize += dataSize;
				}
				else
				{
					modbusBitsSize += dataSize;
				}
			}

			// Only nonzero totals produce a request; each request covers its whole range from the
			// fixed start address, with a polling value of 100.
			var modbusMappings = new List<IDeviceBinding>();
			if (modbusDiagnosticsSize != 0)
			{
				// Diagnostics are read with FC04 starting at 20001, and the write range is left at
				// size 1 from address 1.
				var inputRequest = Activator.CreateInstance(typeof(ModbusClientNX5100RequestBinding)) as BaseRequestBinding;
				inputRequest.SetDeviceBinding(metaObject);
				inputRequest.FunctionCode = ModbusFunction.FC04;
				inputRequest.Polling = 100;
				inputRequest.WriteDataSize = 1;
				inputRequest.WriteDataStartAddress = 1;
				inputRequest.ReadDataStartAddress = 20001;
				inputRequest.ReadDataSize = modbusDiagnosticsSize;
				modbusMappings.Add(inputRequest);
			}

			if (modbusRegistersSize != 0)
			{
				// Output values are written with FC16 starting at 10001, sized by the summed
				// output mappings, and the read range is set to size 1 from address 1.
				var holdingRegister = Activator.CreateInstance(typeof(ModbusClientNX5100RequestBinding)) as BaseRequestBinding;
				holdingRegister.SetDeviceBinding(metaObject);
				holdingRegister.FunctionCode = ModbusFunction.FC16;
				holdingRegister.Polling = 100;
				holdingRegister.WriteDataSize = modbusRegistersSize;
				holdingRegister.WriteDataStartAddress = 10001;
				holdingRegister.ReadDataStartAddress = 1;
				holdingRegister.ReadDataSize = 1;
				modbusMappings.Add(holdingRegister);
			}

			if (modbusBitsSize != 0)
			{
				// Inputs are read with FC04 starting at address 1, sized by the summed input
				// mappings.
				var inputBit = Activator.CreateInstance(typeof(ModbusClientNX5100RequestBinding)) as BaseRequestBinding;
				inputBit.SetDeviceBinding(metaObject);
				inputBit.FunctionCode = ModbusFunction.FC04;
				inputBit.Polling = 100;
				inputBit.WriteDataSize = 1;
				inputBit.WriteDataStartAddress = 1;
				inputBit.ReadDataStartAddress = 1;
				inputBit.ReadDataSize = modbusBitsSize;
				modbusMappings.Add(inputBit);
			}

			// Requests are saved only while the head has no NX5100 request binding, so later runs
			// neither add nor resize them, even when the mapping sizes change.
			if (!existMappings.LoadDevices(metaObject).Where(mapping => mapping.GetType().Equals(typeof(ModbusClientNX5100RequestBinding))).Any())
			{
				existMappings.SaveDevices(modbusMappings);	
			}
		}

		#endregion

		/// <summary>
		/// Number of 16-bit Modbus registers one value of the given IEC type occupies; AddVariable
		/// multiplies it by the element count to advance the address.
		/// </summary>
		private static int GetHoldingRegisterCount(string variableType)
		{
			switch (variableType)
			{
				case "INT":
				case "UINT":
				case "WORD":
					return 1;
				case "DINT":
				case "UDINT":
				case "DWORD":
				case "REAL":
					return 2;
				case "LINT":
				case "ULINT":
				case "LWORD":
				case "LREAL":
					return 4;
				// Unlisted types such as BOOL count as 0, so the next variable in that range
				// reuses the same address.
				default:
					return 0;
			}
		}

		/// <summary>
		/// Saves one mapping binding per entry under the module, using the binding type chosen from
		/// the first six characters of the module name.
		/// </summary>
		private static void AddMappings(Guid modbusNX5100Guid, List<ModbusClientMapping> mappings, IMetaObject metaObject)
		{
			var modbusMappings = new DeviceAdapter();
			modbusMappings.AddDeviceBindType(typeof(ModbusClientNX5100Binding));

			// For example, a module named NX1001 plus any suffix selects
			// ModbusClientNX1001MappingBinding.
			string moduleName = new String(metaObject.Name.Take(6).ToArray());
			Type mapBinding = UpdateClientIoMappings.GetMappingBindingType(moduleName);

			// For the head, request bindings are also registered, so that an existing request
			// binding counts in the check below and blocks the save.
			if (moduleName == "NX5100")
			{
				modbusMappings.AddDeviceBindType(typeof(ModbusClientNX5100RequestBinding));
			}

			modbusMappings.AddDeviceBindType(mapBinding);

			var deviceBindings = new List<IDeviceBinding>();
			foreach (var mapping in mappings)
			{
				var nx5100MappingMetaObject = Activator.CreateInstance(mapBinding) as BaseMappingBinding;
				nx5100MappingMetaObject.SetDeviceBinding(metaObject);
				nx5100MappingMetaObject.ValueVariable = mapping.VarName;
				nx5100MappingMetaObject.DataStartAddress = mapping.SlaveAddress;
				nx5100MappingMetaObject.DataType = mapping.ModbusDataType;
				deviceBindings.Add(nx5100MappingMetaObject);
			}

			var mappingDevices = modbusMappings.LoadDevices(metaObject);
            // Bindings are written only when the module has none or only its base
            // ModbusClientNX5100Binding, the same test GetNewDevices uses, so existing mappings
            // are left as they are.
            if (mappingDevices.Count() == 0 || (mappingDevices.Count() == 1 && mappingDevices.First().GetType().Equals(typeof(ModbusClientNX5100Binding))))
            {
                modbusMappings.SaveDevices(deviceBindings);
            }
        }

		/// <summary>
		/// Cuts the mapping list into runs of consecutive entries that share a 13-character name
		/// prefix. For example, SLOT00_NX5100_Diagnostic, SLOT02_NX1001_Digital_Inputs and two
		/// SLOT03_NX6000 channels give groups of 1, 1 and 2.
		/// </summary>
		private static List<List<ModbusClientMapping>> SplitMappings(List<ModbusClientMapping> mappings)
		{
			var moduleName = string.Empty;
			var splitMappings = new List<List<ModbusClientMapping>>();
			var listMappings = new List<ModbusClientMapping>();

			foreach (var mapping in mappings)
			{
				// Thirteen characters cover SLOTnn_ plus a six-character model, such as
				// SLOT02_NX1001, so two modules of the same model are told apart by their slot
				// digits.
				var name = new String(mapping.VarName.Take(13).ToArray());
				if (string.IsNullOrEmpty(moduleName))
				{
					moduleName = name;
					listMappings.Add(mapping);
				}
				else if (moduleName == name)
				{
					listMappings.Add(mapping);
				}
				else
				{
					splitMappings.Add(listMappings);
					listMappings = new List<ModbusClientMapping>();
					moduleName = name;
					listMappings.Add(mapping);
				}

				// The open group is added when the element at the last index is processed; an
				// empty input gives an empty result.
				if (mappings.IndexOf(mapping).Equals(mappings.Count - 1))
				{
					splitMappings.Add(listMappings);
				}
			}

			return splitMappings;
		}

		/// <summary>
		/// Records one declaration row and one Modbus mapping entry, and moves the allocation's
		/// next free address. A name equal, ignoring case, to the name of the previous call is
		/// skipped entirely, with no row, no mapping and no address step.
		/// </summary>
		private void AddVariable(string variableName, string variableAddress, string baseType, int count, ModbusAllocation modbusAllocation, bool isNewDevice)
		{
			if (_variableNameChange.SetValue(variableName))
			{
				// The AT prefix is added only for a non-empty address; both calls in this class
				// pass none, so the address column stays empty.
				variableAddress = !string.IsNullOrEmpty(variableAddress) ? "AT " + variableAddress : string.Empty;
				_maxVarNameLength = Math.Max(_maxVarNameLength, variableName.Length);
				_maxVarAddressLength = Math.Max(_maxVarAddressLength, variableAddress.Length);

				// A count above 1 becomes an array: count 4 of WORD gives ARRAY [0..3] OF WORD,
				// while count 1 gives plain WORD.
				string name = (count > 1) ? string.Format(
													 CultureInfo.InvariantCulture,
													 "ARRAY [0..{0}] OF {1}",
													 count - 1,
													 baseType)
											: baseType;


				// Only new modules get a declaration row, but the mapping and the address step
				// below run for every module, so later modules get the same addresses whether or
				// not earlier ones are new.
				if (isNewDevice)
				{
					_declarations.Add(new[] {variableName, variableAddress, name});
				}

				string varName = variableName;
				int address = _modbusOffsets[modbusAllocation];
				// The Output allocation maps to holding registers; Input and Diagnostic both map
				// to input registers.
				ModbusDataType dataType = modbusAllocation.Equals(ModbusAllocation.Output) ? ModbusDataType.HoldingRegister : ModbusDataType.InputRegister;
				_mappings.Add(new ModbusClientMapping{VarName = varName, ModbusDataType = dataType, SlaveAddress = address});
				// A module is recorded on its first mapping only, which keeps _mappedModules in
				// the same order as the groups SplitMappings builds.
				if (!_mappedModules.Contains(_currentModule))
				{
					_mappedModules.Add(_currentModule);
				}
				// For example, a WORD with count 1 on Output moves 10001 to 10002, and an INT
				// array of 4 on Input moves 1 to 5.
				_modbusOffsets[modbusAllocation] += GetHoldingRegisterCount(baseType) * count;
			}
		}
	}
		#endregion

		#region Constants

		public const string MappedGvlName = "IoModbusMapped";
		public const string ModbusDeviceName = "ModbusNX5100Device";
		public const string ModbusSymbolClientName = "SymbolClientNX5100";
		public const string ModbusNX5100DeviceID = "1";
		/// <summary>
		/// Host parameter ids read from each module's NX5100 connector by the generator and by the
		/// slot calculations.
		/// </summary>
		public const long IsDigitalModuleParameterId = 2147488051L;
		public const long IsMixedModuleParameterId = 2147488052L;
		public const long IsInputModuleParameterId = 2147488053L;
		public const long ModuleSizeParameterId = 2147488054L;
		public const long DiagRangeParameterId = 2147488055L;
		public const long InputsNumberParameterId = 2147488056L;
		public const string NX5100Connector = "Nexto.NX5100_DEVICE";
		private const string GlobalGvlName = "IoModbusGlobal";
		private const string MainTaskIntervalUnit = "ms";
		private const string GlobalGvlContent = "\r\n\t\t\tVAR_GLOBAL \r\n\t\t\t\tHeadMbusMappedDiagUpdate: UpdateDiagsToMODBUS; \r\n\t\t\tEND_VAR";

		public static readonly Guid MappedGvlGuid = new Guid("6b90785d-f31c-4208-94d2-cb43e276035c");
		public static readonly Guid ModbusDeviceGuid = new Guid("212534c7-6a29-4c89-bf9d-e9c32ac31547");
		public static readonly Guid ModbusSymbolClientGuid = new Guid("65b96a08-3eaa-4937-8e53-f0487d7aa233");
		public static readonly Guid StructuredText = new Guid("{cc393387-a21c-4f68-a3e3-84c36951965d}");
		private static readonly Guid GlobalGvlGuid = new Guid("0f9b8cfb-9da6-40f7-8e5b-e05ef2fe513a");

		#endregion

		#region internal Fields

		/// <summary>
		/// Set when CreateNX5100Project starts and cleared after an application login, so the
		/// prompt and the script run at most once until then, even when the user declines.
		/// </summary>
		private static bool RunningNX5100Project;

		/// <summary>
		/// Modules that GetNewDevices found without mapping bindings. Generator reads it to decide
		/// what to declare, and UpdateAllIoMappings clears it at the end of a run.
		/// </summary>
		private static List<IDeviceObject> _devices = new List<IDeviceObject>();

		#endregion

		#region Public Properties

		public static UpdateClientIoMappings Instance { get; private set; }

		public static bool IsUpdating { get; private set; }

		#endregion

		/// <summary>
		/// Subscribes the generation steps to compile and login events and records the component's
		/// registered instance.
		/// </summary>
		public void OnAllSystemInstancesAvailable()
		{
			//register event for compilation
			ComponentManager.Singleton.GetSystemInstance<IEventManager>().BeforeCompile += (s, e) =>
			{
				GenerateRequestMapping();
			};
			SystemInstances.OnlineMgr.BeforeDeviceLogin += (s, e) =>
			{
				GenerateRequestMapping();
			};

			// ManagerModbusDevice copies the request bindings that GenerateRequestMapping creates,
			// and it is subscribed to the same two events after it.
			ComponentManager.Singleton.GetSystemInstance<IEventManager>().BeforeCompile += (s, e) =>
			{
				ManagerModbusDevice();
			};
			SystemInstances.OnlineMgr.BeforeDeviceLogin += (s, e) =>
			{
				ManagerModbusDevice();
			};
			SystemInstances.OnlineMgr.BeforeDeviceLogin += (s,e) =>
			{
				CreateNX5100Project();
			};
			// Resetting the flag here lets the next device login prompt for the NX5100 project
			// again.
			SystemInstances.OnlineMgr.AfterApplicationLogin += (s, e) => { RunningNX5100Project = false; };

			// Removing the head removes the Modbus client objects created for it.
			SystemInstances.ObjectMgr.ObjectRemoved += ObjectMgr_ObjectRemoved;

			Instance = ComponentManager.Singleton.GetSystemInstance<UpdateClientIoMappings>();
		}

		/// <summary>
		/// Runs a full mapping update on the primary project when it holds a device with the NX5100
		/// connector. An UpdateIoMappingsException becomes an error in the compile messages, any
		/// other exception propagates, and IsUpdating is reset in every case.
		/// </summary>
		public static void UpdateMappings()
		{
			var primaryProject = SystemInstances.Engine.Projects.PrimaryProject;
			if (primaryProject != null && HasModbusNX5100ClientDevice(primaryProject.Handle))
			{
				try
				{
					IsUpdating = true;
					UpdateAllIoMappings(primaryProject);
				}
				catch (UpdateIoMappingsException ex)
				{
					CompilationMessageStore.AddMessage(primaryProject.Handle, Guid.Empty, Severity.Error, ex.Message);
				}
				finally
				{
					IsUpdating = false;
				}
			}
		}

		/// <summary>
		/// Performs one complete generation pass: marks new modules, collects the head and modules
		/// into a Generator, writes the GVL and bindings, and then clears _devices.
		/// </summary>
		private static void UpdateAllIoMappings(IProject project)
		{
			var generator = new Generator();
			// Selects devices with the connector whose name starts with NX5100, meaning the head;
			// the query is deferred and runs at First() below.
			var modules = CoDeSysDeviceHelper.GetDevicesByCategory(project.Handle, 43112)
												  .Select(device => new { device, nx5100Connector = device.Connectors.GetConnector(NX5100Connector) })
												  .Where(a => a.nx5100Connector != null && a.device.DeviceInfo.Name.StartsWith("NX5100", StringComparison.Ordinal))
												  .Select(a => a.device);
			
			// Must run before the first GetVariableMapping, because that method reads _devices.
			// The head is processed next at slot 0, and First() throws when no device name starts
			// with NX5100.
			GetNewDevices();

			// Create Head GVL
			generator.GetVariableMapping("NX5100", project.Handle, modules.First(), 0);

			var devices = CoDeSysDeviceHelper.GetDevicesByCategory(project.Handle, 43112)
												  .Select(device => new { device, nx5100Connector = device.Connectors.GetConnector(NX5100Connector) })
												  .Where(a => a.nx5100Connector != null && !a.device.DeviceInfo.Name.StartsWith("NX5100", StringComparison.Ordinal))
												  .Select(a => a.device);

			// Module slots start at 2 and advance by each module's size parameter: sizes 1, 1 and
			// 2 place modules at slots 2, 3 and 4.
			var subslot = 2;
			foreach (var modular in devices)
			{
				var nx5100Module = modular.Connectors.GetConnector(NX5100Connector);
				// Modules without the size parameter are skipped and take no slot.
				if (nx5100Module != null && nx5100Module.HostParameterSet.Contains(UpdateClientIoMappings.ModuleSizeParameterId))
				{
					// Create Module GVL
					generator.GetVariableMapping(modular.DeviceInfo.Name.Substring(0, 6), project.Handle, modular, subslot);
					subslot += int.Parse(nx5100Module.HostParameterSet.GetParameter(UpdateClientIoMappings.ModuleSizeParameterId).Value);
				}
			}

			// Get Mapping
			generator.DeclareVariables(project);

			//clear temporary list
			_devices.Clear();
		}

		/// <summary>
		/// Records in _devices every connector device that has no bindings yet, or only its base
		/// ModbusClientNX5100Binding; only those modules get declarations in the GVL.
		/// </summary>
		private static void GetNewDevices()
		{
			var devices = CoDeSysDeviceHelper.GetDevicesByCategory(SystemInstances.Engine.Projects.PrimaryProject.Handle, 43112)
							  .Select(device => new { device, nx5100Connector = device.Connectors.GetConnector(NX5100Connector) })
							  .Where(a => a.nx5100Connector != null)
							  .Select(a => a.device);

			foreach (var device in devices)
			{
				var deviceMetaObject = device.MetaObject;
				var deviceAdapter = new DeviceAdapter();
				deviceAdapter.AddDeviceBindType(typeof(ModbusClientNX5100Binding));

				string moduleName = new String(deviceMetaObject.Name.Take(6).ToArray());
				Type mapType = GetMappingBindingType(moduleName);

				if (moduleName == "NX5100")
				{
					deviceAdapter.AddDeviceBindType(typeof(ModbusClientNX5100RequestBinding));
				}

				deviceAdapter.AddDeviceBindType(mapType);
				var devicesFromProject = deviceAdapter.LoadDevices(deviceMetaObject);

				// Request bindings on the head count as existing bindings here, so once requests
				// are saved the head is no longer treated as new.
				if (devicesFromProject.Count() == 0 || (devicesFromProject.Count() == 1 && devicesFromProject.First().GetType().Equals(typeof(ModbusClientNX5100Binding))))
				{
					_devices.Add(device);
				}
			}
		}

		/// <summary>
		/// Updates the specified IEC code.
		/// </summary>
		/// <param name="content">The content.</param>
		private static bool SetVarDeclContent(IVarDeclObject varDeclObject, string content)
		{
			// Writes the content only when it differs by ordinal comparison; the return value
			// tells ForceUpdateObject whether anything changed.
			var doc = ((ITextVarDeclObject)varDeclObject).TextDocument;
			if (String.CompareOrdinal(doc.Text, content) == 0)
				return false;
			doc.Text = content;
			return true;
		}

		/// <summary>
		/// Inserts newVariables just before the first END_VAR. VAR_GLOBAL, A : INT;, END_VAR plus
		/// the line B : WORD; gives the same text with B placed above END_VAR. With no END_VAR it
		/// returns an empty string, which the caller treats as no change.
		/// </summary>
		private static string AddNewVariablesToContent(string content, string newVariables)
		{
			int lastEndVarIndex = content.IndexOf("END_VAR", 0, StringComparison.Ordinal);

			if (lastEndVarIndex != -1)
			{
				int lenthg = content.Length - lastEndVarIndex;
				var firstPart = content.Substring(0, lastEndVarIndex);
				var lastPart = content.Substring(lastEndVarIndex, lenthg);
				return string.Format("{0}{1}{2}", firstPart, newVariables, lastPart);
			}
			return string.Empty;
		}

		/// <summary>
		/// Forces update of a given GVL
		/// </summary>
		private static void ForceUpdateObject(IProject project, Guid objectGuid, string objectName, List<string> contentBuilder)
		{
			// Bundles the GVL object type, its factory guid and the accessor for its declaration
			// part, so both branches below reach the text the same way.
			var objectFactory = new
			{
				ObjectType = typeof(IGVLObject),
				FactoryGuid = ObjectGuids.GVLObjectFactoryGuid,
				GetVarDeclarations = new Func<IObject, IVarDeclObject>(obj => ((IGVLObject)obj).Interface)
			};
			// A new GVL gets the whole block: VAR_GLOBAL, the lines and END_VAR joined by LF, with
			// any CRLF reduced to LF.
			var currentContent = new List<string> {"VAR_GLOBAL"};
			currentContent.AddRange(contentBuilder);
			currentContent.Add("END_VAR");
			string currentText = string.Join("\n", currentContent);
			currentText = currentText.Replace("\r\n", "\n");
			IObject gvl;
			// A missing GVL is created with that text, added to the active application under the
			// fixed guid and name, and then reported to its factory.
			if (!SystemInstances.ObjectMgr.ExistsObject(project.Handle, objectGuid))
			{
				var factory = SystemInstances.ObjectMgr.ObjectFactoryManager.GetFactory(objectFactory.FactoryGuid);
				gvl = factory.Create();
				SetVarDeclContent(objectFactory.GetVarDeclarations(gvl), currentText);
				SystemInstances.ObjectMgr.AddObject(project.Handle, project.ActiveApplication, objectGuid, gvl, objectName, -1);
				factory.ObjectCreated(project.Handle, objectGuid);
			}
			else
			{
				// An existing GVL keeps its text, and only the new lines go before its first
				// END_VAR, so declarations build up across runs and only new modules add any.
				var objectGvl = SystemInstances.ObjectMgr.GetMetaObjectStub(project.Handle, objectGuid).ToObject<IGVLObject>(true);
				var oldContent = ((ITextVarDeclObject)objectFactory.GetVarDeclarations(objectGvl)).TextDocument.Text;

				string newVariables = string.Join("\n", contentBuilder);
				newVariables = string.Format("{0}\n", newVariables);
				string newContent = AddNewVariablesToContent(oldContent, newVariables);

				bool changed = false;
				if (!string.IsNullOrEmpty(newContent))
				{
					changed = SetVarDeclContent(objectFactory.GetVarDeclarations(objectGvl), newContent);
				}
				// The object is saved in either case, with the flag telling whether its text
				// changed.
				objectGvl.MetaObject.Save(changed);
			}
		}

		/// <summary>
		/// Same guard and error handling as UpdateMappings, but it only derives request bindings
		/// for the head from the mappings already saved.
		/// </summary>
		private static void GenerateRequestMapping()
		{
			var primaryProject = SystemInstances.Engine.Projects.PrimaryProject;
			if (primaryProject != null && HasModbusNX5100ClientDevice(primaryProject.Handle))
			{
				try
				{
					IsUpdating = true;
					var generator = new Generator();
					var modules = CoDeSysDeviceHelper.GetDevicesByCategory(primaryProject.Handle, 43112)
													  .Select(device => new { device, nx5100Connector = device.Connectors.GetConnector(NX5100Connector) })
													  .Where(a => a.nx5100Connector != null && a.device.DeviceInfo.Name.StartsWith("NX5100", StringComparison.Ordinal))
													  .Select(a => a.device);

					// The Generator is created only to call AddRequestMappings; none of its
					// collected state is involved.
					generator.AddRequestMappings(modules.FirstOrDefault().MetaObject);
				}
				catch (UpdateIoMappingsException ex)
				{
					CompilationMessageStore.AddMessage(primaryProject.Handle, Guid.Empty, Severity.Error, ex.Message);
				}
				finally
				{
					IsUpdating = false;
				}
			}
		}
		
		/// <summary>
		/// Get the allocation of mapped variables on ModbusTCP
		/// </summary>
		private static void ManagerModbusDevice()
		{
			// Mirrors all NX5100 bindings and some settings onto a separate Modbus client device,
			// creating that device first when it is missing.
			var project = SystemInstances.Engine.Projects.PrimaryProject;
			if (project != null)
			{
				var modbusDevice = project.Handle.GetDevice(ModbusDeviceGuid);
				// Takes the first category 43112 device that carries the connector, which may be
				// the head or a module.
				var nx5100Device = CoDeSysDeviceHelper.GetDevicesByCategory(project.Handle, 43112)
												 .Where(dev => dev.Connectors.GetConnector(NX5100Connector) != null)
												 .FirstOrDefault();

				if (nx5100Device != null && modbusDevice == null)
				{
					// The symbol client is created under the parent of this device's parent, and
					// the Modbus device under the symbol client, both with fixed guids so later
					// runs find them.
					var gatewayDevice = project.Handle.GetDevice(nx5100Device.MetaObject.ParentObjectGuid);
					var modbusDeviceIdentification = CoDeSysDeviceHelper.GetNewestDeviceDescription(43112, "1026 F012").DeviceIdentification;
					CoDeSysDeviceHelper.CreateAndAddDeviceToProject(project.Handle, gatewayDevice.MetaObject.ParentObjectGuid, modbusDeviceIdentification, UpdateClientIoMappings.ModbusSymbolClientName, ModbusSymbolClientGuid);
					// The module identification reuses the version of the found device.
					var moduleIdentification = ComponentManager.Singleton.InstanceFactory.TryGetSystemInstance<_3S.ElreVia.DeviceObject.IDeviceRepository>().CreateModuleIdentification(43112, "1026 F012", nx5100Device.DeviceIdentification.Version, "0");
					CoDeSysDeviceHelper.CreateAndAddDeviceToProject(project.Handle, ModbusSymbolClientGuid, moduleIdentification, UpdateClientIoMappings.ModbusDeviceName, ModbusDeviceGuid);
					modbusDevice = project.Handle.GetDevice(ModbusDeviceGuid);
				}

				// Bindings are gathered from every connector device with the same adapter setup as
				// GetNewDevices, so request bindings are included only for the head.
				if (nx5100Device != null && modbusDevice != null)
				{
					var nx5100Devices = CoDeSysDeviceHelper.GetDevicesByCategory(project.Handle, 43112)
													  .Select(device => new { device, nx5100Connector = device.Connectors.GetConnector(NX5100Connector) })
													  .Where(a => a.nx5100Connector != null)
													  .Select(a => a.device);

					var devices = new List<IDeviceBinding>();
					foreach (var device in nx5100Devices)
					{
						var deviceMetaObject = device.MetaObject;
						var deviceAdapter = new DeviceAdapter();
						deviceAdapter.AddDeviceBindType(typeof(ModbusClientNX5100Binding));

						string moduleName = new String(deviceMetaObject.Name.Take(6).ToArray());
						Type mapType = GetMappingBindingType(moduleName);

						if (moduleName == "NX5100")
						{
							deviceAdapter.AddDeviceBindType(typeof(ModbusClientNX5100RequestBinding));
						}

						deviceAdapter.AddDeviceBindType(mapType);
						devices.AddRange(deviceAdapter.LoadDevices(deviceMetaObject));
                    }

					// Mapping bindings copy AccessName into ValueVariable, together with start
					// address and data type; request bindings copy the function code, polling and
					// both ranges. A binding that is neither kind is skipped.
					if (devices.Count() != 0)
					{
						var mappings = new List<IDeviceBinding>();
						foreach (var mapping in devices)
						{
							var nx5100MetaObject = modbusDevice.MetaObject;
							var mbClientMappings = mapping as BaseMappingBinding;
							var mbClientRequests = mapping as BaseRequestBinding;

							if (mbClientMappings != null)
							{
								var mbClientMapping = Activator.CreateInstance(typeof(ModbusClientDeviceMappingBinding)) as BaseMappingBinding;
								mbClientMapping.SetDeviceBinding(nx5100MetaObject);
								mbClientMapping.ValueVariable = mbClientMappings.AccessName;
								mbClientMapping.DataStartAddress = mbClientMappings.DataStartAddress;
								mbClientMapping.DataType = mbClientMappings.DataType;
								mappings.Add(mbClientMapping);
							}

							if (mbClientRequests != null)
							{
								var mbClientRequest = Activator.CreateInstance(typeof(ModbusClientDeviceRequestBinding)) as BaseRequestBinding;
								mbClientRequest.SetDeviceBinding(nx5100MetaObject);
								mbClientRequest.FunctionCode = mbClientRequests.FunctionCode;
								mbClientRequest.Polling = mbClientRequests.Polling;
                                mbClientRequest.ReadDataStartAddress = mbClientRequests.ReadDataStartAddress;
                                mbClientRequest.ReadDataSize = mbClientRequests.ReadDataSize;
                                mbClientRequest.WriteDataSize = mbClientRequests.WriteDataSize;
								mbClientRequest.WriteDataStartAddress = mbClientRequests.WriteDataStartAddress;
								mappings.Add(mbClientRequest);
							}
						}

						var mappingDevice = new DeviceAdapter();
						mappingDevice.AddDeviceBindType(typeof(ModbusClientDeviceBinding));
						mappingDevice.AddDeviceBindType(typeof(ModbusClientDeviceMappingBinding));
						mappingDevice.AddDeviceBindType(typeof(ModbusClientDeviceRequestBinding));
						// All copies are saved under the Modbus device in one call.
						mappingDevice.SaveDevices(mappings, SaveMode.Default, true);
					}

					// IP Config
					var parameterGateway = string.Empty;
					var parameterHost = string.Empty;
					var parameterMask = string.Empty;
					var parameterPort = string.Empty;

					// Copies the host parameters with Ids 0, 1, 3 and 4 to the same Ids on the
					// Modbus device. When an Id appears on several connectors the last one read
					// wins, and an Id that is not found copies an empty string.
					foreach (var connector in nx5100Device.Connectors)
					{
						foreach (IParameter parameter in connector.HostParameterSet)
						{
							if (parameter.Id == 3)
							{
								parameterMask = parameter.Value;
							}
							if (parameter.Id == 0)
							{
								parameterGateway = parameter.Value;
							}
							if (parameter.Id == 4)
							{
								parameterHost = parameter.Value;
							}
							if (parameter.Id == 1)
							{
								parameterPort = parameter.Value;
							}
						}
					}

					foreach (var connector in modbusDevice.Connectors)
					{
						foreach (IParameter parameter in connector.HostParameterSet)
						{
							if (parameter.Id == 3)
							{
								parameter.Value = parameterMask;
							}
							if (parameter.Id == 0)
							{
								parameter.Value = parameterGateway;
							}
							if (parameter.Id == 4)
							{
								parameter.Value = parameterHost;
							}
							if (parameter.Id == 1)
							{
								parameter.Value = parameterPort;
							}
						}
					}

					// rack is the parent of the found device, and gateway is fetched by the rack's
					// own object guid.
					var rack = project.Handle.GetDevice(nx5100Device.MetaObject.ParentObjectGuid);
					var gateway = project.Handle.GetDevice(((IObject)rack).MetaObject.ObjectGuid);
					var nx5100mb = project.Handle.GetDevice(ModbusSymbolClientGuid);

					var conMode = string.Empty;
					// The last parameter named Connection Mode wins; when none is found, the
					// symbol client receives an empty string.
					foreach (var connector in gateway.Connectors)
					{
						foreach (IParameter hostparameter in connector.HostParameterSet)
						{
							if (hostparameter.VisibleName == "Connection Mode")
							{
								conMode = hostparameter.Value;
							}
						}
					}

					foreach (var connector in nx5100mb.Connectors)
					{
						foreach (IParameter hostparameter in connector.HostParameterSet)
						{
							if (hostparameter.VisibleName == "Connection Mode")
							{
								hostparameter.Value = conMode;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// When the head is removed, the Modbus device and its symbol client are removed as well.
		/// </summary>
		private static void ObjectMgr_ObjectRemoved(object sender, ObjectRemovedEventArgs e)
		{
			var handle = SystemInstances.Engine.Projects.PrimaryProject.Handle;
            var device = e.MetaObject.Object as IDeviceObject;
            if (device != null)
            {
                var nx5100 = device.DeviceIdentification as IModuleIdentification;
                // Only a device whose module identification is 1026 F012 with module id 1 triggers
                // the cleanup.
                if (nx5100 != null && nx5100.Id == "1026 F012" && nx5100.ModuleId == "1")
                {
                    // Each removal is guarded by an existence check, so either object may already
                    // be gone without error.
                    if (SystemInstances.ObjectMgr.ExistsObject(handle, ModbusDeviceGuid))
                    {
                        SystemInstances.ObjectMgr.RemoveObject(handle, ModbusDeviceGuid);
                    }

                    if (SystemInstances.ObjectMgr.ExistsObject(handle, ModbusSymbolClientGuid))
                    {
                        SystemInstances.ObjectMgr.RemoveObject(handle, ModbusSymbolClientGuid);
                    }
                }
            }
		}

		/// <summary>
		/// Builds a Python script that creates a companion project, adds the modules and logs in,
		/// then runs it through a hidden new instance of the host executable.
		/// </summary>
		private static void CreateNX5100Project()
		{
			if (RunningNX5100Project)
			{
				return;
			}
			// The flag is set before the prompt, so a declined prompt also suppresses further
			// prompts until the next application login.
			RunningNX5100Project = true;

			var project = SystemInstances.Engine.Projects.PrimaryProject;
			if (project != null)
			{
				var nx5100Device = CoDeSysDeviceHelper.GetDevicesByCategory(project.Handle, 43112)
												 .Where(dev => dev.Connectors.GetConnector(NX5100Connector) != null)
												 .FirstOrDefault();
				
				if (nx5100Device != null)
				{
					if (VeltebexMessageBox.ShowQuestion("Do you want make login in Modbus Head?", MessageBoxButtons.YesNo) != DialogResult.Yes)
					{
						return;
					}

					// Slots follow the same rule as UpdateAllIoMappings, so the script places
					// modules where the GVL names say they are.
					var subslot = 2;
					var moduleList = new List<string>();
					var devices = CoDeSysDeviceHelper.GetDevicesByCategory(project.Handle, 43112)
													.Where(dev => dev.Connectors.GetConnector(NX5100Connector) != null &&
																dev != nx5100Device);
					
					// The script is written only when at least one device other than nx5100Device
					// carries the connector.
					if (devices.Count() > 0)
					{
						foreach (var modular in devices)
						{
							var nx5100Module = modular.Connectors.GetConnector(NX5100Connector);
							if (nx5100Module != null && nx5100Module.HostParameterSet.Contains(UpdateClientIoMappings.ModuleSizeParameterId))
							{
								// Each module adds three script lines that pass its model and
								// slot, for example arrayModule = 'NX1001', '2', to a host command
								// looked up by its guid.
								moduleList.Add(string.Format(CultureInfo.InvariantCulture, "arrayModule = '{0}', '{1}'", modular.DeviceInfo.Name.Substring(0, 6), subslot.ToString()));
								moduleList.Add("x = system.commands.Item[\"773E9882-B157-4640-A6A9-E362A5E391B4\"]");
								moduleList.Add("x.execute(arrayModule)\n");
								subslot += int.Parse(nx5100Module.HostParameterSet.GetParameter(UpdateClientIoMappings.ModuleSizeParameterId).Value);
							}
						}

						var script = new List<string> {"# coding=utf-8", "import os, sys\n"};
						var template = string.Empty;
						var transpant = StructuredText;
						var projectLanguage = ComponentManager.Singleton.CreateInstance<IImplementationObjectFactory>(transpant).Name;
						var machineProfile = CodeBase.Customization.Oem.GetString(CodeBase.Customization.Oem.Profiles.GetProfiles(name => CodeBase.Customization.Oem.Profiles.IsProfileKind(name, CodeBase.Customization.ProjectProfileKinds.Machine)).FirstOrDefault()?.Name);
						// The companion project sits next to the current one, so dir\Line.project
						// gives dir\LineNX5100.project.
						var nx5100Project = Path.GetDirectoryName(project.Path) + @"\" + Path.GetFileNameWithoutExtension(project.Path) + "NX5100.project";

						// The template depends on the final subslot, the next free slot: modules
						// of sizes 1, 1 and 2 end at 6 and select NX9000. Above 24 the template
						// stays empty.
						if (subslot <= 8)
						{
							template = "NX9000";
						}
						else if (subslot <= 12)
						{
							template = "NX9001";
						}
						else if (subslot <= 16)
						{
							template = "NX9002";
						}
						else if (subslot <= 24)
						{
							template = "NX9003";
						}

						// The project-creation command comes first in the script, followed by the
						// module commands and then the login command.
						script.Add(string.Format(CultureInfo.InvariantCulture, "arrayProj = '{0}', '{1}', '{2}', '{3}', '{4}'\n", "NX5100", template, EscapeScriptValue(machineProfile), EscapeScriptValue(projectLanguage), EscapeScriptValue(nx5100Project)));
						script.Add("x = system.commands.Item[\"30D37A32-3641-4763-8A45-A08A2CBE3377\"]");
						script.Add("x.execute(arrayProj)\n");
						
						script.AddRange(moduleList);
						
						// IP Config
						var parameterGateway = string.Empty;
						var parameterHost = string.Empty;
						var parameterMask = string.Empty;

						// Parameters with Ids 3, 8 and 9 are read here, a different set from the
						// one ManagerModbusDevice copies; the last connector holding an Id wins.
						foreach (var connector in nx5100Device.Connectors)
						{
							foreach (IParameter parameter in connector.HostParameterSet)
							{
								if (parameter.Id == 3)
								{
									parameterMask = parameter.Value;
								}
								if (parameter.Id == 8)
								{
									parameterGateway = parameter.Value;
								}
								if (parameter.Id == 9)
								{
									parameterHost = parameter.Value;
								}
							}
						}

						script.Add(string.Format(CultureInfo.InvariantCulture, "arrayLogin = '{0}', '{1}', '{2}'", EscapeScriptValue(parameterMask), EscapeScriptValue(parameterGateway), EscapeScriptValue(parameterHost)));
						script.Add("x = system.commands.Item[\"84ab308d-6e75-4419-b311-2fe42a76e534\"]");
						script.Add("x.execute(arrayLogin)\n");

						// The script goes to the temp folder under the project name plus
						// NX5100Script.py, and File.WriteAllLines overwrites any earlier file.
						var scriptPath = Path.GetTempPath() + @"\" + Path.GetFileNameWithoutExtension(project.Path) + "NX5100Script.py";
						File.WriteAllLines(scriptPath, script);

						var p = new Process();
						var startInfo = new ProcessStartInfo();
						startInfo.WindowStyle = ProcessWindowStyle.Hidden;
						// The process is started without waiting for it, so login continues while
						// the script runs.
						startInfo.FileName = Assembly.GetEntryAssembly().Location;
						startInfo.Arguments = "--runscript=\"" + scriptPath + "\"";
						p.StartInfo = startInfo;
						p.Start();
					}
				}
			}
		}

		private static string EscapeScriptValue(string value)
		{
			// Backslashes are doubled before quotes are escaped, so the backslash added for a
			// quote is not doubled: C:\a'b becomes C:\\a\'b. Null becomes an empty string.
			return value == null ? string.Empty : value.Replace("\\", "\\\\").Replace("'", "\\'");
		}

		/// <summary>
		/// Picks the mapping binding type for a six-character model name; any other name yields
		/// null.
		/// </summary>
		private static Type GetMappingBindingType(string moduleName)
		{
			Type mappingBindingType = null;
			switch (moduleName)
			{
				case "NX5100":
					mappingBindingType = typeof(ModbusClientNX5100MappingBinding);
					break;
				case "NX1001":
					mappingBindingType = typeof(ModbusClientNX1001MappingBinding);
					break;
				case "NX2001":
					mappingBindingType = typeof(ModbusClientNX2001MappingBinding);
					break;
				case "NX6000":
					mappingBindingType = typeof(ModbusClientNX6000MappingBinding);
					break;
				case "NX6100":
					mappingBindingType = typeof(ModbusClientNX6100MappingBinding);
					break;
			}
			return mappingBindingType;
		}

		/// <summary>
		/// Checks only for the connector, not for a name starting with NX5100, so a project with
		/// modules but no head still passes.
		/// </summary>
		private static bool HasModbusNX5100ClientDevice(int projectHandle)
		{
			foreach (var device in CoDeSysDeviceHelper.GetDevicesByCategory(projectHandle, 43112))
			{
				if (device.Connectors.GetConnector(NX5100Connector) != null)
				{
					return true;
				}
			}
			return false;
		}
	}
}
