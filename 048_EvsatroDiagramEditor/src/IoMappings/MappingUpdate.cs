/*
 * Keeps the mapping lists of PLC devices in line with their current I/O channel mappings, both
 * before a compile and before a login. On start-up it hooks the compile events and registers
 * MappingBinding with the data-location update. UpdateIoMappingFrom collects every input and
 * output channel, or each bit of one, per device. It turns them into numbered MappingBinding
 * entries and compares their access names, position by position, with the bindings the adapter
 * loads. Only a difference in count or name leads to saving the new list in
 * DeleteAllGeneratedVariables mode.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using CodeObject;
using Protocols.DataLocation;
using DeviceBinding;
using DeviceBinding.Mappings;
using DeviceBinding.Mappings.Services;
using SaveMode = CodeBase.DeviceBinding.SaveMode;
using static Evsatro.DiagramEditor.AP;

// ReSharper disable RedundantStringFormatCall

namespace Evsatro.DiagramEditor.IoMappings
{
    [TypeGuid("{12f19ab0-29a8-43d3-bce6-2273c2bb736b}")]
    [SystemInterface("Evsatro.DiagramEditor.IoMappings.MappingUpdate")]
    public class MappingUpdate : ISystemInstanceRequiresInitialization, IUpdateMappingVariables
    {
        /// <summary>
        /// Prefix joined with a dot to the names of variables marked as created; for example, Bit0
        /// becomes IoConfig_Globals_Mapping.Bit0.
        /// </summary>
        private const string GvlIoGlobalMappingName = "IoConfig_Globals_Mapping";

        /// <summary>
        /// Hooks both compile events, whose handlers share the _isCompiling flag. It also registers
        /// MappingBinding so the data-location update handles it.
        /// </summary>
        public void OnAllSystemInstancesAvailable()
        {
            var eventMgr = Deps.EventMgr;

            eventMgr.BeforeCompile += OnBeforeCompile;
            eventMgr.AfterCompile += OnAfterCompile;

            var dataLocationUpdate = ComponentManager.Singleton.GetSystemInstance<IDataLocationUpdate>();
            dataLocationUpdate.AddDeviceBindingType(typeof (MappingBinding));
        }

        /// <summary>
        /// When deviceAdapterFactory is null, as on the compile path, Deps.DeviceAdapterFactory is
        /// used; Execute passes its own factory.
        /// </summary>
        public static void UpdateIoMappingFrom(IMetaObjectStub referenceStub, IDeviceAdapterFactory deviceAdapterFactory = null)
        {
            // A device gets a key only when it has at least one input or output channel. Devices
            // without one are never converted, compared or saved.
            var currentIoMappingsByMetaObject = new Dictionary<IMetaObject, List<IoMappingVariable>>();

            var iecDeviceStubs = CodeObject.Finder.GetPlcDevicesFrom(referenceStub);
            
            foreach (var iecDeviceStub in iecDeviceStubs)
            {
                var deviceObject = iecDeviceStub.To<IDeviceObject>(false);
                var metaObject = deviceObject.MetaObject;

                foreach (IConnector9 connector in deviceObject.Connectors)
                {
                    // Counts only input and output parameters and restarts at 0 for each
                    // connector, so Byte is the channel's position within its connector rather
                    // than its parameter index.
                    int byteIndex = 0;
                    foreach (IParameter12 parameter in connector.HostParameterSet)
                    {
                        if (parameter.ChannelType == ChannelType.Input || parameter.ChannelType == ChannelType.Output)
                        {
                            if (!currentIoMappingsByMetaObject.ContainsKey(metaObject))
                            {
                                currentIoMappingsByMetaObject.Add(metaObject, new List<IoMappingVariable>());
                            }
                            var mappings = parameter.IoMapping.VariableMappings;
                            // Only the channel's first variable mapping is used, and the value is
                            // null when the channel has none.
                            var variable = mappings.Count > 0 ? mappings[0].Variable : null;

                            // A channel with sub-elements yields one entry per bit, all sharing
                            // the channel's Byte and variable. Otherwise it yields one entry with
                            // Bit left null and IsCreated false.
                            if (parameter.SubElements.Count > 0)
                            {
                                foreach (IDataElement7 bitMapping in parameter.SubElements)
                                {
                                    // Only the bit's first mapping is read. Without one, the bit
                                    // has no variable of its own and IsCreated stays false.
                                    var each = bitMapping.IoMapping.VariableMappings.Cast<IVariableMapping>().FirstOrDefault();
                                    var subVariable = each != null ? each.Variable : null;
                                    // The bit offset is converted to an invariant-culture string
                                    // and parsed back, so Bit gets the same integer whatever the
                                    // current culture is.
                                    currentIoMappingsByMetaObject[metaObject].Add(new IoMappingVariable
                                                                                      {
                                                                                          ByteSymbolicName = variable,
                                                                                          BitSymbolicName = subVariable,
                                                                                          IecAddress = bitMapping.IoMapping.IecAddress,
                                                                                          Byte = byteIndex,
                                                                                          Bit = int.Parse(bitMapping.GetBitOffset().ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture),
                                                                                          IsCreated = each != null ? each.CreateVariable : false,
                                                                                      });
                                }
                            }
                            else
                            {
                                currentIoMappingsByMetaObject[metaObject].Add(new IoMappingVariable
                                                                                  {
                                                                                      ByteSymbolicName = variable,
                                                                                      IecAddress = parameter.IoMapping.IecAddress,
                                                                                      Byte = byteIndex
                                                                                  });
                            }
                            // Advances only for input or output parameters, after all bits of the
                            // channel have been added.
                            byteIndex++;
                        }
                    }
                }
            }

            // One scratch mapping variable is shared by every CreateIoMappingVar call. Each call
            // resets its meta object and name before reading its access name.
            var mappingVariable = Deps.MappingVariableFactory.Create(false, false, false, false, true, true, false, true);

            var adapter = (deviceAdapterFactory ?? Deps.DeviceAdapterFactory).Create(new []{typeof(MappingBinding)});

            // Deferred: nothing is converted until ToArray below. A device is kept only if the
            // adapter accepts it and it has a parameters list header for MappingBinding.
            var ioMappingVarBinds = currentIoMappingsByMetaObject
                .Select(pair => new
                                    {
                                        metaObject = pair.Key,
                                        ioMapping = pair.Value 
                                    })
                .Where(ioMappingsByMetaObjectPair => adapter.IsValidDevice(Stubber.ToStub(ioMappingsByMetaObjectPair.metaObject.ProjectHandle, ioMappingsByMetaObjectPair.metaObject.ObjectGuid)) && adapter.GetParametersListHeader(typeof(MappingBinding), ioMappingsByMetaObjectPair.metaObject) != null).
                SelectMany(ioMappingsByMetaObjectPair => ConvertIoMappingVarBind(ioMappingsByMetaObjectPair.metaObject, ioMappingsByMetaObjectPair.ioMapping, mappingVariable))
                ;

            // The bindings currently stored for the devices under referenceStub, in the order the
            // adapter returns them.
            var currentBindingOnTarget = adapter.LoadDevicesFrom(referenceStub).Cast<MappingBinding>();

            var currentBinding = ioMappingVarBinds.ToArray();
            var currentBindingTarget = currentBindingOnTarget.ToArray();

            // Starts true when the counts differ. The loop below also sets it when any position
            // holds a different AccessName; for example, stored [A, B] against new [A, C] differs
            // at index 1.
            var lengthNotEqual = currentBinding.Length != currentBindingTarget.Length;

            if (!lengthNotEqual)
            {
                for (int i = 0; i < currentBinding.Length; i++)
                {
                    if (currentBinding[i].AccessName != currentBindingTarget[i].AccessName)
                    {
                        lengthNotEqual = true;
                        break;
                    }
                }
            }

            if (lengthNotEqual)
            {
                // Writes the whole new list in one call. When counts and names all match, nothing
                // is saved, so changes that leave every AccessName equal are not written.
                adapter.SaveDevices(currentBinding, SaveMode.DeleteAllGeneratedVariables, true);
            }
        }

        /// <summary>
        /// One row per channel or bit. Byte is the channel's position in its connector, Bit is the
        /// bit offset or null for a whole channel, and the symbolic names are the variables mapped
        /// to the channel and to the bit.
        /// </summary>
        class IoMappingVariable
        {
            public string ByteSymbolicName { get; set; }
            public string BitSymbolicName { get; set; }
            public string IecAddress { get; set; }
            public int Byte { get; set; }
            public int? Bit { get; set; }
            public bool IsCreated { get; set; }
        }

        /// <summary>
        /// For a whole channel, returns its variable or, if it has none, its IEC address. For a
        /// bit, the bit's own variable wins. Otherwise a channel variable In0 with bit 3 gives
        /// In0.3, and with neither name set the bit's IEC address is used.
        /// </summary>
        static string ConvertIoMappingVariable(IoMappingVariable mapping)
        {
            if (mapping.Bit == null)
            {
                return string.IsNullOrEmpty(mapping.ByteSymbolicName)
                    ? mapping.IecAddress
                    : mapping.ByteSymbolicName;
            }
            else
            {
                if (string.IsNullOrEmpty(mapping.ByteSymbolicName))
                {
                    return mapping.BitSymbolicName ?? mapping.IecAddress;
                }
                else
                {
                    return mapping.BitSymbolicName ?? string.Format(CultureInfo.InvariantCulture, "{0}.{1}", mapping.ByteSymbolicName, mapping.Bit);
                }
            }
        }

        static IEnumerable<MappingBinding> ConvertIoMappingVarBind(IMetaObject metaObject, IEnumerable<IoMappingVariable> mappings, IMappingVariable mappingVariable)
        {
            // Orders channels by their position, then the bits of a channel by their offset, so a
            // channel without bits sorts after every bit of the channels before it, however wide.
            var indexedMappings = mappings
                .OrderBy(mapping => mapping.Byte)
                .ThenBy(mapping => mapping.Bit ?? 0)
                ;

            // The device's list is rewritten from its first entry, one entry per channel in this order.
            int index = 0;
            foreach (IoMappingVariable mapping in indexedMappings)
            {
                var variableName = ConvertIoMappingVariable(mapping);

                var ioMappingVar = CreateIoMappingVar(metaObject, variableName, mapping.IsCreated, mappingVariable);
                // Index follows the sort order above, not the order in which channels were
                // collected.
                ioMappingVar.Index = index++;

                yield return ioMappingVar;
            }
        }

        /// <summary>
        /// A created variable gets the prefixed name directly. Any other name goes through the
        /// scratch mapping variable, and its derived AccessName is used, with .BitIndex appended
        /// when it reports a bit index but no direct variable.
        /// </summary>
        static MappingBinding CreateIoMappingVar(IMetaObject metaObject, string variableName, bool isCreated, IMappingVariable mappingVariable)
        {
            var result = new MappingBinding();

            var varName = string.Empty;

            if (isCreated)
            {
                varName = string.Join(".", GvlIoGlobalMappingName, variableName);
            }
            else
            {
                mappingVariable.SetMetaObject(metaObject);
                mappingVariable.VariableName = variableName;

                varName = mappingVariable.BitIndex != null && mappingVariable.DirectVariable == null ? string.Concat(mappingVariable.AccessName, ".", mappingVariable.BitIndex) : mappingVariable.AccessName;
            }

            // The binding's device is set before its name, in the same order used for the scratch
            // variable above.
            result.SetDeviceBinding(metaObject);
            result.VariableName = varName;

            return result;
        }

        /// <summary>
        /// Set by the first BeforeCompile and cleared by AfterCompile, so further BeforeCompile
        /// events in between do not run the update again.
        /// </summary>
        private bool _isCompiling;

        private void OnAfterCompile(object sender, CompileEventArgs e)
        {
            _isCompiling = false;
        }

        private void OnBeforeCompile(object sender, CompileEventArgs e)
        {
            if (!_isCompiling)
            {
                _isCompiling = true;

                // Resolves the compiled application in the primary project; if no stub is found,
                // no update runs for this compile.
                var primaryDeviceStub = Stubber.ToStub(AP.PrimaryProject, e.ApplicationGuid);
                if (primaryDeviceStub != null)
                {
                    UpdateIoMappingFrom(primaryDeviceStub);
                }
            }
        }

        /// <summary>
        /// The update run before a login (BehavioralHooks): the same update as before a compile, for
        /// the application's devices.
        /// </summary>
        public void Execute(IDeviceAdapterFactory deviceAdapterFactory, IMetaObjectStub applicationStub)
        {
            // Uses the caller's adapter factory instead of the one from Deps.
            UpdateIoMappingFrom(applicationStub, deviceAdapterFactory);
        }
    }
}
