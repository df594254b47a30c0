/*
 * Rebuilds the I/O simulator's mapping store from the primary project, but only while its active
 * application is logged in. The store is cleared first, so when the project is offline it ends up
 * empty. Two passes then append to that same store. The first pass covers the CPU's integrated
 * I/O, using the fixed channel tables in ChannelsMapping keyed by binding type. The second pass
 * covers the CPU and rack modules, using the mapping bindings, and reads analog type, range and
 * unit from the matching parameter bindings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.DeviceObject;
using CodeBase.DeviceBinding;
using Evsatro.Devices;
using Evsatro.Devices.ModuleBindings;
using Evsatro.Devices.ModuleBindings.CPUs;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Devices.ModuleBindings.Modules;
using Evsatro.Devices.Products;

namespace Evsatro.DiagramEditor.Plugin.IoSimulator
{
    public static class AddIoMappingsToStore
    {
		/// <summary>
		/// Describes one integrated I/O channel. PropertyName names the binding property that holds
		/// the analog channel type and is null for digital channels. Expression is
		/// "Variable.Channel", which gets prefixed with the integrated I/O GVL name to form the
		/// address.
		/// </summary>
		class ChannelMap
		{
			public ChannelMap(bool isInput,
				bool isDigital,
				string propertyName,
				string variableName,
				string channelName,
				string expression)
			{
				IsInput = isInput;
				IsDigital = isDigital;

				PropertyName = propertyName;
				VariableName = variableName;
				ChannelName = channelName;
				Expression = expression;
			}

			public bool IsInput { get; private set; }

			public bool IsDigital { get; private set; }

			public string PropertyName { get; private set; }

			public string VariableName { get; private set; }

			public string ChannelName { get; private set; }

			public string Expression { get; private set; }
		}

		public static void SetStoreIoMappings()
        {
			// The store is cleared before the online check, so the early return below leaves no
			// stale entries.
			ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IStoreIoSimulatorMapping>().Clear();

			// Get the active project and the application
			var project = SystemInstances.Engine.Projects.PrimaryProject;

			// Are we basically online?
			if (project == null || AP.OnlineMgr.GetApplication(project.ActiveApplication).IsLoggedIn == false)
				return;

			// Build mapping and parameters device adapters
			var mappingsDeviceAdapter = new DeviceAdapter(new Type[]
				{
					typeof(NX1001MappingBinding),
					typeof(NX1005MappingBinding),
					typeof(NX2001MappingBinding),
					typeof(NX2020MappingBinding),
					typeof(NX6000MappingBinding),
					typeof(NX6010MappingBinding),
					typeof(NX6020MappingBinding),
					typeof(NX6100MappingBinding),
					typeof(NJ1001MappingBinding),
					typeof(NJ1005MappingBinding),
					typeof(NJ1001MappingBinding),
					typeof(NJ1005MappingBinding),
					typeof(NJ2001MappingBinding),
					typeof(NJ6000MappingBinding),
					typeof(NJ6001MappingBinding),
					typeof(NJ6005MappingBinding),
					typeof(NJ6010MappingBinding),
					typeof(NJ6011MappingBinding),
					typeof(NJ6020MappingBinding),
					typeof(NJ6100MappingBinding),
					typeof(NJ6101MappingBinding),
				});

			// These bindings are loaded per analog module by AddIOs through
			// LoadDevices(MetaObject) to read each channel's type properties.
			var parametersDeviceAdapter = new DeviceAdapter(
				new Type[]
				{
					typeof(NX1001ParametersBinding),
					typeof(NX1005ParametersBinding),
					typeof(NX2001ParametersBinding),
					typeof(NX2020ParametersBinding),
					typeof(NX6000ParametersBinding),
					typeof(NX6010ParametersBinding),
					typeof(NX6020ParametersBinding),
					typeof(NX6100ParametersBinding),
					typeof(NJ1001ParametersBinding),
					typeof(NJ1005ParametersBinding),
					typeof(NJ2001ParametersBinding),
					typeof(NJ6000ParametersBinding),
					typeof(NJ6001ParametersBinding),
					typeof(NJ6005ParametersBinding),
					typeof(NJ6010ParametersBinding),
					typeof(NJ6011ParametersBinding),
					typeof(NJ6020ParametersBinding),
					typeof(NJ6100ParametersBinding),
					typeof(NJ6101ParametersBinding),
				});

			// The integrated I/O entries are added before the module entries, and both calls
			// append to the store cleared above.
			SetStoreIntegratedIoMappings(project.Handle, project.ActiveApplication);

			AddIOs(project.Handle, mappingsDeviceAdapter, parametersDeviceAdapter);
		}

		/// <summary>
		/// Get integrated I/O variables with changed name
		/// </summary>
		/// <returns> Key = I/O variable; Value = Changed name </returns>
		static Dictionary<string, string> GetVariablesWithChangedName()
		{
			// Maps "IntegratedIO." plus each variable's initial value text to the variable's name,
			// and only for reference variables whose base type is BOOL or INT. For example, MyIn
			// with initial "DigitalInputs.I00" gives the key "IntegratedIO.DigitalInputs.I00" and
			// the value "MyIn". Two such variables with the same initial value would make Add
			// throw.
			var retVal = new Dictionary<string, string>();

			var projectHandle = SystemInstances.Engine.Projects.PrimaryProject;
			var currentSignature = (SystemInstances.LanguageModelMgr.GetPrecompileContext(projectHandle.ActiveApplication) as IPreCompileContext12)
				.GetSignature(IoConnectorCommon.IntegratedIoGvlGuid);

			if (currentSignature != null)
			{
				foreach (var item in currentSignature.All)
				{
					var refType = item.Type as IReferenceType;

					if (refType != null)
					{
						var typeClass = refType.Base.Class;

						if (typeClass == TypeClass.Bool || typeClass == TypeClass.Int)
						{
							var key = item.Initial.ToString().Insert(0, "IntegratedIO.");

							// A name is treated as unchanged when it appears anywhere in the key.
							// For example, I00 with key "IntegratedIO.DigitalInputs.I00" is left
							// out.
							if (!key.Contains(item.Name))
							{
								retVal.Add(key, item.Name);
							}
						}
					}
				}
			}

			return retVal;
		}

		const string ValidIoChannelPattern = "Input \\d\\d|Output \\d\\d|Analog Input \\d\\d|Analog Output \\d\\d";

		/// <summary>
		/// Anchored, so the whole channel name must match with exactly two digits: "Analog Input
		/// 03" passes, while "Input 3" and "Input 003" fail.
		/// </summary>
		static readonly Regex ValidIoChannel = new Regex($"^({ValidIoChannelPattern})$", RegexOptions.Compiled);

		/// <summary>
		/// Built once on first use. The dictionary keys also serve as the binding types loaded in
		/// SetStoreIntegratedIoMappings, and several bindings share the same arrays.
		/// </summary>
		static readonly Lazy<Dictionary<Type, ChannelMap[]>> ChannelsMapping =
			new Lazy<Dictionary<Type, ChannelMap[]>>(() =>
			{
				var points = Enumerable.Range(0, 8);
				var groups = Enumerable.Range(0, 2);
				// Holds 16 group/point pairs in group-major order: (0,0)…(0,7), then (1,0)…(1,7).
				var indeces = groups
					.SelectMany(groupIdx => points, (groupIdx, pointIdx) => new
					{
						Group = groupIdx,
						Point = pointIdx
					}).ToArray();

				// Produces 16 inputs followed by 16 outputs. Group and point are concatenated
				// without padding, so group 1 point 7 gives "I17" and "Q17".
				var groupDigitalsChannelMap = indeces.Select(idx => GetDigitalChannelMap(true, idx.Group, idx.Point))
					.Union(indeces.Select(idx => GetDigitalChannelMap(false, idx.Group, idx.Point)))
					.ToArray();
                var indeces30012 = Enumerable.Range(0, 14); //bank0 I0-I13, Q0-Q9
				var indeces30022 = Enumerable.Range(0, 10);

				// Points are padded to two digits, giving inputs I00–I13 and outputs Q00–Q09.
				var bankDigitalsChannelMap = indeces30012.Select(point => GetDigitalChannelMap(true, point))
					.Union(indeces30022.Select(point => GetDigitalChannelMap(false, point)))
					.ToArray();
				// Five analog inputs read their type from InputTypeAI00–InputTypeAI04 and map to
				// channels AI0–AI4.
				var analogInputsChannelMap = Enumerable.Range(0, 5)
					.Select(idx => GetIntegratedChannelMap(true, $"InputTypeAI{idx:00}", "AnalogInputs", $"AI{idx}")).ToArray();
				// Four analog outputs read their type from OutputTypeAO00–OutputTypeAO03 and map
				// to channels AO0–AO3.
				var analogOutputsChannelMap = Enumerable.Range(0, 4)
					.Select(idx => GetIntegratedChannelMap(false, $"OutputTypeAO{idx:00}", "AnalogOutputs", $"AO{idx}")).ToArray();
				// The two RTD inputs use unpadded property names, InputTypeRI0 and InputTypeRI1.
				var rtdInputsChannelMap = Enumerable.Range(0, 2)
					.Select(idx => GetIntegratedChannelMap(true, $"InputTypeRI{idx}", "RtdInputs", $"RI{idx}")).ToArray();

				return new Dictionary<Type, ChannelMap[]>
				{
					{ typeof(NX3003IoDigitalInputsOutputsBinding), bankDigitalsChannelMap },
                    { typeof(XP300IoDigitalInputsOutputsBinding), groupDigitalsChannelMap },
                    { typeof(XP315IoDigitalInputsOutputsBinding), groupDigitalsChannelMap },
					{ typeof(XP315IoAnalogInputsBinding), analogInputsChannelMap },
					{ typeof(XP315IoRtdInputsBinding), rtdInputsChannelMap },
					{ typeof(XP325IoDigitalInputsOutputsBinding), groupDigitalsChannelMap },
					{ typeof(XP325IoAnalogInputsBinding), analogInputsChannelMap },
					{ typeof(XP325IoAnalogOutputsBinding), analogOutputsChannelMap },
					{ typeof(XP325IoRtdInputsBinding), rtdInputsChannelMap },
					{ typeof(XP340IoDigitalInputsOutputsBinding), groupDigitalsChannelMap },
					{ typeof(XP340IoAnalogInputsBinding), analogInputsChannelMap },
					{ typeof(XP340IoAnalogOutputsBinding), analogOutputsChannelMap },
					{ typeof(XP340IoRtdInputsBinding), rtdInputsChannelMap },
				};
			});

		/// <summary>
		/// Group-and-point form. For example, group 1 point 3 gives "I13", and group 0 point 5
		/// gives "I05".
		/// </summary>
		static ChannelMap GetDigitalChannelMap(bool isInput, int group, int point)
		{
			var ioVariableType = isInput ? "I" : "Q";
			var variableName = isInput ? "DigitalInputs" : "DigitalOutputs"; // DigitalInputs | DigitalOutputs
			var channelName = $"{ioVariableType}{group}{point}"; //I00 | Q00
			var expression = variableName + "." + channelName;

			return new ChannelMap(isInput, true, null, variableName, channelName, expression);
		}

		/// <summary>
		/// Single-index form padded to two digits. For example, point 3 gives "I03", and point 12
		/// gives "Q12".
		/// </summary>
		static ChannelMap GetDigitalChannelMap(bool isInput, int point)
		{
			var ioVariableType = isInput ? "I" : "Q";
			var variableName = isInput ? "DigitalInputs" : "DigitalOutputs"; // DigitalInputs | DigitalOutputs
			var channelName = $"{ioVariableType}{point:00}"; //I00 | Q00
			var expression = variableName + "." + channelName;

			return new ChannelMap(isInput, true, null, variableName, channelName, expression);
		}

		/// <summary>
		/// Used for analog and RTD channels, so IsDigital is false and PropertyName is kept for the
		/// type lookup.
		/// </summary>
		static ChannelMap GetIntegratedChannelMap(bool isInput, string propertyName, string variable, string channel)
		{
			var expression = variable + "." + channel;

			return new ChannelMap(isInput, false, propertyName, variable, channel, expression);
		}

		/// <summary>
		/// Does nothing when the integrated I/O GVL object does not exist. Otherwise it loads those
		/// CPU sub-objects whose binding type is a key of ChannelsMapping and adds one store entry
		/// per table row.
		/// </summary>
		static void SetStoreIntegratedIoMappings(int projectHandle, Guid applicationGuid)
		{
			var iogvlGuid = IoConnectorCommon.IntegratedIoGvlGuid;

			if (AP.ObjectManager.ExistsObject(projectHandle, iogvlGuid) == false)
				return;

			var iogvl = SystemInstances.ObjectMgr.GetObjectToRead(projectHandle, iogvlGuid);

			var currentCpuDevice = CoDeSysDeviceHelper.GetCpuDevice(projectHandle);
			var deviceName = currentCpuDevice.DeviceInfo.Name;
			var ioSimulator = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IStoreIoSimulatorMapping>();

			var adapter = new DeviceAdapter(ChannelsMapping.Value.Keys.ToArray());
			var deviceBindings = adapter.LoadDevices(projectHandle, currentCpuDevice.MetaObject.SubObjectGuids, false);

			var variableWithNewName = GetVariablesWithChangedName();

			foreach (var binding in deviceBindings)
			{
				ChannelMap[] mapping;

				// Skips bindings whose exact runtime type has no table.
				if (!ChannelsMapping.Value.TryGetValue(binding.GetType(), out mapping))
				{
					continue;
				}

				foreach (var channelMap in mapping)
				{
					// For example, "<GVL name>.DigitalInputs.I00". This address is also the key
					// looked up in variableWithNewName.
					var address = iogvl.Name + "." + channelMap.Expression;
					var ioSimulatorMapping = new IoSimulatorMapping
					{
						IsInput = channelMap.IsInput,
						
						ModuleName = deviceName,
						ModuleDescription = "Integrated I/O",
						ModuleObjectName = currentCpuDevice.MetaObject.Name,
						ModuleObjectGuid = iogvlGuid,
						Channel = channelMap.ChannelName,
						ChannelId = channelMap.ChannelName,
						Address = address
					};

					// Variable stays unset unless the integrated I/O variable was renamed.
					if (variableWithNewName.ContainsKey(address))
					{
						ioSimulatorMapping.Variable = variableWithNewName[address];
					}

					if (channelMap.IsDigital)
					{
						ioSimulatorMapping.IsDigital = true;
						ioSimulatorMapping.Type = "BOOL";
					}
					else
					{
						// When the channel has no type property, both the raw and the engineering
						// range stay at the full short range of -32768 to 32767.
						double minValue = short.MinValue;
						double maxValue = short.MaxValue;

						int minEngineering = short.MinValue;
						int maxEngineering = short.MaxValue;

						var enumerationType = string.Empty;

						// Reads the property named by the table row, for example InputTypeAI00,
						// which gives the channel's configured type.
						var type = IoSimulatorHelper.GetPropertyValueToObject(binding, channelMap.PropertyName);
						var unit = IoSimulatorHelper.GetPropertyValue<TemperatureUnitEnum?>(binding, "TemperatureUnit", null);

						if (type != null)
						{
							IoSimulatorHelper.GetRange(type, out minValue, out maxValue);

							// Any non-default input or output type enum value narrows the
							// engineering range to 0–30000. The default value keeps the full short
							// range.
							if ((type is InputTypeEnumNextoXpress inputType && inputType != default(InputTypeEnumNextoXpress))
								|| (type is OutputTypeEnumNextoXpress outputType && outputType != default(OutputTypeEnumNextoXpress)))
							{
								minEngineering = 0;
								maxEngineering = 30000;
							}

							// The unit text depends on the channel type and, when present, on the
							// binding's TemperatureUnit.
							enumerationType = IoSimulatorHelper.GetUnit(type, unit);
						}

						ioSimulatorMapping.IsDigital = false;
						ioSimulatorMapping.Type = "INT";
						ioSimulatorMapping.EngineeringMaxValue = maxEngineering;
						ioSimulatorMapping.EngineeringMinValue = minEngineering;
						ioSimulatorMapping.MaxValue = maxValue;
						ioSimulatorMapping.MinValue = minValue;
						ioSimulatorMapping.Unit = enumerationType;
					}

					ioSimulator.Add(ioSimulatorMapping);
				}
			}
		}
		
		/// <summary>
		/// Get object guids(CPU and modules) before calculate for performance improvement
		/// </summary>
		static IEnumerable<Guid> GetObjectsGuids(int projectHandle)
		{
			// Yields lazily: the CPU's guid first, then every module guid of each Rack product
			// except the CPU's own. It yields nothing when there is no CPU device. The body runs
			// only when LoadDevices enumerates the sequence.
			var currentDevice = CoDeSysDeviceHelper.GetCpuDevice(projectHandle);

			if (currentDevice != null)
			{
				var cpuObjectGuid = currentDevice.MetaObject.ObjectGuid;
				yield return cpuObjectGuid;
				var packProducts = ProductHelper.GetProducts(projectHandle, false, false, false, false);

				foreach (var product in packProducts)
				{
					if (product is Rack)
					{
						var rack = product as Rack;

						foreach (var module in rack.Modules)
						{
							if (module.ObjectGuid != cpuObjectGuid)
							{
								yield return module.ObjectGuid;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Adds one store entry per loaded mapping binding that has a valid channel name and is
		/// both an IOMappingAbstract and an IIoSimulator. Analog channels also pull their range and
		/// unit from their parameter binding.
		/// </summary>
		private static void AddIOs(int projectHandle, DeviceAdapter mappingsDeviceAdapter, DeviceAdapter parametersDeviceAdapter)
		{
			var ioSimulator = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IStoreIoSimulatorMapping>();

			var modulesGuid = GetObjectsGuids(projectHandle);
			var deviceBindings = mappingsDeviceAdapter.LoadDevices(projectHandle, modulesGuid, false);

			foreach (var deviceBinding in deviceBindings)
			{
				var ioMappingAbstract = deviceBinding as IOMappingAbstract;
				var ioSimulatorInput = deviceBinding as IIoSimulator;

				if (ValidIoChannel.IsMatch(ioMappingAbstract.Channel) && ioMappingAbstract != null && ioSimulatorInput != null)
				{
					var device = (IDeviceObject)ioMappingAbstract.MetaObject.Object;

					// When IsCreateVariable is set, the binding's own Address is used. Otherwise
					// the Address is the Variable with its first dotted segment removed:
					// "App.GVL.X" becomes "GVL.X", and a name without a dot becomes "".
					var mapping = new IoSimulatorMapping
					{
						Variable = ioMappingAbstract.Variable,
						Address = ioMappingAbstract.IsCreateVariable ?  ioMappingAbstract.Address :string.Join(".", ioMappingAbstract.Variable.Split('.').Skip(1)),						
						Type = ioMappingAbstract.Type,

						ModuleName = device.DeviceInfo.Name,
						ModuleDescription = device.DeviceInfo.Description,
						ModuleObjectName = device.MetaObject.Name,
						ModuleObjectGuid = device.MetaObject.ObjectGuid
					};

					if (ioSimulatorInput.IsDigital == false)
					{
						// Takes the last two characters, which the regex guarantees are the
						// channel digits. For example, "Analog Output 01" gives "01".
						var channelIdSubstring = ioMappingAbstract.Channel.Substring(Math.Max(0, ioMappingAbstract.Channel.Length - 2));
						mapping.ChannelId = channelIdSubstring;
						mapping.IsDigital = false;

						// Loads the parameter binding for each analog channel from the same module
						// object. It is null when no parameter type matches, and
						// GetIOEnumerationType then falls back to defaults.
						var parameterDeviceBinding = parametersDeviceAdapter.LoadDevices(deviceBinding.MetaObject).FirstOrDefault();

						// Every name the regex accepts contains "Output" or "Input", so one of the
						// two branches always sets Channel and IsInput before the entry is added.
						if (ioMappingAbstract.Channel.Contains("Output"))
						{
							const string outputIdentifier = "Output";
							// For example, "Output" and "01" look up the properties Output01Type
							// and Output01TypeRtd.
							var enumerationType = GetIOEnumerationType(parameterDeviceBinding, outputIdentifier, channelIdSubstring,
								out var minValue, out var maxValue, out var engMinValue, out var engMaxValue);

							mapping.IsInput = false;
							mapping.EngineeringMaxValue = engMaxValue;
							mapping.EngineeringMinValue = engMinValue;
							mapping.MaxValue = maxValue;
							mapping.MinValue = minValue;
							mapping.Unit = enumerationType;
							mapping.Channel = ioMappingAbstract.Channel;
						}
						else if (ioMappingAbstract.Channel.Contains("Input"))
						{
							const string inputIdentifier = "Input";
							var enumerationType = GetIOEnumerationType(parameterDeviceBinding, inputIdentifier, channelIdSubstring,
								out var minValue, out var maxValue, out var engMinValue, out var engMaxValue);


							mapping.IsInput = true;
							mapping.EngineeringMaxValue = engMaxValue;
							mapping.EngineeringMinValue = engMinValue;
							mapping.MaxValue = maxValue;
							mapping.MinValue = minValue;
							mapping.Unit = enumerationType;
							mapping.Channel = ioMappingAbstract.Channel;
						}

						ioSimulator.Add(mapping);
					}
					else if (ioSimulatorInput.IsDigital && ioMappingAbstract.Type != "BYTE")
					{
						// Digital channels whose type is BYTE are not added at all. For the rest,
						// the direction is taken from the channel name.
						mapping.IsDigital = true;
						mapping.Channel = ioMappingAbstract.Channel;
						mapping.IsInput = ioMappingAbstract.Channel.Contains("Input");
						ioSimulator.Add(mapping);
					}
				}
			}
		}

		/// <summary>
		/// Sets the defaults first, so every out value is assigned even on the early returns. A
		/// null binding or a missing type property yields an empty unit with the full short range.
		/// </summary>
		static string GetIOEnumerationType(IDeviceBinding parameterDeviceBinding, string inputOutput, string id, 
			out double minValue, out double maxValue, out int engineeringMinValue, out int engineeringMaxValue)
		{
			minValue = short.MinValue;
			maxValue = short.MaxValue;
			engineeringMinValue = -32768;
			engineeringMaxValue = 32767;

			if (parameterDeviceBinding == null)
				return string.Empty;

			// Tries "<Input|Output><id>Type" first and falls back to the RTD property. For
			// example, "Input" with "05" tries Input05Type and then Input05TypeRtd.
			var type = IoSimulatorHelper.GetPropertyValueToObject(parameterDeviceBinding, inputOutput + id + "Type") 
				?? IoSimulatorHelper.GetPropertyValueToObject(parameterDeviceBinding, inputOutput + id + "TypeRtd");

			if (type != null)
			{
				var unit = IoSimulatorHelper.GetPropertyValue<TemperatureUnitEnum?>(parameterDeviceBinding, "TemperatureUnit", null);

				IoSimulatorHelper.GetRange(type, out minValue, out maxValue);
				// The scale is read from properties prefixed with the channel name, for example
				// "Input05", and it overwrites the default engineering range.
				IoSimulatorHelper.GetEngineeringUnitScale(type, parameterDeviceBinding, inputOutput + id, out engineeringMinValue, out engineeringMaxValue);

				return IoSimulatorHelper.GetUnit(type, unit);
			}

			return string.Empty;
		}
	}
}
