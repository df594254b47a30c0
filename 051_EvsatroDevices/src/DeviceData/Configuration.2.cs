using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Diagnostics.CodeAnalysis;

using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Views;
using _3S.ElreVia.DeviceObject;

using CodeBase.Guids;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.ShapeControllers;

namespace Evsatro.Devices.DeviceData
{
    /// <summary>
    /// Configuration object holding and managing the entire <see cref="DeviceDataBase" /> objects that are
    /// used to represent device shapes on the CoDeSys diagram editor.
    /// </summary>
    [Serializable]
    public sealed class Configuration : System.Collections.IEnumerable, IEnumerable<DeviceDataBase>
    {
        #region Constants

        public const string AuxiliaryFilePrefix = "veltebex.config.";

        #endregion

        #region Static objects

        private static XmlSerializer _serializer;

        private static readonly List<WeakReference> LiveConfigurations = new List<WeakReference>();
        private static bool _sharedHandlersAttached;

        #endregion

        #region Private types and objects

        /// <summary>
        /// Method used to create <see cref="LazyBusMasters"/> static singleton instance.
        /// </summary>
        /// <returns>Instantiated dictionary of <see cref="BaseBusMaster"/> objects indexed by the device identification.</returns>
        private static Dictionary<string, BaseBusMaster> InstantiateLazyBusMasters()
        {
            return new BaseBusMaster[]
                {
                    new NextoXpMaster(),
                    new VickieBusMaster()
                }.ToDictionary(b => b.DeviceId);
        }

        private static readonly Lazy<Dictionary<string, BaseBusMaster>> LazyBusMasters =
            new Lazy<Dictionary<string, BaseBusMaster>>(InstantiateLazyBusMasters);

        #endregion

        #region Private members

        private readonly List<DeviceDataBase> _activeDevices;
        private readonly List<DeviceDataBase> _deletedDevices;
        private int _projectHandle;
        private Guid _targetId;
        private TargetDevice _targetData;

        #endregion

        #region Constructor and destructor

        /// <summary>
        /// Instance constructor.
        /// </summary>
        /// <remarks>
        /// This method also attahces modification notification event handlers
        /// so we can correctly flag the <see cref="DeviceDataBase" /> object instances
        /// as dirty when any modification happens in their corresponding CoDeSys object.
        /// </remarks>
        private Configuration()
        {
            _activeDevices = new List<DeviceDataBase>();
            _deletedDevices = new List<DeviceDataBase>();
            _projectHandle = -1;

            // The shared manager holds only static handlers, which reach this instance through a
            // weak reference, so the instance can still be collected.
            lock (LiveConfigurations)
            {
                LiveConfigurations.RemoveAll(w => !w.IsAlive);
                LiveConfigurations.Add(new WeakReference(this));
                if (!_sharedHandlersAttached)
                {
                    _sharedHandlersAttached = true;
                    SystemInstances.ObjectMgr.ObjectModified += Shared_ObjectModified;
                    SystemInstances.ObjectMgr.ObjectPropertyModified += Shared_ObjectPropertyModified;

                    SystemInstances.ObjectMgr.ObjectModificationRequested += Shared_ObjectModificationRequested;
                }
            }
        }

        private static void Shared_ObjectModified(object sender, ObjectModifiedEventArgs e)
        {
            NotifyLiveConfigurations(e.ProjectHandle, e.ObjectGuid);
        }

        private static void Shared_ObjectPropertyModified(object sender, ObjectPropertyEventArgs e)
        {
            NotifyLiveConfigurations(e.ProjectHandle, e.ObjectGuid);
        }

        private static void Shared_ObjectModificationRequested(object sender, ObjectCancelEventArgs e)
        {
            NotifyLiveConfigurations(e.ProjectHandle, e.ObjectGuid);
        }

        private static void NotifyLiveConfigurations(int projectHandle, Guid objectId)
        {
            Configuration[] targets;
            lock (LiveConfigurations)
            {
                LiveConfigurations.RemoveAll(w => !w.IsAlive);
                targets = LiveConfigurations.Select(w => w.Target as Configuration).Where(c => c != null).ToArray();
            }

            foreach (Configuration configuration in targets)
            {
                configuration.ObjectModifiedHandler(projectHandle, objectId);
            }
        }

        #endregion

        #region Static public properties

        /// <summary>
        /// Gets the array of bus masters identifiers.
        /// </summary>
        /// <value>The bus masters ids.</value>
        public static string[] BusMastersIds
        {
            get { return LazyBusMasters.Value.Keys.ToArray(); }
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Gets the associated CoDeSys project handle.
        /// </summary>
        public int ProjectHandle { get { return _projectHandle; } }

        /// <summary>
        /// Gets the target config id.
        /// </summary>
        public Guid TargetId { get { return _targetId; } }

        /// <summary>
        /// Gets a value indicating whether this configuration object is dirty.
        /// </summary>
        public bool IsDirty { get; private set; }

        /// <summary>
        /// Gets the list of active (non deleted) <see cref="DeviceDataBase" /> objects.
        /// </summary>
        public ReadOnlyCollection<DeviceDataBase> ActiveDevices
        {
            get { return new ReadOnlyCollection<DeviceDataBase>(_activeDevices); }
        }

        /// <summary>
        /// Gets the target device.
        /// </summary>
        public TargetDevice Target { get { return _targetData; } }

        /// <summary>
        /// Gets the XML serializer object used to build serialized configuration data.
        /// </summary>
        private static XmlSerializer Serializer
        {
            get
            {
                // The serializer is built once, on first use, with every concrete DeviceDataBase
                // subtype as a known type. Types from an external assembly set after that first
                // build are not included.
                if (_serializer == null)
                {
                    var customAbstractType = typeof(DeviceDataBase);
                    List<Type> knownTypes =
                        (from type in customAbstractType.Assembly.GetTypes()
                         where !customAbstractType.Equals(type) && customAbstractType.IsAssignableFrom(type)
                         select type).ToList();

                    if (DeviceBuilder.ExternalAssembly != null)
                    {
                        knownTypes.AddRange((from type in DeviceBuilder.ExternalAssembly.GetTypes()
                                             where !customAbstractType.Equals(type) && customAbstractType.IsAssignableFrom(type)
                                             select type).ToList());
                    }

                    _serializer = new XmlSerializer(customAbstractType, knownTypes.ToArray());
                }

                return _serializer;
            }
        }

        #endregion

        #region Static public methods

        /// <summary>
        /// Creates an empty configuration.
        /// </summary>
        /// <returns>A new empty instance of the <see cref="Configuration" /> class.</returns>
        public static Configuration CreateEmpty()
        {
            return new Configuration();
        }

        /// <summary>
        /// Creates a new configuration from an XML document.
        /// </summary>
        /// <param name="projectHandle">The affected project handle.</param>
        /// <param name="document">The XML document containing a valid configuration.</param>
        /// <returns>A new instance of the <see cref="Configuration" /> class.</returns>
        [SuppressMessage("StyleCop.CSharp.SpacingRules", "SA1000:KeywordsMustBeSpacedCorrectly",
            Justification = "TODO: Fix and remove this when possible")]
        public static Configuration FromXml(int projectHandle, XmlDocument document)
        {
            Configuration configuration = CreateEmpty();

            // With an invalid project nothing is deserialized, and the cleanup below runs over an
            // empty configuration.
            if (!CoDeSysDeviceHelper.IsInvalidProject)
            {
                XmlDocument doc = document;
                XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
                nsmgr.AddNamespace("xsi", "http://www.w3.org/2001/XMLSchema-instance");
                // The saved diagram always tags the target bus master as VickieBusMasterData; this
                // lookup finds that element so it can be retyped to the concrete data type of the
                // bus master the project object actually is.
                XmlNode targetElement = doc.SelectSingleNode("/Devices/Device[@xsi:type='VickieBusMasterData']", nsmgr);

                Guid guid;
                // When there is no such element, its Id does not parse, or the object no longer
                // exists in the project, the document is deserialized unchanged.
                if (Guid.TryParse(targetElement != null ? targetElement.Attributes["Id"].Value : null, out guid) &&
                    AP.ObjectManager.ExistsObject(projectHandle, guid))
                {
                    string deviceIdentification =
                        ((IDeviceObject)AP.ObjectManager.GetObjectToRead(projectHandle, guid).Object).DeviceIdentification.Id;
                    BaseBusMaster value;

                    if (LazyBusMasters.Value.TryGetValue(deviceIdentification, out value))
                    {
                        // Rewriting xsi:type before deserializing makes the serializer build the
                        // data class that matches the real device. If the device identification is
                        // not among the known bus masters, the element keeps its saved type.
                        targetElement.Attributes["xsi:type"].Value = value.DeviceDataType.Name;
                    }
                }

                // The document is saved to a memory stream and read back so the serializer can
                // read each device element from one XmlReader positioned inside the Devices root.
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    doc.Save(memoryStream);
                    memoryStream.Seek(0, SeekOrigin.Begin);

                    using (XmlReader stream = XmlReader.Create(memoryStream))
                    {
                        stream.ReadStartElement("Devices");

                        while (!stream.EOF)
                        {
                            // Each call consumes one child element. A result that is not a
                            // DeviceDataBase ends the loop early, and any remaining elements are
                            // left unread.
                            var device = Serializer.Deserialize(stream) as DeviceDataBase;
                            if (device == null)
                            {
                                break;
                            }

                            // The back reference is set before AddDevice so the device already
                            // points at its owning configuration once it is listed.
                            device.Configuration = configuration;
                            configuration.AddDevice(device);
                        }

                        stream.ReadEndElement();
                    }
                }
            }

            // fix inconsistencies with device data that have slots but the actual device has been deleted.
            foreach (DeviceDataBase dd in configuration.ActiveDevices.ToArray())
            {
                RackDataBase rackDataBase;
                if ((rackDataBase = dd as RackDataBase) != null)
                {
                    foreach (KeyValuePair<int, Guid> slot in rackDataBase.Slots.ToArray())
                    {
                        int slotIndex = slot.Key;
                        if (!AP.ObjectManager.ExistsObject(projectHandle, slot.Value))
                        {
                            rackDataBase.Slots.Remove(slotIndex);
                            DeviceDataBase device = configuration.GetDevice(slot.Value);
                            if (device != null)
                            {
                                // A device whose project object is gone is moved to the deleted
                                // list and then purged from it, so it cannot be restored later.
                                configuration.RemoveDevice(device);
                                configuration.PurgeDevice(device.UniqueId);
                            }
                        }
                    }
                }
            }

            return configuration;
        }

        /// <summary>
        /// Gets the name of the auxiliary file that will be used to store the
        /// serailized configuration data.
        /// </summary>
        /// <param name="configId">The configuration's CoDeSys object identifier.</param>
        /// <returns>The output file name.</returns>
        public static string GetAuxiliaryFileName(Guid configId)
        {
            // Example: prefix "veltebex.config." plus the Guid in its default "D" format gives the
            // auxiliary entry name for that diagram. GetAvailableConfigurations parses the Guid
            // back out of this same format.
            return string.Format(CultureInfo.InvariantCulture, "{0}{1}", AuxiliaryFilePrefix, configId.ToString());
        }

        /// <summary>
        /// Gets all existing configurations on a CoDeSys project.
        /// </summary>
        /// <param name="projectHandle">The CoDeSys project handle.</param>
        /// <returns>A collection of avaliable <see cref="Configuration"/> objects.</returns>
        public static IEnumerable<Configuration> GetAvailableConfigurations(int projectHandle)
        {
            var available = new Dictionary<Guid, Configuration>();

            // GetViews(DiagramEditorFactoryGuid) NÃO garante aparecer todos os diagram editor views
            // (principalmente quando o editor está fechado). Vamos complementar usando auxiliary entries.
            if (SystemInstances.Engine.Frame != null)
            {
                // se não existir o projeto, sai.
                if (SystemInstances.Engine.Projects.GetProjectByHandle(projectHandle) == null)
                {
                    return available.Values;
                }

                // 1) Lê os que já estão abertos
                foreach (IView item in SystemInstances.Engine.Frame.GetViews(ObjectGuids.DiagramEditorFactoryGuid))
                {
                    IEditorView view = item as IEditorView;
                    if (view.Editor.ProjectHandle.Equals(projectHandle))
                    {
                        // Add throws on a duplicate key, so two open views for the same object
                        // Guid in this project would fail here.
                        available.Add(view.Editor.ObjectGuid, (view as IHasConfiguration).Configuration);
                    }
                }

                // 2) Descobre "sub-topologias" via Auxiliary File Entries (mesmo as que estão fechadas)
                var entries = SystemInstances.ObjectMgr.GetAuxiliaryFileEntries(projectHandle);
                foreach (string entry in entries)
                {
                    if (!entry.StartsWith(AuxiliaryFilePrefix, StringComparison.Ordinal))
                        continue;

                    // nome do arquivo é prefixo + guid
                    Guid topologyGuid = new Guid(entry.Substring(AuxiliaryFilePrefix.Length));

                    // Se por algum motivo já veio no GetViews(), mantém o que já foi carregado
                    if (available.ContainsKey(topologyGuid))
                        continue;

                    string fileName = GetAuxiliaryFileName(topologyGuid);

                    using (var memoryStream = new MemoryStream())
                    {
                        SystemInstances.ObjectMgr.GetAuxiliaryFileEntry(projectHandle, fileName, memoryStream);
                        memoryStream.Seek(0, SeekOrigin.Begin);

                        XmlDocument dc = new XmlDocument();
                        dc.Load(memoryStream);

                        // Envolve os dispositivos salvos em um elemento raiz "Devices"
                        string xml = string.Format(CultureInfo.InvariantCulture,
                            "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<Devices>\r\n{0}\r\n</Devices>",
                            dc["DiagramEditor"]["Devices"].InnerXml);

                        XmlDocument doc = new XmlDocument();
                        doc.LoadXml(xml);

                        Configuration configuration = FromXml(projectHandle, doc);

                        // IMPORTANTÍSSIMO: configura projectHandle/targetId do Configuration
                        configuration.SetProjectHandleAndTargetId(projectHandle, topologyGuid);

                        available.Add(topologyGuid, configuration);
                    }
                }
            }

            // Only the Values view of the dictionary is returned. Every call rebuilds
            // configurations for closed diagrams, so those instances are not shared between calls.
            return available.Values;
        }

        /// <summary>
        /// Searches a <see cref="DeviceDataBase"/> from a meta object in all
        /// <see cref="Configuration"/> that are active.
        /// </summary>
        /// <param name="metaObject">The meta object.</param>
        /// <returns>The device data object, if found, or <c>null</c> instead.</returns>
        [SuppressMessage("StyleCop.CSharp.SpacingRules", "SA1003:SymbolsMustBeSpacedCorrectly",
            Justification = "TODO: Fix and remove this when possible.")]
        public static DeviceDataBase FindDevice(IMetaObject metaObject)
        {
            return metaObject == null ? null : FindDevice(metaObject.ObjectGuid, metaObject.ProjectHandle);
        }

        /// <summary>
        /// Searches a <see cref="DeviceDataBase"/> from a meta object in all
        /// <see cref="Configuration"/> that are active.
        /// </summary>
        /// <param name="mos">The meta object stub.</param>
        /// <returns>The device data object, if found, or <c>null</c> instead.</returns>
        public static DeviceDataBase FindDevice(IMetaObjectStub mos)
        {
            return mos == null ? null : FindDevice(mos.ObjectGuid, mos.ProjectHandle);
        }

        /// <summary>
        /// Searches a <see cref="DeviceDataBase"/> from a mata object in all
        /// <see cref="Configuration"/> that are active.
        /// </summary>
        /// <param name="deviceId">The device CoDeSys object identifier.</param>
        /// <param name="projectHandle">The affected project handle.</param>
        /// <returns>The device data object, if found or null instead.</returns>
        public static DeviceDataBase FindDevice(Guid deviceId, int projectHandle)
        {
            foreach (Configuration cfg in GetAvailableConfigurations(projectHandle))
            {
                DeviceDataBase ret = cfg.GetDevice(deviceId);
                if (ret != null)
                {
                    return ret;
                }
            }

            return null;
        }

        /// <summary>
        /// Finds all configurations that a certain <see cref="DeviceDataBase"/> has
        /// reference to.
        /// </summary>
        /// <param name="deviceId">The device <see cref="Guid"/> object identifier.</param>
        /// <param name="projectHandle">The affected project handle.</param>
        /// <param name="ignoredConfiguration">The configuration we must ignore, most probably the one that doers the search.</param>
        /// <returns>Collection of <see cref="Configuration"/> objects that has reference to <see cref="DeviceDataBase"/>.</returns>
        public static IEnumerable<Configuration> FindConfigurationsForDevice(Guid deviceId, int projectHandle,
            Configuration ignoredConfiguration)
        {
            foreach (var cfg in GetAvailableConfigurations(projectHandle))
            {
                // Equals is reference equality here, because Configuration does not override it.
                if (cfg.Equals(ignoredConfiguration))
                {
                    continue;
                }

                // Deleted devices also count as references, so a configuration that holds the
                // device only as removed is still returned.
                if (cfg.GetDevice(deviceId, false) != null)
                {
                    yield return cfg;
                }
            }
        }

        /// <summary>
        /// Finds the configuration for target device.
        /// </summary>
        /// <param name="projectHandle">The project handle.</param>
        /// <param name="targetId">The target walker device id.</param>
        /// <returns>A <see cref="Configuration" /> object that has a reference to the <see cref="TargetDevice" />
        /// object defined by the configuration walker device id.</returns>
        public static Configuration FindConfigurationForTarget(int projectHandle, Guid targetId)
        {
            // Only the first matching configuration is returned. Passing null as the ignored
            // configuration means none is skipped.
            foreach (var configuration in FindConfigurationsForDevice(targetId, projectHandle, null))
            {
                return configuration;
            }

            return null;
        }

        /// <summary>
        /// Finds all configurations that a certain <see cref="DeviceDataBase"/> has
        /// reference to.
        /// This variant only reacts if the device data Id is unique in the whole
        /// solution.
        /// </summary>
        /// <param name="deviceData">The device data.</param>
        /// <param name="includeCurrent">if set to <c>true</c>, the <see cref="DeviceDataBase"/> reference's configuration will be included.</param>
        /// <returns>Collection of <see cref="Configuration"/> objects that has reference to <see cref="DeviceDataBase"/>.</returns>
        public static IEnumerable<Configuration> FindConfigurationsForDevice(DeviceDataBase deviceData,
                                                                              bool includeCurrent)
        {
            foreach (Configuration cfg in GetAvailableConfigurations(deviceData.Configuration.ProjectHandle))
            {
                if (!includeCurrent && cfg.Equals(deviceData.Configuration))
                {
                    continue;
                }

                if (cfg.GetDevice(deviceData.UniqueId, false) != null)
                {
                    yield return cfg;
                }
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Adds a new device to the configuration.
        /// </summary>
        /// <param name="device">The device data object to add.</param>
        /// <returns><c>true</c> if the device was correctly added, <c>false</c> otherwise.</returns>
        public bool AddDevice(DeviceDataBase device)
        {
            // A null device or an instance already present is rejected without marking the
            // configuration dirty. Only the same instance counts as a duplicate, so another object
            // with the same UniqueId is still added.
            if (device != null && !_activeDevices.Contains(device))
            {
                IsDirty = true;
                _activeDevices.Add(device);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Marks a device as deleted, removes it from the configuration.
        /// Do not confuse this with completely deleting a device, it is only done when
        /// undoing changes and it's done internally.
        /// </summary>
        /// <param name="device">The device data object to batch as deleted.</param>
        /// <returns><c>true</c> if the device was correctly removed, <c>false</c> otherwise.</returns>
        public bool RemoveDevice(DeviceDataBase device)
        {
            // A device is only moved when it is active and not already deleted, so it sits in at
            // most one of the two lists.
            if (device != null && _activeDevices.Contains(device) && !_deletedDevices.Contains(device))
            {
                IsDirty = true;
                _deletedDevices.Add(device);
                _activeDevices.Remove(device);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Removes a device data object instance reference from the saved deleted devices.
        /// </summary>
        /// <param name="deviceId">The device identifier to be purged from deleted devices.</param>
        /// <returns><c>true</c> if the device was correctly removed, <c>false</c> otherwise.</returns>
        public bool PurgeDevice(Guid deviceId)
        {
            // Purging removes only the first deleted entry with this id. It does not touch active
            // devices or the dirty flag.
            var deleted = _deletedDevices.Find(ddb => ddb.UniqueId.Equals(deviceId));
            if (deleted != null)
            {
                _deletedDevices.Remove(deleted);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Restores a device.
        /// </summary>
        /// <param name="device">The device data object to restore.</param>
        /// <returns><c>true</c> if the device data was reverted from deleted, <c>false</c> otherwise.</returns>
        public bool RestoreDevice(DeviceDataBase device)
        {
            // Restoring is the reverse of RemoveDevice and keeps the same rule that a device is
            // never in both lists.
            if (device != null && _deletedDevices.Contains(device) && !_activeDevices.Contains(device))
            {
                IsDirty = true;
                _activeDevices.Add(device);
                _deletedDevices.Remove(device);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Gets a device by its identifier.
        /// </summary>
        /// <param name="uniqueId">The device identifier.</param>
        /// <param name="activeOnly">if set to <c>true</c> [active only].</param>
        /// <returns>A device matching the id.</returns>
        public DeviceDataBase GetDevice(Guid uniqueId, bool activeOnly)
        {
            // An empty Guid always yields null, so devices without an id cannot be looked up.
            if (uniqueId.Equals(Guid.Empty))
            {
                return null;
            }

            var active = _activeDevices.Find(dev => dev.UniqueId.Equals(uniqueId));
            // Active devices win. Deleted devices are searched only when activeOnly is false and
            // no active match exists.
            return activeOnly || active != null ? active : _deletedDevices.Find(dev => dev.UniqueId.Equals(uniqueId));
        }

        /// <summary>
        /// Gets a device by its name.
        /// </summary>
        /// <param name="name">The device name.</param>
        /// <param name="activeOnly">if set to <c>true</c> [active only].</param>
        /// <returns>A device matching the name.</returns>
        public DeviceDataBase GetDeviceByName(string name, bool activeOnly)
        {
            // A string never equals a Guid, so only null is actually rejected here.
            if (name == null || name.Equals(Guid.Empty))
            {
                return null;
            }

            // Names are compared ordinally and case-sensitively, and the first match wins. A
            // device with a null DeviceName would throw here.
            var active = _activeDevices.Find(dev => dev.DeviceName.Equals(name));
            return activeOnly || active != null ? active : _deletedDevices.Find(dev => dev.DeviceName.Equals(name));
        }

        /// <summary>
        /// Gets a device by its name.
        /// </summary>
        /// <param name="name">The device name.</param>
        /// <returns>A device matching the name.</returns>
        public DeviceDataBase GetDeviceByName(string name)
        {
            return GetDeviceByName(name, true);
        }

        /// <summary>
        /// Gets a device by its identifier.
        /// </summary>
        /// <param name="uniqueId">The device identifier.</param>
        /// <returns>A device matching the id.</returns>
        public DeviceDataBase GetDevice(Guid uniqueId)
        {
            return GetDevice(uniqueId, true);
        }

        /// <summary>
        /// Gets a clone of a device.
        /// </summary>
        /// <param name="uniqueId">The device unique identifier.</param>
        /// <param name="newUniqueId">The new device unique identifier to assign to the new instance.</param>
        /// <returns>A new instance of the device data object.</returns>
        public DeviceDataBase GetClonedDevice(Guid uniqueId, Guid newUniqueId)
        {
            return GetClonedDevice(uniqueId, newUniqueId, null);
        }

        /// <summary>
        /// Gets a clone of a device.
        /// </summary>
        /// <param name="uniqueId">The device unique identifier.</param>
        /// <param name="newUniqueId">The new device unique identifier to assign to the new instance.</param>
        /// <returns>A new instance of the device data object.</returns>
        /// <param name="forceConfigurationReference">A new configuration to force this clone to refer whenever it's needed.</param>
        public DeviceDataBase GetClonedDevice(Guid uniqueId, Guid newUniqueId, Configuration forceConfigurationReference)
        {
            if (uniqueId.Equals(Guid.Empty) || newUniqueId.Equals(Guid.Empty))
            {
                return null;
            }

            var current = GetDevice(uniqueId, false);
            if (current == null)
            {
                return null;
            }

            // The clone keeps its source's configuration reference unless a replacement is
            // supplied. It is not added to any configuration.
            var dest = current.Clone(newUniqueId);
            if (forceConfigurationReference != null)
            {
                dest.Configuration = forceConfigurationReference;
            }

            return dest;
        }

        /// <summary>
        /// Gets the devices by category.
        /// </summary>
        /// <param name="category">The category id to filter with.</param>
        /// <returns>An arrey of <see cref="DeviceDataBase"/>s of a certain category that are active.</returns>
        public DeviceDataBase[] GetDevicesByCategory(int category)
        {
            List<DeviceDataBase> result = new List<DeviceDataBase>();

            foreach (DeviceDataBase @base in _activeDevices)
            {
                if (@base.DeviceObject != null)
                {
                    // Devices linked to a project object are filtered by that object's declared
                    // categories.
                    if (DeviceCategories.HasCategory(@base.DeviceObject.DeviceInfo.Categories, category))
                    {
                        result.Add(@base);
                    }
                }
                else
                {
                    // Devices with no project object fall back to their data type, and only the
                    // controller category has a rule: rack data counts as a controller. Any other
                    // category matches nothing.
                    switch (category)
                    {
                        // Controller category
                        case 49000:
                            {
                                if (typeof(RackDataBase).IsAssignableFrom(@base.GetType()))
                                {
                                    result.Add(@base);
                                }
                            }
                            break;
                    }
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// Gets the devices by type.
        /// </summary>
        /// <param name="deviceClassType">The device class type to get its instance from.</param>
        /// <returns>An <see cref="DeviceDataBase"/> array of a certain class that are active.</returns>
        public DeviceDataBase[] GetDevicesByType(Type deviceClassType)
        {
            List<DeviceDataBase> result = new List<DeviceDataBase>();

            foreach (DeviceDataBase devData in _activeDevices)
            {
                if (deviceClassType.IsAssignableFrom(devData.GetType()))
                {
                    result.Add(devData);
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// Gets all <see cref="RackDataBase"/> objects.
        /// </summary>
        /// <returns>An enumerable of <see cref="RackDataBase"/> objects.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate",
            Justification = "It's better this way")]
        public IEnumerable<DeviceDataBase> GetRacks()
        {
            foreach (DeviceDataBase dataBase in _activeDevices)
            {
                if (typeof(RackDataBase).IsAssignableFrom(dataBase.GetType()))
                {
                    yield return dataBase;
                }
            }
        }

        /// <summary>
        /// Saves the configuration to a specific stream as XML.
        /// </summary>
        /// <param name="writer">The output XML writer.</param>
        public void SaveToStream(XmlWriter writer)
        {
            // The flag is cleared before writing, so a save that fails part way still leaves the
            // configuration marked clean.
            IsDirty = false;

            // With a writer, only the Devices element is written, and the stored auxiliary file is
            // left untouched.
            if (writer != null)
            {
                IXPathNavigable xmlSrc = ObtainConfiguration();
                ((XmlDocument)xmlSrc)["Devices"].WriteTo(writer);
                return;
            }

            string fileName = GetAuxiliaryFileName(_targetId);
            XmlDocument xmlD = new XmlDocument();
            using (MemoryStream memoryStream = new MemoryStream())
            {
                // The existing auxiliary file is read first so its Positions section can be
                // written back unchanged beside the new device list. This path needs a stored
                // entry that already has DiagramEditor/Positions.
                SystemInstances.ObjectMgr.GetAuxiliaryFileEntry(_projectHandle, fileName, memoryStream);
                memoryStream.Seek(0, SeekOrigin.Begin);
                xmlD.Load(memoryStream);
            }

            using (MemoryStream memoryStream = new MemoryStream())
            {
                // The parameter is reused for the local writer. It must be disposed before
                // rewinding so all buffered output has reached the stream.
                using (writer = XmlWriter.Create(memoryStream))
                {
                    writer.WriteStartElement("DiagramEditor");

                    IXPathNavigable xmlSrc = ObtainConfiguration();
                    ((XmlDocument)xmlSrc)["Devices"].WriteTo(writer);

                    xmlD["DiagramEditor"]["Positions"].WriteTo(writer);

                    writer.WriteEndElement();
                }

                memoryStream.Seek(0, SeekOrigin.Begin);
                SystemInstances.ObjectMgr.PutAuxiliaryFileEntry(_projectHandle, fileName, memoryStream);
            }
        }

        /// <summary>
        /// Sets the project handle and target identifier.
        /// </summary>
        /// <param name="projectHandle">The project handle.</param>
        /// <param name="targetId">The target identifier.</param>
        public void SetProjectHandleAndTargetId(int projectHandle, Guid targetId)
        {
            _projectHandle = projectHandle;
            _targetId = targetId;
            // Every call creates and adds a new TargetDevice, so calling it twice leaves two
            // target entries in the active list.
            _targetData = new TargetDevice(TargetId, this);
            AddDevice(_targetData);
        }
        #endregion

        #region IEnumerable members
        /// <summary>
        /// Gets an enumerator for the collection.
        /// </summary>
        /// <returns>An enumerator object.</returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _activeDevices.GetEnumerator();
        }

        /// <summary>
        /// Gets an enumerator that iterates through the active devices.
        /// </summary>
        /// <returns>
        /// an enumerator object that can be used to iterate through the collection.
        /// </returns>
        IEnumerator<DeviceDataBase> IEnumerable<DeviceDataBase>.GetEnumerator()
        {
            return _activeDevices.GetEnumerator();
        }
        #endregion

        #region Event handlers

        /// <summary>
        /// Handles the modification of a CoDeSys object.
        /// </summary>
        /// <param name="projectHandle">The affected project handle.</param>
        /// <param name="objectId">The modified object identifier.</param>
        private void ObjectModifiedHandler(int projectHandle, Guid objectId)
        {
            // Events from other projects are ignored. Before a handle is set it is -1, so only
            // events carrying -1 would match.
            if (projectHandle != _projectHandle)
            {
                return;
            }

            // Deleted devices are also marked, so a restored device still carries the dirty mark
            // from edits made while it was removed.
            var dev = GetDevice(objectId, false);
            if (dev != null)
            {
                dev.Attributes |= DeviceAttributes.Dirty;
            }
        }
        #endregion

        #region Helper methods

        /// <summary>
        /// Obtains the configuration as an XML encoded document.
        /// </summary>
        /// <returns>An instance of a class implementing <see cref="IXPathNavigable" /> interface.</returns>
        private IXPathNavigable ObtainConfiguration()
        {
            XmlDocument xml = new XmlDocument();
            using (MemoryStream ms = new MemoryStream())
            {
                using (XmlWriter writer = XmlWriter.Create(ms))
                {
                    writer.WriteStartElement("Devices");
                    foreach (DeviceDataBase deviceDataBase in _activeDevices)
                    {
                        // Each device is serialized as its own element under a single Devices
                        // root, which is the layout FromXml reads back.
                        Serializer.Serialize(writer, deviceDataBase);
                    }

                    writer.WriteEndElement();
                }

                ms.Seek(0, SeekOrigin.Begin);
                xml.Load(ms);
            }

            return xml;
        }
        #endregion
    }
}
