using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using ImportExport.Attributes;

namespace CodeBase.DeviceBinding
{
    /// <summary>
    /// Writes the exportable values of device bindings to a text, and reads such a text back into
    /// the devices of a project. The text holds one Device element per binding, with the binding's
    /// schema id (<see cref="DeviceExportableAttribute"/>), its entry index for a parameter list,
    /// optionally the device's object name, and one Property element per exportable property.
    /// </summary>
    public class CommonRoutines
    {
        private const BindingFlags PropertyFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// Returns the text of the bindings of exportable types; the others are left out.
        /// </summary>
        /// <param name="deviceBindings">The bindings.</param>
        /// <param name="withObjectNames">True to name each binding's device object, so that one
        /// text can hold several devices.</param>
        public string Export(IEnumerable<IDeviceBinding> deviceBindings, bool withObjectNames)
        {
            var devices = new XElement("Devices");
            foreach (IDeviceBinding binding in deviceBindings)
            {
                var exportable = (DeviceExportableAttribute)binding.GetType().GetCustomAttributes(typeof(DeviceExportableAttribute), false).FirstOrDefault();
                if (exportable == null)
                {
                    continue;
                }

                var device = new XElement("Device", new XAttribute("Type", exportable.ExportImportSchemaId));
                if (withObjectNames)
                {
                    device.Add(new XAttribute("Name", binding.MetaObject.Name));
                }

                if (binding is IDeviceIndexed indexed)
                {
                    device.Add(new XAttribute("Index", indexed.Index));
                }

                foreach (PropertyInfo property in binding.GetType().GetProperties(PropertyFlags).Where(IsExportable))
                {
                    device.Add(new XElement("Property", new XAttribute("Name", property.Name), DeviceAdapter.ToText(property.GetValue(binding, null))));
                }

                devices.Add(device);
            }

            return devices.ToString();
        }

        /// <summary>
        /// Writes the values of an exported text into the devices of the project. Each Device
        /// element goes to the device object it names, else to the one named deviceName, below
        /// parentGuid (anywhere in the project for Guid.Empty). Nothing is written unless every
        /// element can be.
        /// </summary>
        /// <returns>Null, or the message telling why nothing was imported.</returns>
        public string Import(string deviceName, string exportString, int projectHandle, IEnumerable<Type> deviceBindingTypes, Guid parentGuid)
        {
            XElement devices;
            try
            {
                devices = XElement.Parse(exportString);
            }
            catch (XmlException exception)
            {
                return string.Format(CultureInfo.CurrentCulture, Strings.CommonRoutines_InvalidText, deviceName, exception.Message);
            }

            var toSave = new List<(DeviceAdapter Adapter, IDeviceBinding Binding)>();
            foreach (XElement device in devices.Elements("Device"))
            {
                string schemaId = (string)device.Attribute("Type");
                Type type = deviceBindingTypes.FirstOrDefault(t => t.GetCustomAttributes(typeof(DeviceExportableAttribute), false)
                                                                    .Cast<DeviceExportableAttribute>()
                                                                    .Any(exportable => exportable.ExportImportSchemaId == schemaId));
                if (type == null)
                {
                    return string.Format(CultureInfo.CurrentCulture, Strings.CommonRoutines_UnknownType, deviceName, schemaId);
                }

                string objectName = (string)device.Attribute("Name") ?? deviceName;
                int? index = (int?)device.Attribute("Index");
                var adapter = new DeviceAdapter(new[] { type });
                IDeviceBinding binding = FindDevices(projectHandle, parentGuid, objectName)
                    .SelectMany(adapter.LoadDevices)
                    .FirstOrDefault(loaded => !(loaded is IDeviceIndexed indexed) || indexed.Index == index);
                if (binding == null)
                {
                    return string.Format(CultureInfo.CurrentCulture, Strings.CommonRoutines_NoDevice, deviceName, objectName, schemaId);
                }

                foreach (XElement value in device.Elements("Property"))
                {
                    PropertyInfo property = type.GetProperty((string)value.Attribute("Name"), PropertyFlags);
                    if (property == null || !IsExportable(property) || property.GetSetMethod(true) == null)
                    {
                        continue;
                    }

                    try
                    {
                        property.SetValue(binding, DeviceAdapter.FromText(property.PropertyType, value.Value), null);
                    }
                    catch (Exception exception) when (exception is FormatException || exception is ArgumentException || exception is NotSupportedException)
                    {
                        return string.Format(CultureInfo.CurrentCulture, Strings.CommonRoutines_InvalidValue, deviceName, value.Value, property.Name, objectName);
                    }
                }

                IDeviceVerifier denied = DeviceAdapter.FindDeniedSave(binding);
                if (denied != null)
                {
                    return denied.FullMessage;
                }

                toSave.Add((adapter, binding));
            }

            foreach (var (adapter, binding) in toSave)
            {
                adapter.SaveDevice(binding);
            }

            return null;
        }

        private static bool IsExportable(PropertyInfo property)
        {
            return property.GetCustomAttributes(typeof(ExportableAttribute), true).Length > 0;
        }

        private static IEnumerable<IMetaObject> FindDevices(int projectHandle, Guid parentGuid, string objectName)
        {
            IObjectManager objectManager = SystemInstances.ObjectMgr;
            IEnumerable<Guid> objectGuids = parentGuid == Guid.Empty
                ? objectManager.GetAllObjects(projectHandle)
                : objectManager.GetMetaObjectStub(projectHandle, parentGuid).SubObjectGuids;
            return objectGuids.Select(objectGuid => objectManager.GetMetaObjectStub(projectHandle, objectGuid))
                              .Where(stub => stub.Name == objectName && typeof(IDeviceObject).IsAssignableFrom(stub.ObjectType))
                              .Select(stub => objectManager.GetObjectToRead(projectHandle, stub.ObjectGuid))
                              .ToList();
        }
    }
}
