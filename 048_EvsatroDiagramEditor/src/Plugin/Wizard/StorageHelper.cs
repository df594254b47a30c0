/*
 * Saves the new-project wizard's choices under a user-level option subkey and rebuilds
 * WizardOptions from them. Each setting is a private static property tied to one named value under
 * that key. Missing values read back as false, the type's default, or null, and the profile falls
 * back to the OEM default. The rack is saved by device name and looked up again on restore. The
 * option key is created on first use and cached in a static field. On restore, the converter flag
 * comes from the caller's argument rather than from storage, and the PLC and power-supply ids are
 * resolved to the newest device identifications.
 */
namespace Evsatro.DiagramEditor.Plugin.Wizard
{
  using System;
  using Evsatro.Forms.Wizard;
  using Evsatro.Devices;

  internal class StorageHelper
  {
    /// <summary>
    /// Name of the subkey under the user option root. Changing it leaves every previously saved
    /// wizard choice behind in the old subkey.
    /// </summary>
    private static readonly string NewProjectOptionSubKeyName = "{209643AD-1E92-40B9-90AA-427F5D2C3F72}";

    /// <summary>
    /// These strings are the stored value names. Renaming one makes its earlier saved value
    /// unreadable, and that setting reads back as its default.
    /// </summary>
    private const string PlcIdOption = "PlcId";
    private const string PowerSupplyIdOption = "PsuId";
    private const string RackIdOption = "RackId";
    private const string ProjectProfileOption = "ProjectProfile";
    private const string RedundancyOption = "Redundancy";
    private const string CreateDirectory = "CreateDirectory";
    private const string IsConverterOption = "Converter";
    private const string OpcOption = "OPC";
    private const string BusExpensionOption = "BusExpension";
    private const string ModeOption = "Mode";
    private const string NewModulesOption = "NewModules";
    private const string DefaultLanguageForAllPousOption = "ImplementationObjectFactory";
    private const string CommunicationProtocolOption = "CommunicationProtocol";

    private static _3S.ElreVia.Core.Options.IOptionKey _newProjectOptionKey;

    private static string ProjectProfile
    {
        get
        {
            // An empty or never-saved profile falls back to the OEM default wizard profile.
            string profile = RestoreRefType<string>(ProjectProfileOption);
            if (string.IsNullOrEmpty(profile))
            {
                profile = CodeBase.Customization.Oem.Profiles.DefaultWizardProfile;
            }

            return profile;
        }

        set { StoreRefType(ProjectProfileOption, value); }
    }

    private static bool IsClusterRedundancy
    {
        get { return RestoreValueType<bool>(RedundancyOption); }
        set { StoreValueType(RedundancyOption, value); }
    }

    private static bool IsToCreateDirectory
    {
        get { return RestoreValueType<bool>(CreateDirectory); }
        set { StoreValueType(CreateDirectory, value); }
    }

    private static bool IsConverter
    {
        get { return RestoreValueType<bool>(IsConverterOption); }
        set { StoreValueType(IsConverterOption, value); }
    }

    private static bool IsOpcRedundancy
    {
        get { return RestoreValueType<bool>(OpcOption); }
        set { StoreValueType(OpcOption, value); }
    }

    private static bool IsBusExpensionRedundancy
    {
        get { return RestoreValueType<bool>(BusExpensionOption); }
        set { StoreValueType(BusExpensionOption, value); }
    }

    /// <summary>
    /// Stored under the "Mode" name rather than a name matching the property.
    /// </summary>
    private static bool IsRedundancyHalfClusterWithout
    {
        get { return RestoreValueType<bool>(ModeOption); }
        set { StoreValueType(ModeOption, value); }
    }

    private static string PlcId
    {
        get { return RestoreRefType<string>(PlcIdOption); }
        set { StoreRefType(PlcIdOption, value); }
    }

    private static string PowerSupplyId
    {
        get { return RestoreRefType<string>(PowerSupplyIdOption); }
        set { StoreRefType(PowerSupplyIdOption, value); }
    }

    /// <summary>
    /// The getter casts whatever device the saved name resolves to, so a device that is not a
    /// RackBase reads as null.
    /// </summary>
    private static Evsatro.Devices.ShapeControllers.DevicesBase.RackBase RackDeviceBase
    {
        get { return RestoreDeviceBase(RackIdOption) as Evsatro.Devices.ShapeControllers.DevicesBase.RackBase; }
        set { StoreDeviceBase(RackIdOption, value); }
    }

    private static Guid DefaultLanguageForAllPous
    {
        get { return RestoreValueType<Guid>(DefaultLanguageForAllPousOption); }
        set { StoreValueType(DefaultLanguageForAllPousOption, value); }
    }

    private static string CommunicationProtocol
    {
        get { return RestoreRefType<string>(CommunicationProtocolOption); }
        set { StoreRefType(CommunicationProtocolOption, value); }
    }

    private static _3S.ElreVia.Core.Options.IOptionKey NewProjectOptionKey
    {
        get
        {
            // The subkey is created or opened on the first read and reused for every later read
            // and write.
            if (_newProjectOptionKey == null)
            {
                _newProjectOptionKey = _3S.ElreVia.Core.SystemInstances.OptionStorage.GetRootKey(
                    _3S.ElreVia.Core.Options.OptionRoot.User).CreateSubKey(NewProjectOptionSubKeyName);
            }

            return _newProjectOptionKey;
        }
    }

    public static void StoreWizardOptions(WizardOptions options)
    {
      ProjectProfile = options.ProjectProfile;
      DefaultLanguageForAllPous = options.DefaultLanguageForAllPous;
      // PlcIdentification must be set. The power-supply identification may be null, in which case
      // null is stored.
      PlcId = options.PlcIdentification.Id;
      PowerSupplyId = options.PowerSupplyIdentification?.Id;
      // When the rack is null, StoreDeviceBase writes nothing, so a previously saved rack name
      // stays and will be restored next time.
      RackDeviceBase = options.RackDeviceBase;
      IsClusterRedundancy = options.IsClusterRedundancyEnable;
      IsToCreateDirectory = options.IsToCreateDirectory;
      IsRedundancyHalfClusterWithout = options.IsRedundancyHalfClusterWithoutPanel;
      IsOpcRedundancy = options.IsOpcRedundancyEnable;
      IsBusExpensionRedundancy = options.IsBusExpensionRedundancyEnable;
      IsConverter = options.IsConverter;
      CommunicationProtocol = options.CommunicationProtocol;
    }

    /// <summary>
    /// The stored converter flag is never read here; isConverter, which defaults to false, decides
    /// the value instead.
    /// </summary>
    public static WizardOptions RestoreWizardOptions(bool isConverter = false)
    {
      // The saved PLC and power-supply ids, which are null if never saved, go through
      // CoDeSysDeviceHelper to pick the newest matching identification.
      return new WizardOptions()
      {
        ProjectProfile = ProjectProfile,
        DefaultLanguageForAllPous = DefaultLanguageForAllPous,
        PlcIdentification = CoDeSysDeviceHelper.GetNewestDeviceIdentification(4096, PlcId),
        PowerSupplyIdentification = CoDeSysDeviceHelper.GetNewestDeviceIdentification(40065, PowerSupplyId),
        RackDeviceBase = RackDeviceBase,
        IsClusterRedundancyEnable = IsClusterRedundancy,
        IsToCreateDirectory = IsToCreateDirectory,
        IsRedundancyHalfClusterWithoutPanel = IsRedundancyHalfClusterWithout,
        IsOpcRedundancyEnable = IsOpcRedundancy,
        IsBusExpensionRedundancyEnable = IsBusExpensionRedundancy,
        IsConverter = isConverter,
        CommunicationProtocol = CommunicationProtocol
      };
    }

    private static T RestoreRefType<T>(string option) where T : class
    {
      // HasValue also checks the type, so a value stored under a different type reads as null
      // rather than failing the cast.
      if (NewProjectOptionKey.HasValue(option, typeof(T)))
        return NewProjectOptionKey[option] as T;

      return default(T);
    }

    private static void StoreRefType<T>(string option, T value)
    {
      NewProjectOptionKey[option] = value;
    }

    private static T RestoreValueType<T>(string option) where T : struct
    {
      // A missing value, or one of another type, yields default(T); for example, a flag that was
      // never saved reads as false.
      if (NewProjectOptionKey.HasValue(option, typeof(T)))
        return (T)NewProjectOptionKey[option];

      return default(T);
    }

    private static void StoreValueType<T>(string option, T value)
    {
      NewProjectOptionKey[option] = value;
    }

    /// <summary>
    /// Returns null when no name was saved. Otherwise it returns whatever DeviceBuilder finds for
    /// that name.
    /// </summary>
    private static Evsatro.Devices.ShapeControllers.DevicesBase.DeviceBase RestoreDeviceBase(string deviceIdOption)
    {
      var deviceName = RestoreRefType<string>(deviceIdOption);
      if (deviceName != null)
      {
        var device = DeviceBuilder.GetDeviceByName(deviceName);
        return device;
      }

      return null;
    }

    private static void StoreDeviceBase(string deviceIdOption, Evsatro.Devices.ShapeControllers.DevicesBase.DeviceBase value)
    {
      if (value != null)
      {
        var deviceName = value.Name;
        NewProjectOptionKey[deviceIdOption] = deviceName;
      }
    }
  }
}
