/*
 * Keeps one target's device configuration: active devices keyed by their unique id, plus a list of
 * removed devices that can be restored or purged. Configurations are loaded from XML, either from
 * an editor's document or from a project auxiliary file whose Devices section is rewrapped and
 * passed to FromXml, and saved back through one XmlSerializer built over DeviceDataBase subtypes.
 * GetAvailableConfigurations is the lookup path for the static Find methods: it prefers open
 * diagram editors, then the shared cache, and reads auxiliary files only when neither yields
 * anything. Every instance is tracked weakly so object manager events can flag matching devices
 * dirty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;

using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;

using CodeBase.Guids;

using NetExtensions;

using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.ShapeControllers;

namespace Evsatro.Devices.DeviceData
{
  /// <summary>
  /// Enumerating a configuration yields only active devices; removed devices stay reachable through
  /// GetDevice with activeOnly false until they are purged.
  /// </summary>
  [Serializable]
  [System.Diagnostics.CodeAnalysis.SuppressMessage(
    "Microsoft.Naming",
    "CA1710:IdentifiersShouldHaveCorrectSuffix",
    Justification = "TODO: Fix and remove this when possible.")]
  public sealed class Configuration: IEnumerable<DeviceDataBase>
  {
    /// <summary>
    /// Auxiliary file entries whose names start with this prefix are read as stored configurations,
    /// and the rest of the name must parse as the target Guid.
    /// </summary>
    public const string AuxiliaryFilePrefix = "veltebex.config.";

    /// <summary>
    /// Shared by all lookups; it is filled from open editors and from loaded auxiliary files, and
    /// it is scoped to a project by SetProjectHandle before each read.
    /// </summary>
    static readonly ConfigurationCache Cache = new ConfigurationCache();
    /// <summary>
    /// Weak references, so registration alone does not keep a configuration alive; dead entries are
    /// pruned in LiveInstances.
    /// </summary>
    static readonly List<WeakReference> Instances = new List<WeakReference>();
    /// <summary>
    /// Set once the three object manager events have been hooked, so later instances reuse the same
    /// handlers instead of adding more.
    /// </summary>
    static bool _instancesSubscribed;
    static XmlSerializer _serializer;

    /// <summary>
    /// Keyed by UniqueId; only these devices are serialized, enumerated and matched by category or
    /// type.
    /// </summary>
    readonly Dictionary<Guid, DeviceDataBase> _activeDevices;
    /// <summary>
    /// Devices taken out by RemoveDevice, kept so that RestoreDevice can bring them back and
    /// lookups with activeOnly false still find them.
    /// </summary>
    List<DeviceDataBase> _deletedDevices;
    /// <summary>
    /// Stays -1 until SetProjectHandleAndTargetId runs; ObjectModifiedHandler reacts only to events
    /// whose project handle equals it.
    /// </summary>
    int _projectHandle;
    Guid _targetId;
    TargetDevice _targetData;

    Configuration()
    {
      _activeDevices = new Dictionary<Guid, DeviceDataBase>();
      _deletedDevices = new List<DeviceDataBase>();

      _projectHandle = -1;

      // Every instance is registered with one shared subscription to the object manager, so edits
      // made outside this class mark matching devices dirty.
      RegisterInstance(this);
    }

    /// <summary>
    /// The first call, under the lock on Instances, hooks each event with a handler that forwards
    /// to the instances alive when the event fires; every call then adds a weak reference for the
    /// new instance.
    /// </summary>
    private static void RegisterInstance(Configuration configuration)
    {
      lock (Instances)
      {
        if (!_instancesSubscribed)
        {
          AP.Deps.ObjectMgr.ObjectModified += (sender, e) => { foreach (Configuration c in LiveInstances()) c.ObjectMgr_ObjectModified(sender, e); };
          AP.Deps.ObjectMgr.ObjectPropertyModified += (sender, e) => { foreach (Configuration c in LiveInstances()) c.ObjectMgr_ObjectPropertyModified(sender, e); };
          AP.Deps.ObjectMgr.ObjectModificationRequested += (sender, e) => { foreach (Configuration c in LiveInstances()) c.ObjectMgr_ObjectModificationRequested(sender, e); };
          _instancesSubscribed = true;
        }

        Instances.Add(new WeakReference(configuration));
      }
    }

    /// <summary>
    /// Returns a snapshot, so the handlers run outside the lock, and an instance created during
    /// dispatch is first visited on the next event.
    /// </summary>
    private static List<Configuration> LiveInstances()
    {
      List<Configuration> live = new List<Configuration>();
      lock (Instances)
      {
        // One pass in registration order: live instances are collected, dead references dropped.
        Instances.RemoveAll(reference =>
        {
          Configuration configuration = reference.Target as Configuration;
          if (configuration != null)
          {
            live.Add(configuration);
          }

          return configuration == null;
        });
      }

      return live;
    }

    public int ProjectHandle
    {
      get { return _projectHandle; }
    }

    public Guid TargetId
    {
      get { return _targetId; }
    }

    /// <summary>
    /// Set by loading, adding, removing or restoring, and cleared only by SaveToStream; per-device
    /// dirtiness from object manager events is kept separately in each device's Attributes.
    /// </summary>
    public bool IsDirty { get; private set; }

    public IEnumerable<DeviceDataBase> ActiveDevices
    {
      get { return _activeDevices.Values; }
    }

    public TargetDevice Target
    {
      get { return _targetData; }
    }

    /// <summary>
    /// Built on first access from every type in this assembly that derives from DeviceDataBase,
    /// plus the matching DeviceBuilder.ExternalTypes, and then reused; types added to ExternalTypes
    /// after that first access are not known to it.
    /// </summary>
    private static XmlSerializer Serializer
    {
      get
      {
        if (_serializer == null)
        {
          Type baseType = typeof (DeviceDataBase);
          List<Type> types = new List<Type>();
          Type[] localTypes = baseType.Assembly.GetTypes();
          foreach (Type localType in localTypes)
          {
            if (!baseType.Equals(localType) && baseType.IsAssignableFrom(localType))
            {
              types.Add(localType);
            }
          }

          foreach (Type externalType in DeviceBuilder.ExternalTypes)
          {
            if (!baseType.Equals(externalType) && baseType.IsAssignableFrom(externalType))
            {
              types.Add(externalType);
            }
          }

          // The subtypes are passed as extra types so that elements written with an xsi:type of
          // any of them deserialize as that subtype when read as DeviceDataBase.
          _serializer = new XmlSerializer(baseType, types.ToArray());
        }

        return _serializer;
      }
    }

    private void ObjectMgr_ObjectPropertyModified(object sender, ObjectPropertyEventArgs e)
    {
      ObjectModifiedHandler(e.ProjectHandle, e.ObjectGuid);
    }

    private void ObjectMgr_ObjectModified(object sender, ObjectModifiedEventArgs e)
    {
      ObjectModifiedHandler(e.ProjectHandle, e.ObjectGuid);
    }

    private void ObjectMgr_ObjectModificationRequested(object sender, ObjectCancelEventArgs e)
    {
      ObjectModifiedHandler(e.ProjectHandle, e.ObjectGuid);
    }

    /// <summary>
    /// Events from other projects are ignored. The lookup uses activeOnly false, so a removed but
    /// unpurged device is flagged Dirty too, and unknown ids change nothing.
    /// </summary>
    private void ObjectModifiedHandler(int projectHandle, Guid objectId)
    {
      if (projectHandle != _projectHandle) return;

      DeviceDataBase updatedDevice = GetDevice(objectId, false);
      if (updatedDevice != null)
      {
        updatedDevice.Attributes |= DeviceAttributes.Dirty;
      }
    }

    /// <summary>
    /// Returns an instance with no devices, project handle -1 and an empty target id, already
    /// registered for object manager events.
    /// </summary>
    public static Configuration CreateEmpty()
    {
      return new Configuration();
    }

    /// <summary>
    /// Expects a Devices root whose children are serialized devices. The result keeps project
    /// handle -1 and no target until the caller sets them. When the invalid-project flag is set, no
    /// XML is read and the result is empty.
    /// </summary>
    public static Configuration FromXml(int projectHandle, XmlDocument document)
    {
      {
        Configuration configuration = CreateEmpty();

        if (!CoDeSysDeviceHelper.IsInvalidProject)
        {
          List<DeviceDataBase> devices = new List<DeviceDataBase>();
          XmlNamespaceManager namespaceManager = new XmlNamespaceManager(document.NameTable);
          namespaceManager.AddNamespace("xsi", @"http://www.w3.org/2001/XMLSchema-instance");
          // Only the first device whose xsi:type is VickieBusMasterData is considered.
          XmlNode busXmlNode = document.SelectSingleNode("/Devices/Device[@xsi:type='VickieBusMasterData']", namespaceManager);
          Guid id;

          // TryParse fails on null, so a document without that node skips the type rewrite.
          if (Guid.TryParse(busXmlNode != null ? busXmlNode.Attributes["Id"].Value : null, out id))
          {
            IMetaObjectStub projectStub = CodeObject.Stubber.ToStub(projectHandle, id);
            if (CodeObject.MetaObjectStubExtension.Exists(projectStub))
            {
              bool isProjectBusMaster = AP.NextoSystem.Looks.Bus.IsDevice(projectStub);
              string identification = CodeObject.Devicer.GetDeviceIdentification(projectStub).Id;
              if (isProjectBusMaster)
              {
                BaseBusMaster currentProjectBusMaster = DeviceBuilder.FindDeviceById(identification) as BaseBusMaster;
                if (currentProjectBusMaster != null)
                {
                  // When the referenced object exists and is the project's bus device, the node's
                  // xsi:type becomes the data type name of the bus master registered under its
                  // identification, so it deserializes as that type; this edits the caller's
                  // document in place.
                  busXmlNode.Attributes["xsi:type"].Value = currentProjectBusMaster.DeviceDataType.Name;
                }
              }
            }
          }

          // The document is saved and reread through an XmlReader so the serializer can consume
          // the device elements one after another inside the Devices root.
          using (MemoryStream memory = new MemoryStream())
          {
            document.Save(memory);
            memory.Seek(0, SeekOrigin.Begin);

            using (XmlReader reader = XmlReader.Create(memory))
            {
              reader.ReadStartElement("Devices");
              // The loop ends at end of stream or when Deserialize returns something that is not a
              // DeviceDataBase.
              while (!reader.EOF)
              {
                DeviceDataBase deviceData = Serializer.Deserialize(reader) as DeviceDataBase;
                if (deviceData == null)
                {
                  break;
                }

                devices.Add(deviceData);
              }

              reader.ReadEndElement();
            }
          }

          // LoadDevices throws when two devices share a UniqueId.
          configuration.LoadDevices(devices);
        }

        // Snapshots of devices and slots are taken because the loop removes entries from both.
        // Example: if slot 3 holds id X and X no longer exists in the project, key 3 leaves Slots,
        // X moves from active to deleted, and PurgeDevice then drops it, so X is found nowhere.
        foreach (DeviceDataBase deviceData in configuration.ActiveDevices.ToArray())
        {
          RackDataBase rackData = deviceData as RackDataBase;
          if (rackData != null)
          {
            foreach (KeyValuePair<int, Guid> slot in rackData.Slots.ToArray())
            {
              int number = slot.Key;
              Guid deviceId = slot.Value;
              if (!AP.Deps.ObjectMgr8.ExistsObject(projectHandle, deviceId))
              {
                rackData.Slots.Remove(number);

                DeviceDataBase remote = configuration.GetDevice(deviceId);
                if (remote != null)
                {
                  configuration.RemoveDevice(remote);
                  configuration.PurgeDevice(remote.UniqueId);
                }
              }
            }
          }
        }

        return configuration;
      }
    }

    public static string GetAuxiliaryFileName(Guid configId)
    {
      // Prefix plus the Guid in default format, e.g. "veltebex.config." followed by 36 characters
      // of hex digits and hyphens.
      return string.Format(CultureInfo.InvariantCulture, "{0}{1}", AuxiliaryFilePrefix, configId);
    }

    /// <summary>
    /// A lazy iterator: nothing runs until enumeration, and a caller that stops early, as
    /// FindDevice does on a hit, skips the remaining sources. It yields nothing when there is no
    /// frame or the handle names no project.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
      "Microsoft.Security",
      "CA3075:InsecureDTDProcessing",
      Justification = "TODO: Fix and remove this when possible.")]
    public static IEnumerable<Configuration> GetAvailableConfigurations(int projectHandle)
    {
      {
        if (AP.Deps.Engine.Frame == null)
        {
          yield break;
        }

        if (AP.Deps.Engine.Projects.GetProjectByHandle(projectHandle) == null)
        {
          yield break;
        }

        // Target ids already yielded. Open editors are read first, so an editor's configuration
        // wins over a cached one for the same target and replaces it in the cache.
        HashSet<Guid> returnedConfigurations = new HashSet<Guid>();

        Cache.SetProjectHandle(projectHandle);

        IEnumerable<Configuration> configurationsFromOpenedEditors = GetConfigurationFromOpenEditors();

        foreach (Configuration configuration in configurationsFromOpenedEditors)
        {
          if (!returnedConfigurations.Contains(configuration.TargetId) && configuration.ProjectHandle == projectHandle)
          {
            Cache.Update(configuration);
            returnedConfigurations.Add(configuration.TargetId);
            yield return configuration;
          }
        }

        IEnumerable<Configuration> configurationsFromCache = Cache.GetConfigurations();
        foreach (Configuration configuration in configurationsFromCache)
        {
          if (!returnedConfigurations.Contains(configuration.TargetId) && configuration.ProjectHandle == projectHandle)
          {
            returnedConfigurations.Add(configuration.TargetId);
            yield return configuration;
          }
        }

        // Auxiliary files are read only when neither the editors nor the cache produced a
        // configuration for this project.
        if (returnedConfigurations.Count > 0)
        {
          yield break;
        }

        string[] entries = AP.Deps.ObjectMgr.GetAuxiliaryFileEntries(projectHandle);

        foreach (string entry in entries)
        {
          if (entry.StartsWith(AuxiliaryFilePrefix, StringComparison.Ordinal))
          {
            // The rest of the entry name must be a Guid; new Guid throws FormatException
            // otherwise.
            var targetId = new Guid(entry.Substring(AuxiliaryFilePrefix.Length));
            string fileName = GetAuxiliaryFileName(targetId);
            using (MemoryStream memory = new MemoryStream())
            {
              AP.Deps.ObjectMgr.GetAuxiliaryFileEntry(projectHandle, fileName, memory);
              memory.Seek(0, SeekOrigin.Begin);

              XmlDocument doc = new XmlDocument();
              doc.Load(memory);

              // The stored entry has a DiagramEditor root. Its Devices children are rewrapped
              // under a new Devices root with an XML declaration, the shape FromXml reads.
              string configuration = string.Format(
                CultureInfo.InvariantCulture,
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<Devices>\r\n{0}\r\n</Devices>",
                doc["DiagramEditor"]["Devices"].InnerXml);

              var devicesDoc = new XmlDocument();
              devicesDoc.LoadXml(configuration);

              var newConfiguration = FromXml(projectHandle, devicesDoc);
              // FromXml leaves the handle at -1, so the handle and target are set here, which also
              // adds the TargetDevice.
              newConfiguration.SetProjectHandleAndTargetId(projectHandle, targetId);
              Cache.Add(newConfiguration);
            }
          }
        }

        // Yields every configuration the cache returns after the additions.
        IEnumerable<Configuration> configurationsFromCacheAdded = Cache.GetConfigurations();

        foreach (Configuration configuration in configurationsFromCacheAdded)
        {
          yield return configuration;
        }
      }
    }

    /// <summary>
    /// Takes the configuration of each view from the diagram editor factory that implements
    /// IHasConfiguration.
    /// </summary>
    private static IEnumerable<Configuration> GetConfigurationFromOpenEditors()
    {
      return AP.Deps.Engine.Frame
        .GetViews(ObjectGuids.DiagramEditorFactoryGuid).OfType<IHasConfiguration>()
        .Select(hasConfig => hasConfig.Configuration);
    }

    /// <summary>
    /// Binds each device to this configuration and marks the configuration dirty. A duplicate
    /// UniqueId makes Dictionary.Add throw, leaving the devices before it already added.
    /// </summary>
    private void LoadDevices(IEnumerable<DeviceDataBase> devices)
    {
      Contracts.RequireArgNotNull(devices, "devices");

      foreach (DeviceDataBase deviceData in devices)
      {
        Guid uniqueId = deviceData.UniqueId;
        deviceData.Configuration = this;
        IsDirty = true;
        _activeDevices.Add(uniqueId, deviceData);
      }
    }

    /// <summary>
    /// Returns false for null or an id that is already active, leaving the existing entry in place.
    /// Unlike LoadDevices, it does not set the device's Configuration, and it does not look at the
    /// deleted list.
    /// </summary>
    public bool AddDevice(DeviceDataBase device)
    {
      if (device == null)
      {
        return false;
      }

      Guid deviceId = device.UniqueId;
      if (_activeDevices.ContainsKey(deviceId))
      {
        return  false;
      }

      IsDirty = true;
      _activeDevices.Add(deviceId, device);
      return true;
    }

    public static DeviceDataBase FindDevice(CodeObject.ObjectRef objRef)
    {
      return FindDevice(objRef.ObjectGuid, objRef.ProjectHandle);
    }

    public static DeviceDataBase FindDevice(IMetaObject metaObject)
    {
      return metaObject == null ? null : FindDevice(metaObject.ObjectGuid, metaObject.ProjectHandle);
    }

    public static DeviceDataBase FindDevice(IMetaObjectStub mos)
    {
      return mos == null ? null : FindDevice(mos.ObjectGuid, mos.ProjectHandle);
    }

    /// <summary>
    /// Searches configurations in the order GetAvailableConfigurations yields them and returns the
    /// first active device with that id, or null.
    /// </summary>
    public static DeviceDataBase FindDevice(Guid deviceId, int projectHandle)
    {
      {
        foreach (Configuration configuration in GetAvailableConfigurations(projectHandle))
        {
          DeviceDataBase deviceData = configuration.GetDevice(deviceId);
          if (deviceData != null)
          {
            return deviceData;
          }
        }
      }

      return null;
    }
    /// <summary>
    /// Matches active or deleted devices. ignoredConfiguration is compared by reference, since
    /// Configuration does not override Equals, and null excludes nothing.
    /// </summary>
    public static IEnumerable<Configuration> FindConfigurationsForDevice(Guid deviceId, int projectHandle, Configuration ignoredConfiguration = null)
    {
      {
        foreach (Configuration configuration in GetAvailableConfigurations(projectHandle))
        {
          if (!configuration.Equals(ignoredConfiguration) && 
            configuration.GetDevice(deviceId, activeOnly: false) != null)
          {
            yield return configuration;
          }
        }
      }
    }

    // Assumes single target
    public static Configuration FindConfigurationForTarget(int projectHandle, Guid targetId)
    {
      {
        // The first configuration holding the target id, active or deleted, is returned, and later
        // matches are not looked at.
        foreach (Configuration devCfg in FindConfigurationsForDevice(targetId, projectHandle, null))
        {
          return devCfg;
        }
      }
      return null;
    }

    public static Configuration FindConfigurationForTarget(CodeObject.ObjectRef targetRef)
    {
      return FindConfigurationForTarget(targetRef.ProjectHandle, targetRef.ObjectGuid);
    }

    /// <summary>
    /// Searches the project of deviceData's own configuration, so deviceData.Configuration must be
    /// set; includeCurrent false skips that configuration by reference.
    /// </summary>
    public static IEnumerable<Configuration> FindConfigurationsForDevice(DeviceDataBase deviceData, bool includeCurrent)
    {
      {
        foreach (Configuration configuration in GetAvailableConfigurations(deviceData.Configuration.ProjectHandle))
        {
          if (includeCurrent || !configuration.Equals(deviceData.Configuration))
          {
            if (configuration.GetDevice(deviceData.UniqueId, activeOnly: false) != null)
            {
              yield return configuration;
            }
          }
        }
      }
    }

    /// <summary>
    /// Finds the PLC device for the stub and returns the configuration it belongs to, or null when
    /// no device is found.
    /// </summary>
    public static Configuration GetConfigurationFrom(IMetaObjectStub referenceStub)
    {
      return FindDevice(CodeObject.Finder.GetPlcDeviceFrom(referenceStub))?.Configuration;
    }

    /// <summary>
    /// Returns an empty sequence instead of null when no configuration is found; OfType walks only
    /// the active devices.
    /// </summary>
    public static IEnumerable<T> GetDevicesDataFrom<T>(IMetaObjectStub referenceStub)
    {
      Configuration configuration = GetConfigurationFrom(referenceStub);
      IEnumerable<T> devicesData = configuration?.OfType<T>();
      return devicesData ?? Enumerable.Empty<T>();
    }

    /// <summary>
    /// Moves an active device to the deleted list. It returns false for null, for an id that is not
    /// active, or for a device already in that list.
    /// </summary>
    public bool RemoveDevice(DeviceDataBase device)
    {
      if (device == null)
      {
        return false;
      }

      Guid d = device.UniqueId;
      if (!_activeDevices.ContainsKey(d) || _deletedDevices.Contains(device))
      {
        return false;
      }

      IsDirty = true;
      _deletedDevices.Add(device);
      _activeDevices.Remove(d);
      return true;
    }

    /// <summary>
    /// Drops a removed device for good, so RestoreDevice and lookups with activeOnly false no
    /// longer find it. Only the first match is removed, and false means no deleted device has that
    /// id.
    /// </summary>
    public bool PurgeDevice(Guid deviceId)
    {
      DeviceDataBase device = _deletedDevices.Find(ddb => ddb.UniqueId.Equals(deviceId));
      if (device != null)
      {
        _deletedDevices.Remove(device);
        return true;
      }

      return false;
    }

    /// <summary>
    /// Requires this exact instance in the deleted list and no active device with its id; otherwise
    /// it returns false and changes nothing.
    /// </summary>
    public bool RestoreDevice(DeviceDataBase device)
    {
      if (device == null)
      {
        return false;
      }

      if (!_deletedDevices.Contains(device))
      {
        return false;
      }

      Guid d = device.UniqueId;
      if (_activeDevices.ContainsKey(d))
      {
        return false;
      }

      IsDirty = true;
      _activeDevices.Add(d, device);
      _deletedDevices.Remove(device);
      return true;
    }

    /// <summary>
    /// Guid.Empty always yields null. Example: an id present only in the deleted list gives null
    /// with activeOnly true and the deleted device with activeOnly false.
    /// </summary>
    public DeviceDataBase GetDevice(Guid uniqueId, bool activeOnly)
    {
      if (uniqueId.Equals(Guid.Empty))
      {
        return null;
      }

      DeviceDataBase device;
      _activeDevices.TryGetValue(uniqueId, out device);
      if (activeOnly || device != null)
      {
        return device;
      }

      return _deletedDevices.Find(dev => dev.UniqueId.Equals(uniqueId));
    }

    public DeviceDataBase GetDevice(Guid uniqueId)
    {
      return GetDevice(uniqueId, true);
    }

    public DeviceDataBase GetClonedDevice(Guid uniqueId, Guid newUniqueId)
    {
      return GetClonedDevice(uniqueId, newUniqueId, null);
    }

    /// <summary>
    /// Looks in active and deleted devices, clones the device under newUniqueId and returns the
    /// clone without adding it here. It returns null for an empty id or an unknown id.
    /// </summary>
    public DeviceDataBase GetClonedDevice(Guid uniqueId, Guid newUniqueId, Configuration forceConfigurationReference)
    {
      if (uniqueId.Equals(Guid.Empty) || newUniqueId.Equals(Guid.Empty))
      {
        return null;
      }

      DeviceDataBase device = GetDevice(uniqueId, false);
      if (device == null)
      {
        return null;
      }

      DeviceDataBase clonedDevice = device.Clone(newUniqueId);
      if (forceConfigurationReference != null)
      {
        clonedDevice.Configuration = forceConfigurationReference;
      }

      return clonedDevice;
    }

    /// <summary>
    /// Devices with a DeviceObject are matched on its category list. Devices without one match only
    /// category 49000, and then only if they are racks.
    /// </summary>
    public DeviceDataBase[] GetDevicesByCategory(int category)
    {
      List<DeviceDataBase> devices = new List<DeviceDataBase>();
      foreach (DeviceDataBase device in ActiveDevices)
      {
        var deviceObject = device.DeviceObject;
        if (deviceObject != null)
        {
          if (DeviceCategories.HasCategory(device.DeviceObject.DeviceInfo.Categories, category))
          {
            devices.Add(device);
          }
        }
        else
        {
          switch (category)
          {
            case 49000:
                // Additional check: instance is a rack
                if(typeof(RackDataBase).IsAssignableFrom(device.GetType()))
                    devices.Add(device);
              break;
          }
        }
      }

      return devices.ToArray();
    }

    /// <summary>
    /// Includes subclasses of deviceClassType, because IsAssignableFrom is used.
    /// </summary>
    public DeviceDataBase[] GetDevicesByType(Type deviceClassType)
    {
      return ActiveDevices.Where(d => deviceClassType.IsAssignableFrom(d.GetType())).ToArray();
    }

    public IEnumerable<RackDataBase> GetRacks()
    {
      return ActiveDevices.OfType<RackDataBase>();
    }

    /// <summary>
    /// Clears IsDirty before writing. With a writer, only the Devices element is written to it.
    /// With null, the target's auxiliary file is read, and a new DiagramEditor document holding the
    /// current Devices and that file's existing Positions element replaces it, so the entry must
    /// already exist and contain Positions.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
      "Microsoft.Security",
      "CA3075:InsecureDTDProcessing",
      Justification = "TODO: Fix and remove this when possible.")]
    public void SaveToStream(XmlWriter writer)
    {
      {
        IsDirty = false;

        if (writer != null)
        {
          XmlDocument devicesDoc = ObtainConfiguration() as XmlDocument;
          devicesDoc["Devices"].WriteTo(writer);
        }
        else
        {
          string name = GetAuxiliaryFileName(_targetId);
          XmlDocument document = new XmlDocument();
          using (MemoryStream memory = new MemoryStream())
          {
            AP.Deps.ObjectMgr.GetAuxiliaryFileEntry(_projectHandle, name, memory);
            memory.Seek(0, SeekOrigin.Begin);
            document.Load(memory);
          }

          using (MemoryStream memory = new MemoryStream())
          {
            using (writer = XmlWriter.Create(memory))
            {
              writer.WriteStartElement("DiagramEditor");

              XmlDocument devicesDoc = ObtainConfiguration() as XmlDocument;

              devicesDoc["Devices"].WriteTo(writer);
              document["DiagramEditor"]["Positions"].WriteTo(writer);

              writer.WriteEndElement();
            }

            memory.Seek(0, SeekOrigin.Begin);
            AP.Deps.ObjectMgr.PutAuxiliaryFileEntry(_projectHandle, name, memory);
          }
        }
      }
    }

    /// <summary>
    /// Must run before the configuration reacts to events or saves to its auxiliary file. It
    /// creates a TargetDevice for the id and adds it, and AddDevice keeps any active device that
    /// already holds that id.
    /// </summary>
    public void SetProjectHandleAndTargetId(int projectHandle, Guid targetId)
    {
      _projectHandle = projectHandle;
      _targetId = targetId;
      _targetData = new TargetDevice(TargetId, this);
      AddDevice(_targetData);
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage(
      "Microsoft.Security",
      "CA3075:InsecureDTDProcessing",
      Justification = "TODO: Fix and remove this when possible.")]
    private IXPathNavigable ObtainConfiguration()
    {
      // Serializes every active device under one Devices root and loads the result into a new
      // XmlDocument; deleted devices are not written.
      XmlDocument document = new XmlDocument();

      using (MemoryStream memory = new MemoryStream())
      {
        using (XmlWriter writer = XmlWriter.Create(memory))
        {
          writer.WriteStartElement("Devices");

          foreach (DeviceDataBase device in ActiveDevices)
          {
            Serializer.Serialize(writer, device);
          }

          writer.WriteEndElement();
        }

        memory.Seek(0, SeekOrigin.Begin);
        document.Load(memory);
      }

      return document;
    }

    /// <summary>
    /// Both enumerators walk the dictionary values, so adding or removing devices during
    /// enumeration makes them throw.
    /// </summary>
    IEnumerator IEnumerable.GetEnumerator()
    {
      return ActiveDevices.GetEnumerator();
    }

    IEnumerator<DeviceDataBase> IEnumerable<DeviceDataBase>.GetEnumerator()
    {
      return ActiveDevices.GetEnumerator();
    }
  }
}
