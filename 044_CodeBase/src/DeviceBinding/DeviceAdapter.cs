using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using CodeBase.DeviceBinding.ParameterBinding;
using CodeObject;

namespace CodeBase.DeviceBinding
{
    /// <summary>
    /// Reads the devices of a project into instances of the binding types added to it, and writes
    /// such instances back into the devices' parameters. A binding type names its device
    /// (<see cref="DeviceBindAttribute"/>), the device's connector (<see cref="ConnectorBindAttribute"/>)
    /// and, for each bound property, the parameter (<see cref="ParameterBindAttribute"/>).
    /// </summary>
    public class DeviceAdapter : global::DeviceBinding.IDeviceAdapter
    {
        private const BindingFlags PropertyFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        private readonly List<Type> _deviceBindTypes = new List<Type>();

        private readonly Dictionary<Type, ParametersListHeader> _headers = new Dictionary<Type, ParametersListHeader>();

        // Shared by all adapters: a binding's range (Min/MaxIndex) asks a new adapter for the
        // description a loaded device gave its type.
        private static readonly Dictionary<Type, Dictionary<string, PropertyDescription>> _descriptions = new Dictionary<Type, Dictionary<string, PropertyDescription>>();

        public DeviceAdapter()
        {
        }

        public DeviceAdapter(IEnumerable<Type> deviceBindTypes)
        {
            AddDeviceBindType(deviceBindTypes.ToArray());
        }

        /// <summary>
        /// Adds binding types whose devices are loaded; a type added twice is kept once.
        /// </summary>
        public void AddDeviceBindType(params Type[] deviceBindTypes)
        {
            foreach (Type type in deviceBindTypes)
            {
                if (!_deviceBindTypes.Contains(type))
                {
                    _deviceBindTypes.Add(type);
                }
            }
        }

        /// <summary>
        /// Returns the added binding types that apply to devices of the identification.
        /// </summary>
        public IEnumerable<Type> GetDeviceTypes(IDeviceIdentification deviceIdentification)
        {
            return _deviceBindTypes.Where(type => type.GetCustomAttributes(typeof(DeviceBindAttribute), true)
                                                      .Cast<DeviceBindAttribute>()
                                                      .Any(bind => bind.IsMatch(deviceIdentification))
                                                  || type.GetCustomAttributes(typeof(DeviceMatchAttribute), true)
                                                      .Cast<DeviceMatchAttribute>()
                                                      .Any(match => match.IsMatch(deviceIdentification)))
                                   .ToList();
        }

        /// <summary>
        /// Loads the bindings of all devices of the project.
        /// </summary>
        /// <param name="projectHandle">The project.</param>
        /// <param name="toModify">True to load the objects for modification.</param>
        /// <param name="ignoreErrors">True to leave out a device that lacks a bound parameter
        /// instead of failing.</param>
        public IEnumerable<IDeviceBinding> LoadDevices(int projectHandle, bool toModify, bool ignoreErrors)
        {
            IObjectManager objectManager = SystemInstances.ObjectMgr;
            // only devices and their explicit connectors hold bindings, so no other object is taken
            // (for modification it might be guarded)
            return objectManager.GetAllObjects(projectHandle)
                                .Where(objectGuid => IsDeviceOrConnector(objectManager.GetMetaObjectStub(projectHandle, objectGuid).ObjectType))
                                .SelectMany(objectGuid => Load(GetObject(projectHandle, objectGuid, toModify), ignoreErrors))
                                .ToList();
        }

        /// <summary>
        /// Loads the bindings of one object and, if recursive, of all objects below it.
        /// </summary>
        public IEnumerable<IDeviceBinding> LoadDevices(int projectHandle, Guid objectGuid, bool recursive = false)
        {
            return LoadDevices(projectHandle, new[] { objectGuid }, recursive);
        }

        /// <summary>
        /// Loads the bindings of the objects and, if recursive, of all objects below them.
        /// </summary>
        public IEnumerable<IDeviceBinding> LoadDevices(int projectHandle, IEnumerable<Guid> objectGuids, bool recursive = false)
        {
            var bindings = new List<IDeviceBinding>();
            foreach (Guid objectGuid in objectGuids)
            {
                bindings.AddRange(Load(GetObject(projectHandle, objectGuid, false), false));
                if (recursive)
                {
                    bindings.AddRange(LoadDevices(projectHandle, SystemInstances.ObjectMgr.GetMetaObjectStub(projectHandle, objectGuid).SubObjectGuids, true));
                }
            }

            return bindings;
        }

        /// <summary>
        /// Loads the bindings of one object, read or taken for modification as it is given.
        /// </summary>
        public IEnumerable<IDeviceBinding> LoadDevices(IMetaObject metaObject)
        {
            return Load(metaObject, false).ToList();
        }

        /// <summary>
        /// Writes the binding's bound properties into its device.
        /// </summary>
        public void SaveDevice(IDeviceBinding deviceBinding)
        {
            SaveDevices(new[] { deviceBinding });
        }

        /// <summary>
        /// Writes the bindings' bound properties into their devices, each device once. A binding
        /// that fails a verifier which denies saving is not written.
        /// </summary>
        public void SaveDevices(IEnumerable<IDeviceBinding> deviceBindings)
        {
            foreach (var byObject in deviceBindings.Where(binding => FindDeniedSave(binding) == null)
                                                   .GroupBy(binding => (binding.MetaObject.ProjectHandle, binding.MetaObject.ObjectGuid)))
            {
                IMetaObject metaObject = byObject.First().MetaObject;
                if (!metaObject.IsToModify)
                {
                    metaObject = SystemInstances.ObjectMgr.GetObjectToModify(metaObject.ProjectHandle, metaObject.ObjectGuid);
                }

                foreach (IDeviceBinding binding in byObject)
                {
                    Write(binding, metaObject.Object is IExplicitConnector connectorObject ? connectorObject.HostParameterSet : FindParameterSet(binding.GetType(), (IDeviceObject)metaObject.Object));
                }

                SystemInstances.ObjectMgr.SetObject(metaObject, true, null);
            }
        }

        /// <summary>
        /// Returns the description of a bound property from the device it was last loaded from, or
        /// null when no device of the type was loaded.
        /// </summary>
        public PropertyDescription GetPropertyDescription(Type deviceBindingType, string propertyName)
        {
            PropertyDescription description = null;
            if (_descriptions.TryGetValue(deviceBindingType, out var descriptions))
            {
                descriptions.TryGetValue(propertyName, out description);
            }

            return description;
        }

        /// <summary>
        /// Returns the description of a bound property of the binding's type (see above).
        /// </summary>
        public PropertyDescription GetPropertyDescription(IDeviceBinding deviceBinding, string propertyName)
        {
            return GetPropertyDescription(deviceBinding.GetType(), propertyName);
        }

        /// <summary>
        /// Returns the header of the parameter list of the type, from the device it was last
        /// loaded from, or null.
        /// </summary>
        public ParametersListHeader GetParametersListHeader(Type deviceBindingType)
        {
            _headers.TryGetValue(deviceBindingType, out ParametersListHeader header);
            return header;
        }

        /// <summary>
        /// Runs the verifiers of the binding class and of its properties. With addMessages, each
        /// message of a failed verifier goes to the message storage, on the binding's object.
        /// </summary>
        /// <returns>True when every verifier passed.</returns>
        public bool Verifier(IDeviceBinding deviceBinding, bool addMessages)
        {
            bool isValid = true;
            foreach (IDeviceVerifier verifier in GetVerifiers(deviceBinding.GetType(), deviceBinding as CodeUtil.IAllowVerifier))
            {
                if (!verifier.Verifier(deviceBinding))
                {
                    isValid = false;
                    if (addMessages)
                    {
                        var objectRef = new ObjectRef(deviceBinding.MetaObject.ProjectHandle, deviceBinding.MetaObject.ObjectGuid);
                        do
                        {
                            CdsObjectsHelper.AP.Deps.CreateMessager().Add(objectRef, verifier.Severity, "{0}", verifier.FullMessage);
                        }
                        while (verifier is IMultipleMessagesVerifier multiple && multiple.MoveNext());
                    }
                }
            }

            foreach (var verifier in deviceBinding.GetType().GetCustomAttributes(true).OfType<global::DeviceBinding.Verifiers.IDevicePropertyVerifier>())
            {
                foreach (var message in verifier.Verify(new global::DeviceBinding.Verifiers.DeviceVerifierContext(this, deviceBinding)))
                {
                    isValid = false;
                    if (addMessages)
                    {
                        CdsObjectsHelper.AP.Deps.CreateMessager().Add(new ObjectRef(deviceBinding.MetaObject.ProjectHandle, deviceBinding.MetaObject.ObjectGuid), message.Severity, "{0}", message.FullMessage);
                    }
                }
            }

            return isValid;
        }

        /// <summary>
        /// Runs the verifiers of one property and returns the first that fails, or null.
        /// </summary>
        public IDeviceVerifier Verifier(IDeviceBinding deviceBinding, string propertyName)
        {
            PropertyInfo property = deviceBinding.GetType().GetProperty(propertyName, PropertyFlags);
            return property.GetCustomAttributes(true).OfType<IDeviceVerifier>().FirstOrDefault(verifier => !verifier.Verifier(deviceBinding));
        }

        /// <summary>
        /// Removes every entry of the type's parameter list from the device the editor modifies.
        /// </summary>
        public void CleanParametersList(Type deviceBindingType, DeviceEditorWrapper editor)
        {
            CleanParametersList(deviceBindingType, editor.Editor.GetObjectToModify());
        }

        /// <summary>
        /// Removes every entry of the type's parameter list from the device of the object.
        /// </summary>
        public void CleanParametersList(Type deviceBindingType, IMetaObject metaObject)
        {
            var device = (IDeviceObject)metaObject.Object;
            IParameterSet parameterSet = FindParameterSet(deviceBindingType, device);
            var listHeader = (ParametersListHeaderAttribute)deviceBindingType.GetCustomAttributes(typeof(ParametersListHeaderAttribute), true).FirstOrDefault();
            ParametersListHeader header = listHeader == null || parameterSet == null ? null : ParametersListHeader.Read(parameterSet, listHeader.ParameterId);
            for (int index = 0; header != null && index < header.MaxCount; index++)
            {
                parameterSet.RemoveParameter(header.FirstParameterId + index);
            }
        }

        /// <summary>
        /// Returns the first verifier of the binding that fails and denies saving, or null.
        /// </summary>
        internal static IDeviceVerifier FindDeniedSave(IDeviceBinding deviceBinding)
        {
            return GetVerifiers(deviceBinding.GetType()).FirstOrDefault(verifier => !verifier.Verifier(deviceBinding) && verifier.IsDeniedSave);
        }

        internal static string ToText(object value)
        {
            if (value == null)
            {
                return string.Empty;
            }

            if (value is bool flag)
            {
                return flag ? "TRUE" : "FALSE";
            }

            if (value is Enum)
            {
                return Convert.ToInt64(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
            }

            return TypeDescriptor.GetConverter(value.GetType()).ConvertToInvariantString(value);
        }

        internal static object FromText(Type type, string text)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(bool))
            {
                return string.Equals(text, "TRUE", StringComparison.OrdinalIgnoreCase) || text == "1";
            }

            if (type.IsEnum)
            {
                return long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out long number)
                    ? Enum.ToObject(type, number)
                    : Enum.Parse(type, text, true);
            }

            return TypeDescriptor.GetConverter(type).ConvertFromInvariantString(text);
        }

        /// <summary>
        /// The properties that are read from and written to parameters: bound, with a value that
        /// converts from and to text.
        /// </summary>
        internal static IEnumerable<(PropertyInfo Property, ParameterBindAttribute Bind)> GetBoundProperties(Type deviceBindingType)
        {
            foreach (PropertyInfo property in deviceBindingType.GetProperties(PropertyFlags))
            {
                var bind = (ParameterBindAttribute)property.GetCustomAttributes(typeof(ParameterBindAttribute), true).FirstOrDefault();
                Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                if (bind != null && (type.IsEnum || TypeDescriptor.GetConverter(type).CanConvertFrom(typeof(string)) || AccessProvider(property) != null))
                {
                    yield return (property, bind);
                }
            }
        }

        private static IParameterAccessProvider AccessProvider(PropertyInfo property)
        {
            return property.GetCustomAttributes(true).OfType<IParameterAccessProvider>().FirstOrDefault();
        }

        private static IEnumerable<IDeviceVerifier> GetVerifiers(Type deviceBindingType, CodeUtil.IAllowVerifier allow = null)
        {
            if (deviceBindingType.IsDefined(typeof(global::DeviceBinding.Verifiers.NoVerifyAttribute), true))
            {
                return Enumerable.Empty<IDeviceVerifier>();
            }

            // A binding that allows verification only of some properties leaves the others out.
            return deviceBindingType.GetCustomAttributes(true).OfType<IDeviceVerifier>()
                .Concat(deviceBindingType.GetProperties(PropertyFlags)
                                         .Where(property => allow == null || !_descriptions.TryGetValue(deviceBindingType, out var descriptions)
                                                            || !descriptions.TryGetValue(property.Name, out var description) || allow.AllowVerify(description))
                                         .SelectMany(property => property.GetCustomAttributes(true).OfType<IDeviceVerifier>()));
        }

        private static bool IsDeviceOrConnector(Type objectType) =>
            typeof(IDeviceObject).IsAssignableFrom(objectType) || typeof(IExplicitConnector).IsAssignableFrom(objectType);

        private static IMetaObject GetObject(int projectHandle, Guid objectGuid, bool toModify)
        {
            IObjectManager objectManager = SystemInstances.ObjectMgr;
            return toModify ? objectManager.GetObjectToModify(projectHandle, objectGuid) : objectManager.GetObjectToRead(projectHandle, objectGuid);
        }

        private static IParameterSet FindParameterSet(Type deviceBindingType, IDeviceObject device)
        {
            return FindConnector(deviceBindingType, device)?.HostParameterSet;
        }

        private static IConnector FindConnector(Type deviceBindingType, IDeviceObject device)
        {
            var connectorBind = (ConnectorBindAttribute)deviceBindingType.GetCustomAttributes(typeof(ConnectorBindAttribute), true).FirstOrDefault();
            var match = (DeviceMatchAttribute)deviceBindingType.GetCustomAttributes(typeof(DeviceMatchAttribute), true).FirstOrDefault();
            return connectorBind != null
                ? connectorBind.FindConnector(device.Connectors)
                : match != null ? match.FindConnector(device.Connectors) : device.Connectors.Cast<IConnector>().FirstOrDefault();
        }

        /// <summary>
        /// Finds the data element a property is bound to: the parameter (for a list entry, the
        /// entry's parameter), then each step of the path. Bit is the bit number of a "BitN" step.
        /// </summary>
        private static IDataElement Resolve(IParameterSet parameterSet, IDeviceBinding binding, ParametersListHeader header, string idOrPath, long id, out int bit)
        {
            bit = -1;
            if (id < 0)
            {
                id = header.FirstParameterId + ((IDeviceIndexed)binding).Index;
            }

            IDataElement element = parameterSet.GetParameter(id);
            foreach (string step in (idOrPath ?? "Value").Split('/'))
            {
                if (element == null || step == "Value")
                {
                    continue;
                }

                if (step.StartsWith("Bit", StringComparison.Ordinal) && int.TryParse(step.Substring(3), NumberStyles.None, CultureInfo.InvariantCulture, out int bitNumber))
                {
                    bit = bitNumber;
                }
                else
                {
                    element = element.HasSubElements && element.SubElements.Contains(step) ? element.SubElements[step] : null;
                }
            }

            return element;
        }

        private IEnumerable<IDeviceBinding> Load(IMetaObject metaObject, bool ignoreErrors)
        {
            // An explicit connector is an object of its own below its device: it gives the bindings
            // of its device's types that bind that connector, from its own parameters.
            var connectorObject = metaObject.Object as IExplicitConnector;
            var device = connectorObject == null ? metaObject.Object as IDeviceObject
                : SystemInstances.ObjectMgr.GetObjectToRead(metaObject.ProjectHandle, metaObject.ParentObjectGuid).Object as IDeviceObject;
            if (device == null)
            {
                yield break;
            }

            foreach (Type type in GetDeviceTypes(device.DeviceIdentification))
            {
                IParameterSet parameterSet = connectorObject == null ? FindParameterSet(type, device)
                    : FindConnector(type, device)?.ConnectorId == connectorObject.ConnectorId ? connectorObject.HostParameterSet : null;
                if (parameterSet == null)
                {
                    continue;
                }

                var listHeader = (ParametersListHeaderAttribute)type.GetCustomAttributes(typeof(ParametersListHeaderAttribute), true).FirstOrDefault();
                var mappingBind = (IOMappingBindAttribute)type.GetCustomAttributes(typeof(IOMappingBindAttribute), true).FirstOrDefault();
                if (listHeader == null && mappingBind != null)
                {
                    // an I/O mapping binding stands for one channel: each mapped parameter from the first id through the
                    // search range (its index offset the id after the first), and each bit of it ("index.bit") unless the type says not
                    var channels = new List<(IDataElement Element, string Index)>();
                    bool bits = !type.IsDefined(typeof(DontLoadBitSubelementMappingAttribute), true);
                    foreach (IParameter parameter in parameterSet.Cast<IParameter>().Where(p => p.Id >= mappingBind.FirstId && p.Id <= mappingBind.FirstId + mappingBind.SearchRange && p.IoMapping != null).OrderBy(p => p.Id))
                    {
                        string index = (parameter.Id - mappingBind.FirstId).ToString(CultureInfo.InvariantCulture);
                        channels.Add((parameter, index));
                        for (int bit = 0; bits && parameter.HasSubElements && bit < parameter.SubElements.Count; bit++)
                        {
                            channels.Add((parameter.SubElements[bit], index + "." + bit));
                        }
                    }

                    foreach (var channel in channels.Where(channel => channel.Element.IoMapping != null))
                    {
                        IDeviceBinding binding = ReadMapping(type, metaObject, parameterSet, channel.Element, channel.Index, ignoreErrors);
                        if (binding != null)
                        {
                            yield return binding;
                        }
                    }

                    continue;
                }

                if (listHeader == null)
                {
                    IDeviceBinding binding = Read(type, metaObject, parameterSet, null, -1, ignoreErrors);
                    if (binding != null)
                    {
                        yield return binding;
                    }

                    continue;
                }

                ParametersListHeader header = ParametersListHeader.Read(parameterSet, listHeader.ParameterId);
                if (header == null)
                {
                    continue;
                }

                _headers[type] = header;
                for (int index = 0; index < header.MaxCount; index++)
                {
                    if (parameterSet.Contains(header.FirstParameterId + index))
                    {
                        IDeviceBinding binding = Read(type, metaObject, parameterSet, header, index, ignoreErrors);
                        if (binding != null)
                        {
                            yield return binding;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates a binding of the type for one I/O channel: the element's name, type, address and
        /// first mapped variable, and where it sits (see <see cref="IOMappingBindAttribute"/>).
        /// </summary>
        private IDeviceBinding ReadMapping(Type type, IMetaObject metaObject, IParameterSet parameterSet, IDataElement element, string indexOffset, bool ignoreErrors)
        {
            IDeviceBinding binding = Read(type, metaObject, parameterSet, null, -1, ignoreErrors);
            if (binding is IIOMappingData mapping)
            {
                mapping.IndexOffset = indexOffset;
                mapping.Channel = element.VisibleName;
                mapping.Type = element.BaseType;
                mapping.Address = element.IoMapping.IecAddress;
                if (element.IoMapping.VariableMappings.Count > 0)
                {
                    mapping.Variable = element.IoMapping.VariableMappings[0].Variable;
                    mapping.IsCreateVariable = element.IoMapping.VariableMappings[0].CreateVariable;
                }
            }

            return binding;
        }

        /// <summary>
        /// Creates a binding of the type and fills its bound properties from the parameter set;
        /// null when a parameter is missing and errors are ignored.
        /// </summary>
        private IDeviceBinding Read(Type type, IMetaObject metaObject, IParameterSet parameterSet, ParametersListHeader header, int index, bool ignoreErrors)
        {
            var binding = (IDeviceBinding)Activator.CreateInstance(type, true);
            binding.SetDeviceBinding(metaObject);
            if (binding is IDeviceIndexed indexed)
            {
                indexed.Index = index;
            }

            if (!_descriptions.TryGetValue(type, out var descriptions))
            {
                descriptions = _descriptions[type] = new Dictionary<string, PropertyDescription>();
            }

            foreach (PropertyInfo property in type.GetProperties(PropertyFlags).Where(property => property.IsDefined(typeof(InterfaceNameBindAttribute), true)))
            {
                property.SetValue(binding, (metaObject.Object as IConnector ?? FindConnector(type, (IDeviceObject)metaObject.Object))?.VisibleInterfaceName, null);
            }

            foreach (var (property, bind) in GetBoundProperties(type))
            {
                IDataElement element = Resolve(parameterSet, binding, header, bind.Path, bind.Id, out int bit);
                if (bind.ExistPropertyName != null)
                {
                    type.GetProperty(bind.ExistPropertyName, PropertyFlags).SetValue(binding, element != null, null);
                }

                if (element == null)
                {
                    if (bind.IgnoreWhenNonExistent)
                    {
                        descriptions.Remove(property.Name);
                        if (bind.DefaultValue != null)
                        {
                            property.SetValue(binding, bind.DefaultValue, null);
                        }

                        continue;
                    }

                    if (ignoreErrors)
                    {
                        return null;
                    }

                    throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, Strings.DeviceAdapter_MissingParameter, metaObject.Name, type.Name, property.Name));
                }

                descriptions[property.Name] = new PropertyDescription(property, element);
                if (AccessProvider(property) is IParameterAccessProvider provider)
                {
                    object current = property.GetValue(binding, null);
                    object value = provider.Read(element, current);
                    if (!ReferenceEquals(value, current))
                    {
                        property.SetValue(binding, value, null);
                    }
                }
                else if (property.GetSetMethod(true) != null)
                {
                    string text = bit < 0 ? element.Value : ((long.Parse(element.Value, CultureInfo.InvariantCulture) >> bit) & 1).ToString(CultureInfo.InvariantCulture);
                    property.SetValue(binding, FromText(property.PropertyType, text), null);
                }
            }

            if (header != null)
            {
                foreach (PropertyInfo property in type.GetProperties(PropertyFlags))
                {
                    var description = (PropertyDescriptionAttribute)property.GetCustomAttributes(typeof(PropertyDescriptionAttribute), true).FirstOrDefault();
                    IDataElement element = description == null ? null : Resolve(parameterSet, binding, header, description.ParameterSubElementName, -1, out _);
                    if (element != null)
                    {
                        descriptions[property.Name] = new PropertyDescription(property, element);
                    }
                }
            }

            return binding;
        }

        private void Write(IDeviceBinding binding, IParameterSet parameterSet)
        {
            Type type = binding.GetType();
            var listHeader = (ParametersListHeaderAttribute)type.GetCustomAttributes(typeof(ParametersListHeaderAttribute), true).FirstOrDefault();
            ParametersListHeader header = listHeader == null ? null : ParametersListHeader.Read(parameterSet, listHeader.ParameterId);
            foreach (var (property, bind) in GetBoundProperties(type))
            {
                IDataElement element = Resolve(parameterSet, binding, header, bind.Path, bind.Id, out int bit);
                if (element == null)
                {
                    if (bind.IgnoreWhenNonExistent)
                    {
                        continue;
                    }

                    throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, Strings.DeviceAdapter_MissingParameter, binding.MetaObject.Name, type.Name, property.Name));
                }

                if (AccessProvider(property) is IParameterAccessProvider provider)
                {
                    provider.Write(element, property.GetValue(binding, null));
                    continue;
                }

                string text = ToText(property.GetValue(binding, null));
                if (bit >= 0)
                {
                    long mask = 1L << bit;
                    long value = long.Parse(element.Value, CultureInfo.InvariantCulture);
                    text = (FromText(typeof(bool), text) is true ? value | mask : value & ~mask).ToString(CultureInfo.InvariantCulture);
                }

                element.Value = text;
            }
        }

        /// <summary>Whether the stub is a device that one of the binding types binds.</summary>
        public bool IsValidDevice(IMetaObjectStub stub)
        {
            return typeof(IDeviceObject).IsAssignableFrom(stub.ObjectType)
                && GetDeviceTypes(((IDeviceObject)GetObject(stub.ProjectHandle, stub.ObjectGuid, false).Object).DeviceIdentification).Any();
        }

        /// <summary>The bindings of the devices at and below the stub (a PLC's devices).</summary>
        public IEnumerable<IDeviceBinding> LoadDevicesFrom(IMetaObjectStub targetStub)
        {
            return LoadDevices(targetStub.ProjectHandle, targetStub.ObjectGuid, true);
        }

        /// <summary>
        /// The text of the custom item of that name that the device description gives the
        /// binding's connector; empty when there is none.
        /// </summary>
        public string GetCustomTag(IDeviceBinding deviceBinding, string tagName)
        {
            IDeviceObject device = DeviceBindHelper.GetDeviceObject(deviceBinding.MetaObject);
            var connectorBind = (ConnectorBindAttribute)deviceBinding.GetType().GetCustomAttributes(typeof(ConnectorBindAttribute), true).FirstOrDefault();
            IConnector connector = connectorBind != null ? connectorBind.FindConnector(device.Connectors) : device.Connectors.Cast<IConnector>().FirstOrDefault();
            for (int i = 0; connector != null && i < connector.CustomItems.Count; i++)
            {
                if (connector.CustomItems[i].Name == tagName)
                {
                    return connector.CustomItems[i].Data.Trim();
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// The text of the custom item of that name that the device description gives the
        /// connector of the binding type in the device; empty when there is none.
        /// </summary>
        public string GetCustomTag(Type deviceBindingType, IDeviceObject device, string tagName)
        {
            var connectorBind = (ConnectorBindAttribute)deviceBindingType.GetCustomAttributes(typeof(ConnectorBindAttribute), true).FirstOrDefault();
            IConnector connector = connectorBind != null ? connectorBind.FindConnector(device.Connectors) : device.Connectors.Cast<IConnector>().FirstOrDefault();
            for (int i = 0; connector != null && i < connector.CustomItems.Count; i++)
            {
                if (connector.CustomItems[i].Name == tagName)
                {
                    return connector.CustomItems[i].Data.Trim();
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Writes the binding into its device. The in-memory object manager keeps no dirty state of
        /// its own, so every <see cref="SaveMode"/> writes as <see cref="SaveDevice(IDeviceBinding)"/>
        /// does; the binding names its object, so the editor adds nothing.
        /// </summary>
        public void SaveDevice(IDeviceBinding deviceBinding, SaveMode saveMode, DeviceEditorWrapper editor)
        {
            SaveDevice(deviceBinding);
        }

        /// <summary>
        /// Returns the descriptions of the type's bound properties from the device it was last
        /// loaded from; none when no device of the type was loaded.
        /// </summary>
        public IEnumerable<PropertyDescription> GetPropertyDescriptions(Type deviceBindingType)
        {
            return _descriptions.TryGetValue(deviceBindingType, out var descriptions) ? descriptions.Values.ToArray() : new PropertyDescription[0];
        }

        /// <summary>
        /// Returns where the bound properties that match sit in each device of the project that the
        /// binding types bind: the connector, the parameter and its sub element, and the object.
        /// </summary>
        public IEnumerable<global::DeviceBinding.ParameterReference> GetParametersReferences(int projectHandle, Func<PropertyInfo, bool> match)
        {
            foreach (IDeviceBinding binding in LoadDevices(projectHandle, false, true))
            {
                var connectorBind = (ConnectorBindAttribute)binding.GetType().GetCustomAttributes(typeof(ConnectorBindAttribute), true).FirstOrDefault();
                var connectors = ((IDeviceObject)binding.MetaObject.Object).Connectors;
                IConnector connector = connectorBind != null ? connectorBind.FindConnector(connectors) : connectors.Cast<IConnector>().FirstOrDefault();
                foreach (var (property, bind) in GetBoundProperties(binding.GetType()).Where(bound => bound.Bind.Id >= 0 && match(bound.Property)))
                {
                    yield return new global::DeviceBinding.ParameterReference(connector.ConnectorId, bind.Id, bind.Path == "Value" ? null : bind.Path)
                    {
                        ObjectGuid = binding.MetaObject.ObjectGuid,
                    };
                }
            }
        }

        /// <summary>
        /// The bindings of the devices at and below the stub, read or taken for modification, and
        /// skipping devices whose binding fails to load when errors are ignored.
        /// </summary>
        public IEnumerable<IDeviceBinding> LoadDevicesFrom(IMetaObjectStub targetStub, bool toModify, bool ignoreErrors)
        {
            var bindings = Load(GetObject(targetStub.ProjectHandle, targetStub.ObjectGuid, toModify), ignoreErrors).ToList();
            foreach (Guid subObjectGuid in targetStub.SubObjectGuids)
            {
                bindings.AddRange(LoadDevicesFrom(SystemInstances.ObjectMgr.GetMetaObjectStub(targetStub.ProjectHandle, subObjectGuid), toModify, ignoreErrors));
            }

            return bindings;
        }

        /// <summary>
        /// Writes the bindings into their devices as <see cref="SaveDevices(IEnumerable{IDeviceBinding})"/>
        /// does (each device once, committed): as for <see cref="SaveDevice(IDeviceBinding, SaveMode, DeviceEditorWrapper)"/>,
        /// the mode and the editor add nothing here.
        /// </summary>
        public void SaveDevices(IEnumerable<IDeviceBinding> deviceBindings, SaveMode saveMode, bool commit, DeviceEditorWrapper editor = null)
        {
            SaveDevices(deviceBindings);
        }

        /// <summary>The devices at and below the stub that the binding types bind.</summary>
        public IEnumerable<IMetaObjectStub> GetDeviceableObjectsFrom(IMetaObjectStub stub)
        {
            var stubs = IsValidDevice(stub) ? new List<IMetaObjectStub> { stub } : new List<IMetaObjectStub>();
            foreach (Guid subObjectGuid in stub.SubObjectGuids)
            {
                stubs.AddRange(GetDeviceableObjectsFrom(SystemInstances.ObjectMgr.GetMetaObjectStub(stub.ProjectHandle, subObjectGuid)));
            }

            return stubs;
        }

        /// <summary>The number of bindings the objects hold (those that fail to load count none).</summary>
        public int CountDevices(IEnumerable<IMetaObjectStub> stubs)
        {
            return stubs.Sum(stub => Load(GetObject(stub.ProjectHandle, stub.ObjectGuid, false), true).Count());
        }

        /// <summary>
        /// Reads the header of the parameter list the binding type names from the object: a device
        /// (the type's connector of it) or a connector object. Null when the type names no list or
        /// the object holds no such header.
        /// </summary>
        public IParametersListHeader GetParametersListHeader(Type deviceBindingType, IMetaObject metaObject)
        {
            var listHeader = (ParametersListHeaderAttribute)deviceBindingType.GetCustomAttributes(typeof(ParametersListHeaderAttribute), true).FirstOrDefault();
            IParameterSet parameterSet = metaObject.Object is IDeviceObject device ? FindParameterSet(deviceBindingType, device) : (metaObject.Object as IConnector)?.HostParameterSet;
            return listHeader == null || parameterSet == null ? null : ParametersListHeader.Read(parameterSet, listHeader.ParameterId);
        }
    }
}
