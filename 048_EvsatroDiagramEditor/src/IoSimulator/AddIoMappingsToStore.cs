/*
 * Fills the I/O simulator mapping store for the primary project. The store is cleared first, and
 * the method stops there when no project is open or its active application is not logged in.
 * Otherwise the integrated I/O pass builds entries from a fixed table that maps binding types to
 * channel lists, and then the module pass builds entries from the mapping bindings of the CPU and
 * its rack modules. Analog entries also get a raw range, an engineering range and a unit, read
 * from configuration properties on the bindings. Both passes only append, so the Clear must run
 * before them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using DeviceBinding;
using CodeBase.DeviceBinding;
using Evsatro.Devices;
using Evsatro.Devices.ModuleBindings;
using Evsatro.Devices.ModuleBindings.CPUs;
using Evsatro.Devices.ModuleBindings.CPUs.IOsConnector;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Devices.ModuleBindings.Modules;
using Evsatro.Devices.Products;

namespace Evsatro.DiagramEditor.IoSimulator
{
    public static class AddIoMappingsToStore
    {
        #region MULTI-TARGET

        /// <summary>
        /// Entry point. Two adapters are built over the same CPU models, one for channel mapping
        /// bindings and one for parameter bindings. Integrated I/O entries are added before module
        /// entries, so they come first in the store.
        /// </summary>
        [Obsolete("MULTI-TARGET.")]
        public static void SetStoreIoMappings()
        {
            // The store is cleared even on the early return below, so a missing project or a
            // logged-out application leaves it empty.
            var mappingsStore = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IStoreIoSimulatorMapping>();
            mappingsStore.Clear();

            var project = AP.Deps.Engine.Projects.PrimaryProject;
            if (project == null || !AP.Deps.OnlineMgr.GetApplication(project.ActiveApplication).IsLoggedIn)
                return;

            // Used by AddIOs to load the channel mapping bindings of the CPU and its rack modules.
            var mappingsDeviceAdapter = AP.Deps.DeviceAdapterFactory.Create(
                typeof(NX1001MappingBinding),
                typeof(NX1005MappingBinding),
                typeof(NX1006MappingBinding),
                typeof(NX2001MappingBinding),
                typeof(NX2020MappingBinding),
                typeof(NX2025MappingBinding),
                typeof(NX6000MappingBinding),
                typeof(NX6010MappingBinding),
                typeof(NX6014MappingBinding),
                typeof(NX6020MappingBinding),
                typeof(NX6100MappingBinding),
                typeof(NX6134MappingBinding),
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
                typeof(NJ6101MappingBinding)
                );

            // Used by AddIOs only for analog channels, to read each channel's type and scaling
            // properties from the same meta object as the mapping.
            var parametersDeviceAdapter = AP.Deps.DeviceAdapterFactory.Create(
                typeof(NX1001ParametersBinding),
                typeof(NX1005ParametersBinding),
                typeof(NX1006ParametersBinding),
                typeof(NX2001ParametersBinding),
                typeof(NX2020ParametersBinding),
                typeof(NX2025ParametersBinding),
                typeof(NX6000ParametersBinding),
                typeof(NX6010ParametersBinding),
                typeof(NX6014ParametersBinding),
                typeof(NX6020ParametersBinding),
                typeof(NX6100ParametersBinding),
                typeof(NX6134ParametersBinding),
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
                typeof(NJ6101ParametersBinding)
                );

            SetStoreIntegratedIoMappings(project.Handle);
            AddIOs(project.Handle, mappingsDeviceAdapter, parametersDeviceAdapter);
        }

        /// <summary>
        /// Maps the default expression "IntegratedIO.&lt;initial value text&gt;" to the declared
        /// field name for BOOL and INT reference fields of the integrated I/O GVL. The lookup in
        /// SetStoreIntegratedIoMappings builds its key from the GVL object's name, so keys match
        /// only when that object is named IntegratedIO.
        /// </summary>
        [Obsolete("MULTI-TARGET.")]
        private static Dictionary<string, string> GetVariablesWithChangedName()
        {
            var variablesWithChangedNames = new Dictionary<string, string>();
            var project = AP.Deps.Engine.Projects.PrimaryProject;

            var compileContext = AP.Deps.LanguageModelMgr.GetPrecompileContext(project.ActiveApplication) as IPreCompileContext12;

            var gvl = compileContext.GetSignature(IoConnectorCommon.IntegratedIoGvlGuid);

            if (gvl != null)
                foreach (var field in gvl.All)
                    if (field.Type is IReferenceType reference)
                    {
                        // Only BOOL and INT base types are kept, the two types the integrated I/O
                        // entries are stored with.
                        var typeClass = reference.Base.Class;
                        if (typeClass == TypeClass.Bool || typeClass == TypeClass.Int)
                        {
                            var expression = field.Initial.ToString().Insert(0, "IntegratedIO.");
                            // A field counts as renamed when its initial expression does not
                            // contain its own name. For example, a field Pump initialised to
                            // DigitalInputs.I00 gives the key "IntegratedIO.DigitalInputs.I00" and
                            // the value "Pump". Dictionary.Add throws if two fields share the same
                            // initial expression.
                            if (!expression.Contains(field.Name))
                                variablesWithChangedNames.Add(expression, field.Name);
                        }
                    }

            return variablesWithChangedNames;
        }

        /// <summary>
        /// Built once, on first use. The keys are integrated I/O binding types, and several models
        /// share the same channel arrays. The key set also decides which binding types
        /// SetStoreIntegratedIoMappings loads from the CPU.
        /// </summary>
        private static readonly Lazy<Dictionary<Type, ChannelMap[]>> ChannelsMapping = new Lazy<Dictionary<Type, ChannelMap[]>>(() =>
        {
            // Sixteen (group, point) pairs in group-major order: (0,0)..(0,7), then (1,0)..(1,7).
            var pointIndexes = (from groupIdx in Enumerable.Range(0, 2)
                                from pointIdx in Enumerable.Range(0, 8)
                                select new { Group = groupIdx, Point = pointIdx }).ToArray();

            // Inputs I00..I17 come first, then outputs Q00..Q17, 32 maps in all. ChannelMap keeps
            // reference equality, so Union removes nothing here.
            var xp300InOutChannels = pointIndexes
                .Select(idx => GetChannelsMap(true, idx.Group, idx.Point))
                .Union(pointIndexes.Select(idx => GetChannelsMap(false, idx.Group, idx.Point)))
                .ToArray();

            // NX integrated I/O has 14 inputs I00..I13 followed by 10 outputs Q00..Q09, 24 maps in
            // all.
            var nxChannels = Enumerable.Range(0, 14)
                .Select(point => GetChannelsMapForNx(true, point))
                .Union(Enumerable.Range(0, 10)
                .Select(point => GetChannelsMapForNx(false, point)))
                .ToArray();

            // Five analog inputs AI0..AI4. The property names are zero-padded
            // (InputTypeAI00..InputTypeAI04), but the channel names are not.
            var xp315AiChannels = Enumerable.Range(0, 5)
                .Select(idx => GetChannelsMapAnalog(true, $"InputTypeAI{idx:00}", "AnalogInputs", $"AI{idx}"))
                .ToArray();

            // Four analog outputs AO0..AO3, configured by the properties
            // OutputTypeAO00..OutputTypeAO03.
            var xp3xxAoChannels = Enumerable.Range(0, 4)
                .Select(idx => GetChannelsMapAnalog(false, $"OutputTypeAO{idx:00}", "AnalogOutputs", $"AO{idx}"))
                .ToArray();

            // Two RTD inputs RI0 and RI1. Their property names are unpadded: InputTypeRI0 and
            // InputTypeRI1.
            var xp315RtdChannels = Enumerable.Range(0, 2)
                .Select(idx => GetChannelsMapAnalog(true, $"InputTypeRI{idx}", "RtdInputs", $"RI{idx}"))
                .ToArray();

            // Lookups use the binding's exact runtime type, so a subclass of a listed type finds
            // no entry.
            return new Dictionary<Type, ChannelMap[]>
            {
                { typeof(NX3003IoDigitalInputsOutputsBinding), nxChannels },
                { typeof(XP300IoDigitalInputsOutputsBinding), xp300InOutChannels },
                { typeof(XP315IoDigitalInputsOutputsBinding), xp300InOutChannels },
                { typeof(XP315IoAnalogInputsBinding), xp315AiChannels },
                { typeof(XP315IoRtdInputsBinding), xp315RtdChannels },
                { typeof(XP325IoDigitalInputsOutputsBinding), xp300InOutChannels },
                { typeof(XP325IoAnalogInputsBinding), xp315AiChannels },
                { typeof(XP325IoAnalogOutputsBinding), xp3xxAoChannels },
                { typeof(XP325IoRtdInputsBinding), xp315RtdChannels },
                { typeof(XP340IoDigitalInputsOutputsBinding), xp300InOutChannels },
                { typeof(XP340IoAnalogInputsBinding), xp315AiChannels },
                { typeof(XP340IoAnalogOutputsBinding), xp3xxAoChannels },
                { typeof(XP340IoRtdInputsBinding), xp315RtdChannels },
                { typeof(XP35xIoDigitalInputsOutputsBinding), xp300InOutChannels },
                { typeof(XP35xIoAnalogInputsBinding), xp315AiChannels },
                { typeof(XP35xIoRtdInputsBinding), xp315RtdChannels },
                { typeof(NL717IoDigitalInputsOutputsBinding), xp300InOutChannels },
                { typeof(NL717IoAnalogInputsBinding), xp315AiChannels }
            };
        });

        /// <summary>
        /// Group and point are joined without padding. For example, an input with group 1 and point
        /// 5 gives channel "I15" and expression "DigitalInputs.I15". Digital maps carry no property
        /// name.
        /// </summary>
        private static ChannelMap GetChannelsMap(bool isInput, int @group, int point)
        {
            var varNameToken = isInput ? "I" : "Q";
            var variableName = isInput ? "DigitalInputs" : "DigitalOutputs";
            var channelName = $"{varNameToken}{group}{point}";
            var expression = $"{variableName}.{channelName}";

            return new ChannelMap(isInput, true, null, variableName, channelName, expression);
        }

        /// <summary>
        /// The point is padded to two digits: output 3 gives "Q03" and input 12 gives "I12".
        /// </summary>
        private static ChannelMap GetChannelsMapForNx(bool isInput, int point)
        {
            var varNameToken = isInput ? "I" : "Q";
            var variableName = isInput ? "DigitalInputs" : "DigitalOutputs";
            var channelName = $"{varNameToken}{point:00}";
            var expression = $"{variableName}.{channelName}";

            return new ChannelMap(isInput, true, null, variableName, channelName, expression);
        }

        /// <summary>
        /// propertyName is the binding property whose value holds the channel's configured type. It
        /// is read later for the range, the scaling and the unit.
        /// </summary>
        private static ChannelMap GetChannelsMapAnalog(bool isInput, string propertyName, string variable, string channel)
        {
            var expression = variable + "." + channel;
            return new ChannelMap(isInput, false, propertyName, variable, channel, expression);
        }

        /// <summary>
        /// Describes one integrated channel: direction, digital or analog, optional configuration
        /// property, GVL variable and channel, and the expression relative to the GVL. It cannot
        /// change after construction.
        /// </summary>
        private class ChannelMap
        {
            public ChannelMap(bool isInput, bool isDigital, string propertyName, string variableName, string channelName, string expression)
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



        /// <summary>
        /// Returns without adding anything when the integrated I/O GVL object does not exist. Loads
        /// the bindings of every table type found among the CPU's sub-objects, then adds one entry
        /// per ChannelMap for each binding. For example, an XP325 digital binding adds 32 entries.
        /// </summary>
        [Obsolete("MULTI-TARGET.")]
        private static void SetStoreIntegratedIoMappings(int projectHandle)
        {
            var gvlObjectGuid = IoConnectorCommon.IntegratedIoGvlGuid;

            if (!AP.ObjectManager.ExistsObject(projectHandle, gvlObjectGuid))
                return;

            var gvlObject = AP.Deps.ObjectMgr.GetObjectToRead(projectHandle, gvlObjectGuid);
            var cpuDevice = CoDeSysDeviceHelper.GetCpuDevice(projectHandle);
            var cpuModuleName = cpuDevice.DeviceInfo.Name;

            var mappingsStore = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IStoreIoSimulatorMapping>();
            var mappingBindings = AP.Deps.DeviceAdapterFactory.Create(ChannelsMapping.Value.Keys.ToArray()).LoadDevices(projectHandle, cpuDevice.MetaObject.SubObjectGuids, false);
            // Read once here and reused as a lookup for every channel.
            var variablesWithChangedNames = GetVariablesWithChangedName();

            foreach (var mappingBinding in mappingBindings)
                if (ChannelsMapping.Value.TryGetValue(mappingBinding.GetType(), out var channelsMap))
                    foreach (var channelMap in channelsMap)
                    {
                        // The GVL object name is prefixed to the relative expression. For a GVL
                        // named IntegratedIO and channel I05, this gives
                        // "IntegratedIO.DigitalInputs.I05".
                        var variable = gvlObject.Name + "." + channelMap.Expression;

                        // Every integrated entry takes the CPU's device name and object name, but
                        // ModuleObjectGuid is the GVL's guid, not the CPU object's.
                        var mappingToStore = new IoSimulatorMapping
                        {
                            IsInput = channelMap.IsInput,
                            ModuleName = cpuModuleName,
                            ModuleDescription = "Integrated I/O",
                            ModuleObjectName = cpuDevice.MetaObject.Name,
                            ModuleObjectGuid = gvlObjectGuid,
                            Channel = channelMap.ChannelName,
                            ChannelId = channelMap.ChannelName,
                            Address = variable
                        };

                        // Variable is set only for renamed fields, so it stays null otherwise.
                        if (variablesWithChangedNames.ContainsKey(variable))
                            mappingToStore.Variable = variablesWithChangedNames[variable];

                        if (channelMap.IsDigital)
                        {
                            mappingToStore.IsDigital = true;
                            mappingToStore.Type = "BOOL";
                        }
                        else
                        {
                            // These are the defaults, the full signed 16-bit INT range with no
                            // unit. They are kept when the binding has no value for the channel's
                            // property.
                            var minValue = -32768.0;
                            var maxValue = 32767.0;
                            var engineeringMinValue = -32768;
                            var engineeringMaxValue = 32767;
                            var unit = string.Empty;
                            var propertyValue = IoSimulatorHelper.GetPropertyValueToObject(mappingBinding, channelMap.PropertyName);
                            // The temperature unit is optional. When the property is absent it
                            // stays null and is passed to GetUnit as null.
                            var temperatureUnit = IoSimulatorHelper.GetPropertyValue<TemperatureUnitEnum?>(mappingBinding, "TemperatureUnit", default(TemperatureUnitEnum?));

                            if (propertyValue != null)
                            {
                                (minValue, maxValue) = IoSimulatorHelper.GetRange(propertyValue);

                                // Any configured channel type other than NotConfigured scales to 0..30000 in
                                // engineering units. NotConfigured, or any other enum type, keeps the INT
                                // defaults.
                                if (propertyValue is InputTypeEnumNextoXpress && (InputTypeEnumNextoXpress)propertyValue != InputTypeEnumNextoXpress.NotConfigured ||
                                    propertyValue is OutputTypeEnumNextoXpress && (OutputTypeEnumNextoXpress)propertyValue != OutputTypeEnumNextoXpress.NotConfigured)
                                {
                                    engineeringMinValue = 0;
                                    engineeringMaxValue = 30000;
                                }

                                // The unit comes from the channel type, together with the
                                // temperature unit for temperature inputs.
                                unit = IoSimulatorHelper.GetUnit(propertyValue, temperatureUnit);
                            }

                            mappingToStore.IsDigital = false;
                            // Analog integrated channels are always stored as INT.
                            mappingToStore.Type = "INT";
                            mappingToStore.EngineeringMaxValue = engineeringMaxValue;
                            mappingToStore.EngineeringMinValue = engineeringMinValue;
                            mappingToStore.MaxValue = maxValue;
                            mappingToStore.MinValue = minValue;
                            mappingToStore.Unit = unit;
                        }

                        mappingsStore.Add(mappingToStore);
                    }
        }

        /// <summary>
        /// Lazy iterator, so it runs only when LoadDevices enumerates it. It yields the CPU's guid
        /// first, then each rack module's guid except the CPU's, and yields nothing when there is
        /// no CPU device. Products that are not racks are skipped.
        /// </summary>
        [Obsolete("MULTI-TARGET.")]
        private static IEnumerable<Guid> GetObjectsGuids(int projectHandle)
        {
            var cpuDevice = CoDeSysDeviceHelper.GetCpuDevice(projectHandle);

            if (cpuDevice != null)
            {
                var cpuObjectGuid = cpuDevice.MetaObject.ObjectGuid;
                yield return cpuObjectGuid;

                foreach (var product in ProductHelper.GetProducts(projectHandle, ProductOptions.None))
                    if (product is Rack rack)
                        foreach (var module in rack.Modules)
                            if (module.ObjectGuid != cpuObjectGuid)
                                yield return module.ObjectGuid;
            }
        }

        /// <summary>
        /// Keeps only bindings that are IOMappingAbstract, whose Channel text matches
        /// ValidIoChannel, and that implement IIoSimulator. Analog channels are stored with a
        /// range, scaling and unit. Digital channels are stored unless their type is BYTE.
        /// </summary>
        [Obsolete("MULTI-TARGET.")]
        private static void AddIOs(int projectHandle, IDeviceAdapter mappingsDeviceAdapter, IDeviceAdapter parametersDeviceAdapter)
        {
            var mappingsStore = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IStoreIoSimulatorMapping>();
            var objectsGuids = GetObjectsGuids(projectHandle);
            var bindings = mappingsDeviceAdapter.LoadDevices(projectHandle, objectsGuids, false);

            foreach (var binding in bindings)
                if (binding is IOMappingAbstract mapping && ValidIoChannel.IsMatch(mapping.Channel)
                    && binding is IIoSimulator ioSimulator)
                {
                    // The module fields come from the device object that owns the mapping's meta
                    // object.
                    var objectParent = (IDeviceObject)mapping.MetaObject.Object;

                    var mappingToStore = new IoSimulatorMapping
                    {
                        Variable = mapping.Variable,
                        Address = mapping.IsCreateVariable ? mapping.Address : string.Join(".", mapping.Variable.Split('.').Skip(1)),
                        Type = mapping.Type,
                        ModuleName = objectParent.DeviceInfo.Name,
                        ModuleDescription = objectParent.DeviceInfo.Description,
                        ModuleObjectName = objectParent.MetaObject.Name,
                        ModuleObjectGuid = objectParent.MetaObject.ObjectGuid,
                    };

                    if (!ioSimulator.IsDigital)
                    {
                        // Takes the last two characters of the channel, so "Analog Input 03" gives
                        // "03". Math.Max keeps the start index at zero or above for text shorter
                        // than two characters.
                        var id = mapping.Channel.Substring(Math.Max(0, mapping.Channel.Length - 2));

                        mappingToStore.ChannelId = id;
                        mappingToStore.IsDigital = false;

                        // This is the first parameter binding on the same meta object, or null. A
                        // null binding leaves GetIOUnit's default INT range and an empty unit.
                        var settingsBinding = parametersDeviceAdapter.LoadDevices(binding.MetaObject).FirstOrDefault();

                        // Output is tested first. Each channel text accepted by the pattern
                        // contains exactly one of "Output" or "Input".
                        if (mapping.Channel.Contains("Output"))
                        {
                            var unit = GetIOUnit(settingsBinding,
                                "Output", id,
                                out var minValue, out var maxValue,
                                out var engineeringMinValue, out var engineeringMaxValue);

                            mappingToStore.IsInput = false;
                            mappingToStore.EngineeringMaxValue = engineeringMaxValue;
                            mappingToStore.EngineeringMinValue = engineeringMinValue;
                            mappingToStore.MaxValue = maxValue;
                            mappingToStore.MinValue = minValue;
                            mappingToStore.Unit = unit;
                            mappingToStore.Channel = mapping.Channel;
                        }
                        else if (mapping.Channel.Contains("Input"))
                        {
                            var unit = GetIOUnit(settingsBinding,
                                "Input", id,
                                out var minValue, out var maxValue,
                                out var engineeringMinValue, out var engineeringMaxValue);

                            mappingToStore.IsInput = true;
                            mappingToStore.EngineeringMaxValue = engineeringMaxValue;
                            mappingToStore.EngineeringMinValue = engineeringMinValue;
                            mappingToStore.MaxValue = maxValue;
                            mappingToStore.MinValue = minValue;
                            mappingToStore.Unit = unit;
                            mappingToStore.Channel = mapping.Channel;
                        }

                        // Analog entries are added even when no parameters were found, in which
                        // case they use the default range.
                        mappingsStore.Add(mappingToStore);
                    }
                    else if (ioSimulator.IsDigital && mapping.Type != "BYTE")
                    {
                        mappingToStore.IsDigital = true;
                        mappingToStore.Channel = mapping.Channel;
                        // Direction comes from the channel text, so "Output 02" is stored as an
                        // output.
                        mappingToStore.IsInput = mapping.Channel.Contains("Input");

                        mappingsStore.Add(mappingToStore);
                    }
                }
        }

        /// <summary>
        /// Starts from the full INT range with an empty unit. For inputOutput "Input" and id "03",
        /// it reads the property "Input03Type", or "Input03TypeRtd" when the first is null. It then
        /// takes the range from the value and the engineering scale from the prefix "Input03". An
        /// empty string is returned when there is no binding or neither property has a value.
        /// </summary>
        private static string GetIOUnit(IDeviceBinding parameterDeviceBinding, string inputOutput, string id,
            out double minValue, out double maxValue, out int engineeringMinValue, out int engineeringMaxValue)
        {
            minValue = -32768.0;
            maxValue = 32767.0;
            engineeringMinValue = -32768;
            engineeringMaxValue = 32767;

            if (parameterDeviceBinding == null)
                return string.Empty;

            var value = IoSimulatorHelper.GetPropertyValueToObject(parameterDeviceBinding, inputOutput + id + "Type")
                ?? IoSimulatorHelper.GetPropertyValueToObject(parameterDeviceBinding, inputOutput + id + "TypeRtd");

            if (value != null)
            {
                var temperatureUnit = IoSimulatorHelper.GetPropertyValue<TemperatureUnitEnum?>(parameterDeviceBinding, "TemperatureUnit", default(TemperatureUnitEnum?));
                (minValue, maxValue) = IoSimulatorHelper.GetRange(value);
                IoSimulatorHelper.GetEngineeringUnitScale(parameterDeviceBinding, inputOutput + id, out engineeringMinValue, out engineeringMaxValue);
                return IoSimulatorHelper.GetUnit(value, temperatureUnit);
            }
            else return string.Empty;
        }

        /// <summary>
        /// Must stay declared before ValidIoChannel. Static initialisers run in textual order, and
        /// a null pattern would build "^()$", which matches only empty text.
        /// </summary>
        private static readonly string ValidIoChannelPattern = string.Join("|", new string[]
        {
            "Input \\d\\d",
            "Output \\d\\d",
            "Analog Input \\d\\d",
            "Analog Output \\d\\d"
        });

        /// <summary>
        /// The anchors force the whole channel text to match, with a single space and exactly two
        /// digits. "Input 03" and "Analog Output 12" pass, while "Input 3", "Input 003" and "Inputs
        /// 03" fail.
        /// </summary>
        private static readonly Regex ValidIoChannel =
            new Regex("^(" + ValidIoChannelPattern + ")$", RegexOptions.Compiled);

        #endregion

    }
}
