namespace Evsatro.Devices
{
  using System;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.Diagnostics.CodeAnalysis;
  using System.Linq;
  using System.Reflection;
  using static AP;
  using CodeObject;
  using NetExtensions;
  using ShapeMakerManager.Wrappers;
  using Evsatro.Utilities;
  using ShapeControllers.CompactPlcs;
  using ShapeControllers.DataloggerPlcs;
  using ShapeControllers.DevicesBase;
  using ShapeControllers.Modules;
  using DeviceData;
  using DeviceData.DevicesBase;

  /// <summary>
  /// Factory to add discover and add new devices.
  /// </summary>
  public static class DeviceBuilder
  {
    private static readonly StringComparer DeviceIdCmp = DeviceIdentificationEqualityComparer.StrCmp;
    private static readonly List<Type> _externalTypes = new List<Type>();
    /// <summary>
    /// Built on first read from DeviceList at that moment, and rebuilt on the next read after
    /// more devices are registered.
    /// </summary>
    private static ICpuBase[] _cpus;

    private static List<DeviceBase> _addedDevices = new List<DeviceBase>();
    private static ReadOnlyCollection<DeviceBase> _deviceList;
    /// <summary>
    /// Only the id lookup uses the device id comparer. Name, type-name and data-type lookups use
    /// the default comparers, so name matches are exact and case-sensitive.
    /// </summary>
    private static Dictionary<string, DeviceBase> _devicesById = new Dictionary<string, DeviceBase>(DeviceIdCmp);
    private static Dictionary<string, DeviceBase> _devicesByName = new Dictionary<string, DeviceBase>();
    private static Dictionary<string, DeviceBase> _devicesByTypeName = new Dictionary<string, DeviceBase>();
    private static Dictionary<Type, DeviceBase> _devicesByDataType = new Dictionary<Type, DeviceBase>();
    
    /// <summary>
    /// Initializes the <see cref="DeviceBuilder"/> class.
    /// </summary>
    [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline", Justification = "Needs to explicitly add static items at initialization")]
    static DeviceBuilder()
    {
      // Runs before any other member of this class can be used, so the built-in devices are always
      // registered before the first lookup.
      AddDeviceBaseFromAssembly(typeof(DeviceBuilder).Assembly);

      var allLicenses = LicensePermissions.AllLicenses;

      const string AdvancedLicense = "Advanced";
      string[] advancedLicenses = { AdvancedLicense };
      string[] unsupportedLicenses = { "Unsupported" };
      // Each entry pairs a code with the device id and is registered as one unit. The nx5110 and
      // nx5110nj entries share the same code.
      string[] xp300 = { "160E A300", XP300.DeviceIdentificationId };
      string[] xp315 = { "160E A315", XP315.DeviceIdentificationId };
      string[] xp325 = { "160E A325", XP325.DeviceIdentificationId };
      string[] xp340 = { "160E A340", XP340.DeviceIdentificationId };
      string[] xp350 = { "160E A350", XP350.DeviceIdentificationId };
      string[] xp351 = { "160E A351", XP351.DeviceIdentificationId };
      string[] nl717 = { "160E A717", NL717.DeviceIdentificationId };
      string[] nx3003 = { "160E A003", NX3003.DeviceIdentificationId };
      string[] nx3004 = { "160E A004", NX3004.DeviceIdentificationId };
      string[] nx3005 = { "160E A005", NX3005.DeviceIdentificationId };
      string[] nx3008 = { "160E A008", NX3008.DeviceIdentificationId };
      string[] nx3010 = { "1026 A010", NX3010.DeviceIdentificationId };
      string[] nx3020 = { "1026 A020", NX3020.DeviceIdentificationId };
      string[] nx3030 = { "1026 A030", NX3030.DeviceIdentificationId };
      string[] nx3035 = { "160E A035", NX3035.DeviceIdentificationId };
      string[] nx5100 = { "160E A100", NX5100.DeviceIdentificationId };
      string[] nx5101 = { "160E A101", NX5101.DeviceIdentificationId };
      string[] nx5110 = { "160E A110", NX5110.DeviceIdentificationId };
      string[] nx5110nj = { "160E A110", NX5110NJ.DeviceIdentificationId };

      LicensePermissions.AddDevicesAllowedByLicense(allLicenses, nl717);
      LicensePermissions.AddDevicesAllowedByLicense(allLicenses, xp300);
      LicensePermissions.AddDevicesAllowedByLicense(allLicenses, xp315);
      LicensePermissions.AddDevicesAllowedByLicense(allLicenses, xp325);
      LicensePermissions.AddDevicesAllowedByLicense(allLicenses, xp340);
      LicensePermissions.AddDevicesAllowedByLicense(allLicenses, xp350);
      LicensePermissions.AddDevicesAllowedByLicense(allLicenses, xp351);

      LicensePermissions.AddDevicesAllowedByLicense(unsupportedLicenses, nx3003);
      LicensePermissions.AddDevicesAllowedByLicense(unsupportedLicenses, nx3004);
      LicensePermissions.AddDevicesAllowedByLicense(unsupportedLicenses, nx3005);
      LicensePermissions.AddDevicesAllowedByLicense(allLicenses, nx3008);
      LicensePermissions.AddDevicesAllowedByLicense(unsupportedLicenses, nx3010);
      LicensePermissions.AddDevicesAllowedByLicense(unsupportedLicenses, nx3020);
      LicensePermissions.AddDevicesAllowedByLicense(unsupportedLicenses, nx3030);
      LicensePermissions.AddDevicesAllowedByLicense(advancedLicenses, nx3035);
      // NX3035R uses the overload that takes a single id and a single licence name, not arrays.
      LicensePermissions.AddDevicesAllowedByLicense(NX3035R.DeviceIdentificationId, AdvancedLicense);
      LicensePermissions.AddDevicesAllowedByLicense(unsupportedLicenses, nx5100);
      LicensePermissions.AddDevicesAllowedByLicense(unsupportedLicenses, nx5101);
      LicensePermissions.AddDevicesAllowedByLicense(allLicenses, nx5110);
      LicensePermissions.AddDevicesAllowedByLicense(allLicenses, nx5110nj);
    }

    /// <summary>
    /// Gets the device list.
    /// </summary>
    /// <value>The device list.</value>
    public static IList<DeviceBase> DeviceList
    {
      get
      {
        // Rebuilt lazily after registration clears the cache, so repeated reads share one
        // read-only copy until the next assembly is added.
        if (_deviceList == null)
          _deviceList = _addedDevices.ToReadOnlyCollection();

        return _deviceList;
      }
    }

    /// <summary>
    /// Get CPU devices enumerable
    /// </summary>
    public static IReadOnlyCollection<ICpuBase> CpusCollection => _cpus ?? (_cpus = DeviceList.OfType<ICpuBase>().ToArray());

    /// <summary>
    /// Gets the external types.
    /// </summary>
    /// <value>The external types.</value>
    public static Type[] ExternalTypes
    {
      get { return _externalTypes.ToArray(); }
    }

    /// <summary>
    /// Search for CPU by its identification.
    /// </summary>
    /// <param name="cpuDeviceId">CPU identification.</param>
    /// <returns>The founded Cpu Device or null otherwise.</returns>
    public static ICpuBase GetCpuBaseFromId(string cpuDeviceId)
    {
      // Exact ordinal match on DeviceId. Target lookups use the device id comparer instead.
      var compare = StringComparer.Ordinal;
      return CpusCollection.FirstOrDefault(cpu => compare.Equals(cpu.DeviceId, cpuDeviceId));
    }

    /// <summary>
    /// Get a list of valid CPUs to the given target.
    /// </summary>
    /// <param name="targetDeviceId">The target identification.</param>
    /// <returns>All valid CPUs of the given target.</returns>
    public static IEnumerable<ICpuBase> GetCpuBasesFromTargetId(string targetDeviceId)
    {
      return CpusCollection.Where(cpu => DeviceIdCmp.Equals(cpu.TargetId, targetDeviceId))
                           .OrderBy(cpu => cpu.DeviceId);
    }

    /// <summary>
    /// Adds an external assembly
    /// </summary>
    /// <param name="assembly">The assembly to be added.</param>
    public static void AddExternalAssembly(Assembly assembly)
    {
      // Types are recorded before devices are registered. If registration throws part way, the
      // types stay recorded.
      _externalTypes.AddRange(assembly.GetTypes());
      AddDeviceBaseFromAssembly(assembly);
    }

    /// <summary>
    /// Verifies if must prevent device deletion.
    /// </summary>
    /// <param name="device">The device.</param>
    public static void ProtectFromDelete(DeviceBase device)
    {
      Deps.ShapeHandler.ProtectFromDelete(device);
    }

    /// <summary>
    /// Updates the repository device information.
    /// </summary>
    /// <param name="device">The device.</param>
    /// <param name="deviceType">Type of the device.</param>
    /// <param name="deviceCategory">The device category.</param>
    /// <param name="deviceVersion">The device version.</param>
    public static void UpdatesRepositoryDeviceInformation(DeviceBase device,  int deviceType, int[] deviceCategory, string deviceVersion)
    {
      // Versions are compared numerically, not as text. For example, stored "1.2" and incoming
      // "1.10" updates, because 1.10 > 1.2, but an equal version does not. The incoming version is
      // only parsed when one is already stored, and a null or malformed value then throws.
      bool canUpdateInformations = string.IsNullOrEmpty(device.DeviceVersion) ||
        (new Version(deviceVersion) > new Version(device.DeviceVersion));

      if (canUpdateInformations)
      {
        device.DeviceType = deviceType;
        device.DeviceCategory = deviceCategory;
        device.DeviceVersion = deviceVersion;
      }
    }

    /// <summary>
    /// Searches device that match a wrap shape and returning the mapped device
    /// of a shape and initialize its data.
    /// </summary>
    /// <param name="shapeObject">The shape object.</param>
    /// <param name="configuration">The configuration.</param>
    /// <returns></returns>
    public static DeviceBase GetDevice(object shapeObject, Configuration configuration)
    {
      if (shapeObject == null)
        return null;

      return GetDevice(Deps.ShapeHandler.WrapShape(shapeObject), configuration);
    }

    /// <summary>
    /// Searches device that match a shape and returning the mapped device
    /// of a shape and initialize its data.
    /// </summary>
    /// <param name="shapeWrapped">The shape wrapped.</param>
    /// <param name="configuration">The configuration.</param>
    /// <returns></returns>
    public static DeviceBase GetDevice(IShapeWrapped shapeWrapped, Configuration configuration)
    {
      // The shape is adjusted before lookup because the match uses the adjusted shape's Name
      // against registered device names.
      shapeWrapped = Deps.ShapeHandler.AdjustShape(shapeWrapped);
      var device = FindDevice(shapeWrapped);

      if (device == null)
        return null;

      var deviceShape = DeviceFriendly.GetDeviceOfShape(device, shapeWrapped);

      // With no configuration, the returned device keeps whatever Data GetDeviceOfShape gave it.
      if (configuration != null)
        deviceShape.Data = configuration.GetDevice(deviceShape.Shape.UniqueId);

      return deviceShape;
    }

    /// <summary>
    /// Creates a device from a device identification.
    /// </summary>
    /// <param name="id">The device identification.</param>
    /// <param name="deviceUniqueId">Unique identificaton of the device.</param>
    /// <param name="configuration">The configuration.</param>
    /// <returns></returns>
    public static DeviceBase CreateDeviceFromId(string id, Guid deviceUniqueId, Configuration configuration)
    {
      if (string.IsNullOrEmpty(id))
        return null;

      var device = FindDeviceById(id);

      if (device == null)
        return null;

      // The registered device found by id is used directly, whatever its Name.
      return CreateDeviceFromDeviceBase(device, deviceUniqueId, configuration);
    }

    /// <summary>
    /// Creates a device from a device data and initialize its state.
    /// </summary>
    /// <param name="deviceData">The device data.</param>
    /// <returns></returns>
    public static DeviceBase CreateDeviceFromData(DeviceDataBase deviceData)
    {
      if (deviceData == null)
        return null;

      // The cast selects the overload that looks up by the exact runtime data type.
      var findDevice = FindDevice(deviceData);

      if (findDevice == null)
        return null;

      // The registered device's shape is rewrapped and given the data's UniqueId, so each
      // instance's shape is tied to its own saved data.
      var wrapShape = findDevice.Shape.Rewrap();
      wrapShape.UniqueId = deviceData.UniqueId;

      var device = DeviceFriendly.GetDeviceOfShape(findDevice, wrapShape);
      device.Data = deviceData;

      ApplyDeviceAttributes(device);

      return device;
    }

    /// <summary>
    /// Creates a device from a type name.
    /// </summary>
    /// <param name="typeName">Name of the type of device.</param>
    /// <param name="deviceUniqueId">Unique identificaton of the device.</param>
    /// <param name="configuration">The configuration.</param>
    /// <returns></returns>
    public static DeviceBase CreateDeviceFromTypeName(
      string typeName, Guid deviceUniqueId, Configuration configuration)
    {
      var device = FindDevice(typeName);

      if (device == null)
        return null;

      return CreateDeviceFromDeviceBase(device, deviceUniqueId, configuration);
    }

    /// <summary>
    /// Creates a device from a device base.
    /// </summary>
    /// <param name="deviceBase">The device base.</param>
    /// <param name="deviceUniqueId">Unique identificaton of the device.</param>
    /// <param name="configuration">The configuration.</param>
    /// <returns></returns>
    public static DeviceBase CreateDeviceFromDeviceBase(DeviceBase deviceBase, Guid deviceUniqueId, Configuration configuration)
    {
      // Unlike GetDevice, configuration must not be null here. Saved data for this id is restored,
      // and new data is created only when none exists.
      var deviceData = configuration.GetDevice(deviceUniqueId, false);

      if (deviceData != null)
        configuration.RestoreDevice(deviceData);
      else
      {
        // The data type needs a constructor taking (Guid, Configuration), or Activator throws.
        deviceData = Activator.CreateInstance(deviceBase.DeviceDataType, deviceUniqueId, configuration) as DeviceDataBase;
        configuration.AddDevice(deviceData);
      }

      return CreateDeviceFromData(deviceData);
    }

    /// <summary>
    /// Returns the type of device that match with the data of the shape.
    /// </summary>
    /// <param name="shapeObject">The shape object.</param>
    /// <returns></returns>
    public static Type GetDataTypeForShape(object shapeObject)
    {
      DeviceBase device = FindDevice(Deps.ShapeHandler.WrapShape(shapeObject));

      if (device != null)
        return device.DeviceDataType;

      return null;
    }

    /// <summary>
    /// Returns the specific list of a device category.
    /// </summary>
    /// <param name="category">The category of devices.</param>
    /// <returns></returns>
    public static IEnumerable<DeviceBase> GetDevicesByCategory(int category)
    {
      return DeviceList.Where(device => DeviceCategories.HasCategory(device.Categories, category));
    }

    /// <summary>
    /// Returns the device with the given name.
    /// </summary>
    /// <param name="deviceName">The device name</param>
    /// <returns>The device if found, null otherwise.</returns>
    public static DeviceBase GetDeviceByName(string deviceName)
    {
      return FindDevice(_devicesByName, deviceName);
    }

    public static DeviceBase FindDeviceById(string deviceId)
    {
      return FindDevice(_devicesById, deviceId);
    }

    public static DeviceBase FindDevice(IDeviceDataBase data)
    {
      if (data == null)
        return null;

      var type = data.GetType();

      // Only an exact type match is found. A subclass of a registered data type returns null.
      return FindDevice(_devicesByDataType, type);
    }

    public static TDeviceBase Find<TDeviceBase>(IDeviceDataBase data)
      where TDeviceBase : DeviceBase
    {
      // A null result passes through. A device of another DeviceBase type throws
      // InvalidCastException.
      return (TDeviceBase) FindDevice(data);
    }

    /// <summary>
    /// Verify if the device require an additionla module when the protocol is redundant.
    /// </summary>
    /// <param name="cpuBase">The cpu base.</param>
    public static bool RedundancyRequireAdditionalModule(DeviceBase cpuBase)
    {
      var cpuModule = cpuBase as CpuModule;
      return cpuModule != null && cpuModule.RedundancyRequireAdditionalModule;
    }

    public static bool RedundancyRequireAdditionalModule(string cpuDeviceId)
    {
      return RedundancyRequireAdditionalModule(FindDeviceById(cpuDeviceId));
    }

    /// <summary>
    /// Registers the device on the repository.
    /// </summary>
    /// <param name="assembly">The assembly.</param>
    private static void AddDeviceBaseFromAssembly(Assembly assembly)
    {
      foreach (Type type in assembly.GetTypes())
      {
        // Nested types are skipped, which keeps DeviceFriendly out of the list. Every other
        // concrete DeviceBase type needs a public parameterless constructor.
        if (type.IsAbstract || type.IsNested || !typeof (DeviceBase).IsAssignableFrom(type))
          continue;

        var device = Activator.CreateInstance(type) as DeviceBase;

        if ((device.GetIsCategory(49200) || device.GetIsCategory(49100))
            && device.DeviceDataType == null)
        {
          // Do not add effective modules, they do not have data types and are not shown to the user
          continue;
        }
        if (device is NX5002)
        {
          // NX5002 was removed from our devices list
          continue;
        }

        _addedDevices.Add(device);
        // Dictionary.Add throws on a duplicate name, type name or id. Devices from the same
        // assembly registered before the duplicate stay registered.
        _devicesByName.Add(device.Name, device);
        _devicesByTypeName.Add(device.GetType().Name, device);

        // When several devices share a data type, the first one registered answers lookups by that
        // data type. A null DeviceDataType throws here.
        if (!_devicesByDataType.ContainsKey(device.DeviceDataType))
          _devicesByDataType.Add(device.DeviceDataType, device);

        // Devices without an id can still be found by name, type name or data type.
        if (!string.IsNullOrEmpty(device.DeviceId))
          _devicesById.Add(device.DeviceId, device);

        // Clears the cached list so DeviceList rebuilds it with the new devices.
        _deviceList = null;
        _cpus = null;
      }
    }

    /// <summary>
    ///  Apply pre configured attributes to the device.
    /// </summary>
    /// <param name="device">The device.</param>
    private static void ApplyDeviceAttributes(DeviceBase device)
    {
      if (device.Data == null)
        return;

      // Only the PreventDeletion bit is tested, so other attribute flags set alongside it do not
      // matter.
      if ((device.Data.Attributes & DeviceAttributes.PreventDeletion) == DeviceAttributes.PreventDeletion)
        ProtectFromDelete(device);
    }

    /// <summary>
    /// Try to find the device by its device type name
    /// </summary>
    /// <param name="shapeWrapped">The shape to compare.</param>
    /// <returns>The device that matched with all pre conditions.</returns>
    private static DeviceBase FindDevice(IShapeWrapped shapeWrapped)
    {
      if (shapeWrapped == null)
        return null;

      return GetDeviceByName(shapeWrapped.Name);
    }

    /// <summary>
    /// Try to find the device by its device type name
    /// </summary>
    /// <param name="typeName">Name of the device type.</param>
    /// <returns>The device that matched with all pre conditions.</returns>
    private static DeviceBase FindDevice(string typeName)
    {
      return FindDevice(_devicesByTypeName, typeName);
    }

    /// <summary>
    /// Try to find the device by a key.
    /// </summary>
    /// <typeparam name="TKey">Type of device key.</typeparam>
    /// <param name="source">The devices dictionary.</param>
    /// <param name="key">The key.</param>
    /// <returns></returns>
    private static DeviceBase FindDevice<TKey>(IDictionary<TKey, DeviceBase> source, TKey key)
    {
      // A null key returns null here instead of letting TryGetValue throw.
      if (key == null)
        return null;

      DeviceBase deviceBase;

      if (!source.TryGetValue(key, out deviceBase))
        return null;

      return deviceBase;
    }

    [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "TODO: Fix and remove this when possible.")]
    private class DeviceFriendly : DeviceBase
    {
      /// <summary>
      /// Exists only to reach the protected static GetDeviceOfShape from this class. It is never
      /// instantiated, and registration skips it because it is nested.
      /// </summary>
      protected DeviceFriendly() : base(new int[1], "DeviceFriendly", "DeviceFriendly") {
      }
      public static new DeviceBase GetDeviceOfShape(DeviceBase device, IShapeWrapped shapeWrapped)
      {
        return DeviceBase.GetDeviceOfShape(device, shapeWrapped);
      }
    }
  }
}
