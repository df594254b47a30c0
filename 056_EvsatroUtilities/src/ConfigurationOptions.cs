/*
 * Defines named on/off and integer settings as public static fields whose values are kept in the
 * local-machine registry, and lists them for display. Each option wraps a RegistryAccess that
 * reads the stored DWORD on every get and falls back to the option's default when the subkey, the
 * value or its expected kind is missing; it writes only when the new value differs. GetOptions
 * uses reflection over the class's own public static fields and properties to gather the options
 * not marked HideOption, sorted by option type name and then by description. All options share one
 * registry subkey built from ProductOEMCustomization's CompanyName and Name.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Microsoft.Win32;

// using Product; (names a namespace no part declares; nothing of it is used here)

namespace Evsatro.Utilities
{
    public static class ConfigurationOptions
    {
        /// <summary>
        /// Collects the visible options for display, reading their current field values at call
        /// time. The result's order comes only from the sort, not from declaration order.
        /// </summary>
        public static BaseOption[] GetOptions()
        {
            // Public static only: RegistryHive and SubKeyPath are private and are not BaseOption,
            // so leaving out NonPublic keeps them out of the cast in GetFields.
            var bindingFlags = BindingFlags.Static | BindingFlags.Public;
            var typeOfThis = typeof(ConfigurationOptions);

            // Every public static field and property of this class is cast to BaseOption, so
            // adding a public static member of any other type makes this call throw
            // InvalidCastException.
            var fields = GetFields(typeOfThis, bindingFlags);
            var properties = GetProperties(typeOfThis, bindingFlags);

            // HideOptionAttribute may only be placed on fields, so only fields can be filtered out
            // here. Sorting by type name first groups options by kind: "BoolOption" sorts before
            // "IntegerOption", so ModbusTaskPriority and MaxNX5001Count come after every
            // BoolOption. Within a kind, options are ordered by Description.
            var query = (from optionInfo in fields.Concat(properties)
                let hideOptionAttrib = optionInfo.Item3.GetCustomAttributes(typeof(HideOptionAttribute), true).FirstOrDefault()
                where hideOptionAttrib == null
                orderby optionInfo.Item2, optionInfo.Item1.Description
                select optionInfo.Item1);

            return query.ToArray();
        }

        /// <summary>
        /// An on/off option stored in the registry as a DWORD, where 1 means true and 0 means
        /// false.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "This is a good accessibility.")]
        public class BoolOption : BaseOption, IBoolOption
        {
            public BoolOption(string key, string description, bool defaultValue)
                : base(key, description)
            {
                // The default is kept as an int, so a missing value reads back as 1 or 0 just like
                // a stored one.
                m_registryAccess = new RegistryAccess<int>(key, defaultValue ? 1 : 0, RegistryValueKind.DWord);
            }

            public bool Value
            {
                get
                {
                    // Any non-zero DWORD counts as true. For example, a stored value of 5 reads as
                    // true; setting true and then reading gives 1, so it is still true.
                    return m_registryAccess.Value != 0;
                }
                set
                {
                    int nValue = value ? 1 : 0;
                    m_registryAccess.Value = nValue;
                }
            }
            
            RegistryAccess<int> m_registryAccess;
        }

        /// <summary>
        /// Marks an option field that GetOptions leaves out of its list. The field itself still
        /// works normally in code.
        /// </summary>
        [AttributeUsage(AttributeTargets.Field)]
        sealed class HideOptionAttribute : Attribute
        {
            public HideOptionAttribute()
            {
            }
        }

        /// <summary>
        /// Common base for listed options. Key is the registry value name under the shared subkey,
        /// and Description is the text that GetOptions sorts by.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "This is a good accessibility.")]
        public abstract class BaseOption
        {
            protected BaseOption(string key, string description)
            {
                Key = key;
                Description = description;
            }

            public string Key { get; private set; }
            public string Description { get; private set; }
        }

        #region BoolOptions
        /// <summary>
        /// The key string, not the field name, identifies the stored value, and several keys differ
        /// from their field names or contain spaces. Changing a key leaves values saved under the
        /// old name unread, so the option reverts to its default. None of the option constructors
        /// touch the registry. They must not, because RegistryHive and SubKeyPath are initialized
        /// later in declaration order and would still be null while these fields are built.
        /// </summary>
        public static readonly BoolOption AllowAddDeviceTrace = new BoolOption("Allow_AddDeviceTrace", "Allow to add a DeviceTrace object on root device", false);

        public static readonly BoolOption AllowAddSafetyCpu = new BoolOption("Allow_AddSafetyCpu", "Allow add safety CPUs from Product Tool to project", false);

        public static readonly BoolOption AllowCreateXP351Project = new BoolOption("Allow_CreateXP351", "Allow create XP351 projects.", false);

        public static readonly BoolOption AllowCreateNX5110Project = new BoolOption("Allow_CreateNX5110", "Allow create and update NX5110 projects.", false);

        public static readonly BoolOption AllowCreateProjectFromXmlFile = new BoolOption("Allow_CreateProjectFromXmlFile", "Allow create project from XML file.", false);

        public static readonly BoolOption AllowMrpWithoutProfinet = new BoolOption("Allow_MrpWithoutProfinet", "Allow MRP without PROFINET.", false);

        public static readonly BoolOption AllowMultipleTargetDevices = new BoolOption("Allow_MultipleTargetDevices", "Allows adding multiple target devices.", false);

        public static readonly BoolOption AllowRstpWithProfinet = new BoolOption("Allow_RstpWithProfinet", "Allow RSTP with PROFINET.", false);

        public static readonly BoolOption EnableMenuGitInitRepository = new BoolOption("ShowMenu_GitInitRepository", "Enable menu 'Git > Initialize Git Repository'", false);

        public static readonly BoolOption DisableCustomServices = new BoolOption("DisableCustomServices", "Disable all custom services", false);

        public static readonly BoolOption EnableMastertoolLog = new BoolOption("Enable_MastertoolLog", "Enable Mastertool logging. A restart is required. See: '%TEMP%\\Logs\\<Product> <Version>\\'.", false);

        public static readonly BoolOption NotGenerateCodeAfterOpenProjectRegistry = new BoolOption("NotGenerateCode_AfterOpenProject", "Not generate the code after the project is opened", false);

        public static readonly BoolOption NotReadClientConnects = new BoolOption("NotReadClientConnects", "Not read the number of clients connected from PLC and updates it into status bar", false);

        public static readonly BoolOption NotVerifyDisconnectedModules = new BoolOption("DontVerifyDisconectedModules", "Not verify if modules are connected to the rack", false);

        public static readonly BoolOption NotVerifyProductAndVersion = new BoolOption("Verify Product and Version", "Not verify the product name and the version when the project is opened", false);

        public static readonly BoolOption NotVerifyMmsClientDataTypes = new BoolOption("Verify MMS Client Data Attribute Types", "Not verify the data attributes types of MMS Client", false);

        public static readonly BoolOption NotVerifyModbusMappings = new BoolOption("Verify Modbus Mappings", "Not verify the Modbus mappings", false);

        public static readonly BoolOption NotVerifyIfRedundantPlcHasProfinet = new BoolOption("NotVerify_RedundantPlcHasProfinet", "Not verify if a redundant PLC has PROFINET devices.", false);

        public static readonly BoolOption NotVerifyDuplicatedProfibusSafetyAddress = new BoolOption("VerifyDuplicatedProfibusSafetyAddress", "Not verify the duplicated PROFIBUS safety address", false);

        public static readonly BoolOption NotDeviceConstraints = new BoolOption("NotDeviceConstraints", "Don't add device constraints", false);

        public static readonly BoolOption NotCheckMinimumRequiredFirmware = new BoolOption("NotCheckMinimumRequiredFirmware", "Don't check minimum required firmware", false);

        public static readonly BoolOption NotCheckMainTaskForFastProfile = new BoolOption("NotCheckMainTaskForFastProfile", "Doesn't check MainTask interval when project profile is 'Fast Profile'", false);

        public static readonly BoolOption NotVerifyMaxRacks = new BoolOption("NotVerifyMaxRacks", "Not verify the maximum number of racks", false);

        public static readonly BoolOption NotVerifyMaxNextoProfibusInterfaces = new BoolOption("VerifyMaxNextoProfibusInterfaces", "Not verify the maximum number of Nexto PROFIBUS interfaces (like NX5001)", false);

        public static readonly BoolOption NotVerifyIfNX3003HasOnlyIOModules = new BoolOption("VerifyIfNX3003HasOnlyIOModules", "Not verify if NX3003 has only I/O modules", false);

        public static readonly BoolOption NoChangeIntervalTaskConfiguration = new BoolOption("NoChangeIntervalTaskConfiguration", "Not change Task Configution's Interval automatically", false);

        public static readonly BoolOption DontSetToAskToDownloadSourceCodeAtLogin = new BoolOption("DontSetToAskToDownloadSourceCodeAtLogin", "Don't set to ask to download the source code at login when creating a project", false);

        public static readonly BoolOption SaveOnlineVariablesAsTextFile = new BoolOption("Save_OnlineVariablesAsTextFile", "Saves online variables as text file too", false);

        public static readonly BoolOption ShowAllDeviceAppearances = new BoolOption("Show_AllDeviceAppearances", "Show all appearances of the devices", false);

        public static readonly BoolOption ShowAllObjectsInDevicesView = new BoolOption("Show_llObjectsInDevicesView", "Show all objects in 'Devices' view", false);

        /// <summary>
        /// Hidden from GetOptions, so this option cannot be changed through the options list and
        /// has to be set directly in the registry or in code.
        /// </summary>
        [HideOption]
        public static readonly BoolOption ShowOptionsConfigurationButton = new BoolOption("Show_OptionsConfigurationButton", "Show 'Options Configuration' button", false);

        public static readonly BoolOption ShowInProductLibraryITE9004 = new BoolOption("ShowInProductLibrary_ITE9004", "Show in Product Library the rack ITE9004", false);

        public static readonly BoolOption ShowContextScanForDevices = new BoolOption("ShowContextMenu_ScanForDevices", "Show context menu 'Scan for Devices'", false);

        public static readonly BoolOption ShowContextDisableDevices = new BoolOption("ShowContextMenu_DisableDevices", "Show context menu 'Disable Devices'", false);

        public static readonly BoolOption ShowHiddenObjectsByModbusHead = new BoolOption("ShowObjects_HiddenByModbusHead", "Show all objects hidden because the CPU is a Modbus TCP Head", false);

        public static readonly BoolOption ShowHiddenMenusByModbusHead = new BoolOption("ShowMenus_HiddenByModbusHead", "Show all menus hidden because the CPU is a Modbus TCP Head", false);

        public static readonly BoolOption ShowMenuBuildGenerateSystemFile = new BoolOption("ShowMenu_BuildGenerateSystemFiles", "Show menu 'Build > Generate Runtime System Files'", false);

        public static readonly BoolOption ShowMenuDebugCoreDump = new BoolOption("ShowMenu_DebugCoreDump", "Show menu 'Debug > Core Dump'", false);

        public static readonly BoolOption ShowMenuOnlineForcedStopToTest = new BoolOption("ShowMenu_OnlineForcedStopToTest", "Show menu 'Online > ForcedStopToTest'", false);

        public static readonly BoolOption ShowMenuOnlineSingleCycle = new BoolOption("ShowMenu_OnlineSingleCycle", "Show menu 'Online > Single Cycle'", false);

        public static readonly BoolOption ShowMenuProjectHistory = new BoolOption("ShowMenu_ProjectHistory", "Show menu 'Project > Project History'", false);

        public static readonly BoolOption ShowMenuToolCustomize = new BoolOption("ShowMenu_ToolCustomize", "Show menu 'Tool > Customize'", false);

        public static readonly BoolOption ShowMenuToolPackageManager = new BoolOption("ShowMenu_ToolPackageManager", "Show menu 'Tool > Package Manager'", false);

        public static readonly BoolOption ShowIOMappingsInBigEndianFormat = new BoolOption("ShowCpuParameterScreen_IOMappingsInBigEndianFormat", "Show the 'Use addresses in big-endian format' checkbox on the cpu configuration screen.", false);

        public static readonly BoolOption ShowMenuFileConvertMT8000Project = new BoolOption("ShowMenu_FileConvertMT8000Project", "Show menu 'File > Convert MT8000 Project'", false);

        public static readonly BoolOption ShowPageModbusHeadCommunicationSettings = new BoolOption("Show_PageModbusHeadCommunicationSettings", "Show page 'Communication Settings' of the Modbus TCP Heads", false);

        public static readonly BoolOption ShowPageIec61850ServerAdvancedSettings = new BoolOption("ShowPage_Iec61850ServerAdvancedSettings", "Show page 'Advanced Settings' of the IEC 61850 Server", false);

        public static readonly BoolOption ShowConfigurationTask = new BoolOption("Configuration Task Visible", "Show 'Configuration' task", false);

        public static readonly BoolOption ShowModbusTask = new BoolOption("MODBUS Task Visible", "Show 'Modbus' task", false);

        public static readonly BoolOption ShowPidTask = new BoolOption("PID Task Visible", "Show 'PID' task", false);

        public static readonly BoolOption UnlockMainPrg = new BoolOption("Unlock_MainPrg", "Unlock 'MainPrg' POU", false);

        public static readonly BoolOption ShowAndUnlockSpecialVariablesPrg = new BoolOption("ShowAndUnlockUnlock_SpecialVariablesPrg", "Show and Unlock 'Special Variables' POU", false);

        public static readonly BoolOption ShowGenericDeviceConfigurationViews = new BoolOption("Show_GenericDeviceConfig", "Show checkbox \"Show generic device configuration views\"", false);

        public static readonly BoolOption ShowProfibusMessageBox = new BoolOption("ShowProfibusMessageBox", "Show message box when redundacy value changed of PROFIBUS", false);

        public static readonly BoolOption UnlockSpecialVariablesGvl = new BoolOption("Unlock_SpecialVariablesGvl", "Unlock 'Special Variables' GVL", false);

        public static readonly BoolOption UnlockObjApplication = new BoolOption("UnlockObj_Application", "Unlock Application object", false);

        public static readonly BoolOption UnlockMainTaskWatchdog = new BoolOption("Unlock_MainTask_Watchdog", "Unlock MainTask Watchdog", false);

        public static readonly BoolOption UnlockVisualizationFBInit = new BoolOption("Unlock_Visualization_FBInit", "Unlock Visualization FBInit", false);

        public static readonly BoolOption UnlockNJHalfcluster = new BoolOption("Unlock_NJ_Halfcluster", "Unlock NJ Halfcluster", false);

        public static readonly BoolOption UnlockNJHotswap = new BoolOption("Unlock_NJ_Hotswap", "Unlock NJ Hotswap", false);

        public static readonly BoolOption UnlockNJModules = new BoolOption("Unlock_NJModules", "Unlock NJ Modules", false);

        /// <summary>
        /// Also hidden from GetOptions, like ShowOptionsConfigurationButton.
        /// </summary>
        [HideOption]
        public static readonly BoolOption UnlockProtProg = new BoolOption("Unlock_ProtPrg", "Unlock 'ProtProg' POU", false);

        public static readonly BoolOption UnlockSystemFunctions = new BoolOption("UnlockSystemFunctions", "Unlock system functions to show in the Library Manager", false);
        #endregion

        #region IntegerOptions
        /// <summary>
        /// Default 16 with bounds 0 to 31; the bounds are only stored on the option.
        /// </summary>
        public static readonly IntegerOption ModbusTaskPriority = new IntegerOption("ModbusTaskPriority", "Modbus task priority", 16, 0, 31);

        /// <summary>
        /// Per its description, the default of -1 falls inside the -1 to 32 bounds and stands for
        /// "use the default count".
        /// </summary>
        public static readonly IntegerOption MaxNX5001Count = new IntegerOption("MaxNX5001Count", "Override the maximum number of NX5001 modules (-1 use default)", -1, -1, 32);
        #endregion

        /// <summary>
        /// The local-machine hive, so the settings are shared by every user of the machine.
        /// </summary>
        static readonly RegistryKey RegistryHive = Registry.LocalMachine;
        /// <summary>
        /// Invariant formatting gives the same path under any culture. If CompanyName is "A" and
        /// Name is "B", the path is SOFTWARE\A\B\Configuration.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1121:UseBuiltInTypeAlias", Justification = "TODO: Fix and remove this when possible.")]
        static readonly string SubKeyPath = string.Format(CultureInfo.InvariantCulture
            , @"SOFTWARE\{0}\{1}\" + @"Configuration"
            , ProductOEMCustomization.CompanyName
            , ProductOEMCustomization.Name);

        /// <summary>
        /// Pairs each public static field with its current value, its declared type name (used as
        /// the first sort key) and its FieldInfo (used for the HideOption lookup).
        /// </summary>
        static System.Collections.Generic.IEnumerable<(BaseOption, string, MemberInfo)> GetFields(Type type, BindingFlags bindingFlags)
        {
            // GetValue(null) reads a static field; the cast fails for any field that is not a
            // BaseOption.
            var fields = from field in type.GetFields(bindingFlags)
                select new {field, option = (BaseOption)field.GetValue(null)};

            return fields.Select(x => (x.option, x.field.FieldType.Name, (MemberInfo)x.field));
        }

        /// <summary>
        /// Same shape as GetFields for public static properties. The class declares none, so this
        /// yields nothing, but any property added later joins the list and cannot be hidden.
        /// </summary>
        static System.Collections.Generic.IEnumerable<(BaseOption, string, MemberInfo)> GetProperties(Type type, BindingFlags bindingFlags)
        {
            var properties = from property in type.GetProperties(bindingFlags)
                select new {property, option = (BaseOption)property.GetValue(null)};

            return properties.Select(x => (x.option, x.property.PropertyType.Name, (MemberInfo)x.property));
        }

        /// <summary>
        /// An integer option stored as a DWORD, with a permitted range that callers can read from
        /// MinValue and MaxValue.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "This is a good accessibility.")]
        public class IntegerOption : BaseOption
        {
            public IntegerOption(string key, string description, int defaultValue, int minValue, int maxValue)
                : base(key, description)
            {
                // The default goes to the registry access unchanged, with no check against
                // minValue or maxValue.
                m_registryAccess = new RegistryAccess<int>(key, defaultValue, RegistryValueKind.DWord);
                MinValue = minValue;
                MaxValue = maxValue;
            }

            /// <summary>
            /// MinValue and MaxValue are informational. The Value setter writes whatever it gets
            /// without consulting them, so any range check has to happen in the caller.
            /// </summary>
            public int MinValue { get; private set; }
            public int MaxValue { get; private set; }

            public int Value
            {
                get
                {
                    return m_registryAccess.Value;
                }
                set
                {
                    m_registryAccess.Value = value;
                }
            }

            RegistryAccess<int> m_registryAccess;
        }

        /// <summary>
        /// Reads and writes one named value in the shared configuration subkey. Nothing is cached:
        /// every get opens the key again, so changes made outside the process are seen on the next
        /// read.
        /// </summary>
        class RegistryAccess<T>
        {
            public RegistryAccess(string key, T defaultValue, RegistryValueKind valueKind)
            {
                Key = key;
                DefaultValue = defaultValue;
                ValueKind = valueKind;
            }

            public string Key { get; private set; }
            public T DefaultValue { get; private set; }
            public RegistryValueKind ValueKind { get; private set; }

            /// <summary>
            /// The getter returns DefaultValue when the subkey does not exist, when the value is
            /// absent, or when it is stored with a different kind. For example, a "1" stored as a
            /// string is ignored rather than converted.
            /// </summary>
            public T Value
            {
                get
                {
                    using (var configSubKey = GetConfigurationSubKey())
                    {
                        if (configSubKey != null)
                        {
                            // For a DWORD, GetValue returns a boxed int, which is why the cast to
                            // T succeeds when T is int and the kind check has passed.
                            var value = configSubKey.GetValue(Key);
                            if (value != null && configSubKey.GetValueKind(Key) == ValueKind)
                            {
                                return (T)value;
                            }
                        }

                        // Reached both when the subkey is missing (configSubKey is null) and when
                        // the value is missing or has the wrong kind.
                        return DefaultValue;
                    }
                }
                set
                {
                    // Comparing against the current effective value skips writes that would change
                    // nothing. Setting an option to its default while nothing is stored therefore
                    // creates no registry entry, and the option keeps following its default.
                    if (!object.Equals(Value, value))
                    {
                        // Opening for write creates the subkey when it is missing, so configSubKey
                        // is not null here. Registry exceptions, such as missing rights to write
                        // under the local-machine hive, are not caught and reach the caller.
                        using (var configSubKey = GetConfigurationSubKey(true))
                        {
                            // The value is written with the option's fixed kind, so the getter's
                            // kind check accepts it afterwards.
                            configSubKey.SetValue(Key, value, ValueKind);
                        }
                    }
                }
            }

            /// <summary>
            /// Opens the shared subkey for reading or writing. A missing subkey is created only for
            /// writing; for reading, null is returned and callers fall back to defaults. The caller
            /// owns the returned key and has to dispose it, as both accessors do with using.
            /// </summary>
            static RegistryKey GetConfigurationSubKey(bool writable = false)
            {
                // The permission check is picked to match the intended use, so a read-only open
                // does not request write access.
                var checkMode = writable ? RegistryKeyPermissionCheck.ReadWriteSubTree : RegistryKeyPermissionCheck.ReadSubTree;

                var configSubKey = RegistryHive.OpenSubKey(SubKeyPath, checkMode);
                if (configSubKey == null && writable)
                {
                    configSubKey = RegistryHive.CreateSubKey(SubKeyPath, checkMode);
                }

                // Can be null only when writable is false and the subkey does not exist.
                return configSubKey;
            }
        }

        /// <summary>The wizard's "create directory" box starts as last chosen (else always checked).</summary>
        public static readonly BoolOption UseLastChoiceForCreateDiretoryForProject = new BoolOption("UseLastChoice_CreateDirectoryForProject", "Start the new-project wizard's 'create directory' box as last chosen", false);

        /// <summary>The wizard offers to create a fieldbus head as a PLC.</summary>
        public static readonly BoolOption ShowWizardOptionCreateAsPlc = new BoolOption("ShowWizardOption_CreateAsPlc", "Show the new-project wizard's option to create a fieldbus head as a PLC", false);
    }
}
