/*
 * Regenerates the I/O mapping bindings of the primary project before a compile.
 * OnAllSystemInstancesAvailable subscribes to the compile events and registers MappingBinding with
 * the data-location service. OnBeforeCompile then runs UpdateIoMapping once, guarded by
 * _isCompiling until OnAfterCompile clears it. UpdateIoMapping walks each device's input and
 * output parameters into IoMappingVariable records and turns each record into a MappingBinding
 * with a resolved variable name. It saves the new set only when it differs from the stored one.
 */
using System.Globalization;

namespace Evsatro.DiagramEditor.Plugin.IoMappings
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using CodeBase.CommonInterfaces;
    using CodeBase.DeviceBinding;
    using CodeBase.Mappings;

    using Protocols.DataLocation;

    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.Core.Components;
    using _3S.ElreVia.Core.LanguageModel;
    using _3S.ElreVia.Core.SystemInstances;
    using _3S.ElreVia.DeviceObject;

    [TypeGuid("{12f19ab0-29a8-43d3-bce6-2273c2bb736b}")]
    [SystemInterface("Evsatro.DiagramEditor.Plugin.IoMappings.MappingUpdate")]
    public class MappingUpdate : BaseMappingVariableUpdate, ISystemInstanceRequiresInitialization
    {
        /// <summary>
        /// Intermediate record for one whole parameter or one bit sub-element. Bit is null for a
        /// whole parameter, and Byte is the parameter's position among the input and output
        /// parameters of its connector.
        /// </summary>
        private class IoMappingVariable
        {
            public string ByteSymbolicName { get; set; }
            public string BitSymbolicName { get; set; }
            public string IecAddress { get; set; }
            public int Byte { get; set; }
            public int? Bit { get; set; }
            public bool IsCreated { get; set; }
        }

        /// <summary>
        /// Set when an update starts and cleared after the compile, so repeated OnBeforeCompile
        /// events before OnAfterCompile run UpdateIoMapping only once.
        /// </summary>
        private bool _isCompiling;

        private const string GvlIoGlobalMappingName = "IoConfig_Globals_Mapping";
        private const string AccessNameSubElementId = "AccessName";
        private const string AccessNameSubElementValue = "'{0}'";

        public MappingUpdate()
        {
        }

        public override void OnAllSystemInstancesAvailable()
        {
            base.OnAllSystemInstancesAvailable();

            IEventManager eventManager = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IEventManager>();
            eventManager.OnBeforeCompile += this.OnBeforeCompile;
            eventManager.OnAfterCompile += this.OnAfterCompile;
            ComponentManager.Singleton.GetSystemInstance<IDataLocationUpdate>().AddDeviceBindingType(typeof(MappingBinding));
        }

        /// <summary>
        /// Chooses the name a binding refers to. For a bit, its own symbolic name wins; otherwise
        /// the byte name plus the bit is used (byte name inByte, bit 3 and no bit name give
        /// inByte.3), or the IEC address when the byte name is null or empty. For a whole
        /// parameter, the byte name is used, or the IEC address when the byte name is null or
        /// empty.
        /// </summary>
        private static string ConvertIoMappingVariable(IoMappingVariable mapping)
        {
            if (mapping.Bit != null)
            {
                if (string.IsNullOrEmpty(mapping.ByteSymbolicName))
                { 
                    // Only null counts as missing for the bit name, so an empty bit name is
                    // returned as is.
                    if (mapping.BitSymbolicName != null)
                    {
                        return mapping.BitSymbolicName;
                    }

                    return mapping.IecAddress;
                }

                if (mapping.BitSymbolicName != null)
                {
                    return mapping.BitSymbolicName;
                }

                return string.Format(CultureInfo.InvariantCulture, "{0}.{1}", mapping.ByteSymbolicName, mapping.Bit);
            }

            if (string.IsNullOrEmpty(mapping.ByteSymbolicName))
            {
                return mapping.IecAddress;
            }

            return mapping.ByteSymbolicName;
        }

        /// <summary>
        /// Sorted by channel position, then by bit offset within the channel, so a whole channel
        /// follows every bit of the channels before it, however wide.
        /// </summary>
        private static IEnumerable<MappingBinding> ConvertIoMappingVarBind(IMetaObject metaObject, IEnumerable<IoMappingVariable> mappings, MappingVariable mappingVariable)
        {
            //order io mappings by byte number, then by bit number
            var orderedIoMappings = mappings.OrderBy(mapping => mapping.Byte)
            .ThenBy(mapping => mapping.Bit ?? 0);

            // This is a lazy sequence, and every item uses the same shared mappingVariable, so
            // each binding's name must be read before the next item is produced.
            foreach (var ioMapping in orderedIoMappings)
            {
                string variableName = ConvertIoMappingVariable(ioMapping);

                MappingBinding mappingVarBind = CreateIoMappingVar(metaObject, variableName, ioMapping.IsCreated, mappingVariable);
                yield return mappingVarBind;
            }
        }

        /// <summary>
        /// For a variable the project creates itself, the access name is the variable name prefixed
        /// with IoConfig_Globals_Mapping and a dot. Otherwise the shared mappingVariable is pointed
        /// at the device and name, and its AccessName is read, with the bit index appended when one
        /// is present and no direct variable exists.
        /// </summary>
        private static MappingBinding CreateIoMappingVar(IMetaObject metaObject, string variableName, bool isCreated, MappingVariable mappingVariable)
        {
            MappingBinding mappingVarBind = new MappingBinding();
            string accessName = string.Empty;

            if (isCreated)
            {
                accessName = string.Join(".", GvlIoGlobalMappingName, variableName);
            }
            else
            {
                mappingVariable.SetMetaObject(metaObject);
                mappingVariable.VariableName = variableName;

                accessName = mappingVariable.BitIndex != null && mappingVariable.DirectVariable == null 
                    ? mappingVariable.AccessName + "." + mappingVariable.BitIndex
                    : mappingVariable.AccessName;
            }

            mappingVarBind.SetDeviceBinding(metaObject);
            // The resolved access name is stored as the binding's variable name. UpdateIoMapping
            // later compares bindings by their AccessName property.
            mappingVarBind.VariableName = accessName;

            return mappingVarBind;
        }

        private static void UpdateIoMapping()
        {
            int handle = Engine.Projects.PrimaryProject.Handle;

            Dictionary<IMetaObject, List<IoMappingVariable>> ioMappings = new Dictionary<IMetaObject, List<IoMappingVariable>>();

            foreach (var id in ObjectMgr.GetAllObjects(handle))
            {
                var objectAccessor = ObjectMgr.GetObjectToRead(handle, id);
                var deviceObject = objectAccessor.Object as IDeviceObject;
                if (deviceObject != null)
                {
                    var metaObject = deviceObject.MetaObject;
                    foreach (IConnector9 connector in deviceObject.Connectors)
                    {
                        // Restarts at zero for each connector and advances only for input and
                        // output parameters, so it gives the channel position within the connector
                        // rather than a byte offset.
                        int byteNumber = 0;
                        foreach (IParameter12 parameter in connector.HostParameterSet)
                        {
                            if (parameter.ChannelType == ChannelType.Input || parameter.ChannelType == ChannelType.Output)
                            {
                                if (!ioMappings.ContainsKey(metaObject))
                                {
                                    ioMappings[metaObject] = new List<IoMappingVariable>();
                                }

                                var variableMappings = parameter.IoMapping.VariableMappings;

                                // Only the parameter's first variable mapping is used as the byte
                                // name, and the byte name is null when the parameter has none.
                                string byteSymbolicName = variableMappings.Count > 0 ? variableMappings[0].Variable : null;

                                // A parameter with sub-elements yields one record per bit, all
                                // sharing the same byte number and byte name. A parameter without
                                // sub-elements yields a single whole-parameter record.
                                if (parameter.SubElements.Count > 0)
                                {
                                    var parameterSubElements = parameter.SubElements;
                                    foreach (IDataElement7 subElement in parameterSubElements)
                                    {
                                        var mapping = subElement.IoMapping.VariableMappings
                                            .Cast<IVariableMapping>()
                                            .FirstOrDefault();

                                        string bitSymbolicName = mapping != null ? mapping.Variable : null;

                                        // Bit comes from the sub-element's bit offset, converted
                                        // to int through its invariant-culture text. IsCreated is
                                        // false when the sub-element has no variable mapping.
                                        ioMappings[metaObject].Add(new IoMappingVariable()
                                        {
                                            ByteSymbolicName = byteSymbolicName,
                                            BitSymbolicName = bitSymbolicName,
                                            IecAddress = subElement.IoMapping.IecAddress,
                                            Byte = byteNumber,
                                            Bit = int.Parse(subElement.GetBitOffset().ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture),
                                            IsCreated = mapping != null ? mapping.CreateVariable : false
                                        });
                                    }
                                }
                                else
                                {
                                    ioMappings[metaObject].Add(new IoMappingVariable()
                                    {
                                        ByteSymbolicName = byteSymbolicName,
                                        IecAddress = parameter.IoMapping.IecAddress,
                                        Byte = byteNumber
                                    });
                                }
                                ++byteNumber;
                            }
                        }
                    }
                }
            }

            // One MappingVariable is reused for every binding built below, carrying the same flags
            // as MappingBinding's own.
            var newMappingVariable = new MappingVariable(false, false, false, false, true, true, false, true);
            var adapter = new DeviceAdapter(typeof(MappingBinding));
            // Keeps only devices that the MappingBinding adapter accepts and that carry its
            // parameter list header, then flattens each device's sorted bindings into one array.
            // ToArray drives the lazy conversion, so the shared variable serves one binding at a
            // time.
            var newBindings = ioMappings.Select(ioMappingsPair => new { metaObject = ioMappingsPair.Key, mappings = ioMappingsPair.Value })
                .Where(a => adapter.IsValidDevice(a.metaObject) && adapter.HasParameterListHeader(a.metaObject.Object as IDeviceObject))
                .SelectMany(a => ConvertIoMappingVarBind(a.metaObject, a.mappings, newMappingVariable)).ToArray();

            // The stored bindings are read back in order for a positional comparison with the
            // newly built ones.
            var oldBindings = adapter.LoadDevices(handle, false, true).Cast<MappingBinding>().ToArray();

            bool save = false;

            // When the counts are equal, the bindings are compared index by index on AccessName.
            // Any difference, or a change in count, triggers a save, so an unchanged project is
            // not rewritten.
            if (newBindings.Length == oldBindings.Length)
            {
                for (int i = 0; i < newBindings.Length; ++i)
                {
                    if (newBindings[i].AccessName != oldBindings[i].AccessName)
                    {
                        save = true;
                        break;
                    }
                }
            }
            else
            {
                save = true;
            }

            if (save)
            {
                adapter.SaveDevices(newBindings, default(SaveMode), true, null);
            }

        }

        private void OnAfterCompile(object sender, CompileEventArgs e)
        {
            // Clears the guard so the next compile refreshes the mappings again.
            this._isCompiling = false;
        }

        private void OnBeforeCompile(object sender, CompileEventArgs e)
        {
            if (!_isCompiling)
            {
                _isCompiling = true;

                UpdateIoMapping();
            }
        }
    }
}
