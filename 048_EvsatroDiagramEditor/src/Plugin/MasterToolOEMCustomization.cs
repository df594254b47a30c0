/*
 * Answers the host's OEM customization queries, which are keyed by a section and key pair.
 * GetValue first looks in a table that the constructor fills, where some entries are
 * IGetValueProvider objects evaluated at query time. It then falls back to a chain of fixed
 * section and key checks, and HasValue follows the same chain to report whether a pair is
 * answered. Product name and icon are static and are assigned by the constructor, and the product
 * checks read them. Two static events let other code decide whether option editors and device
 * editor pages are shown.
 */
using System;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using System.Runtime.InteropServices;

using System.ComponentModel;

using System.Reflection;

using CodeBase;
using Evsatro.DiagramEditor.Plugin.DeviceMatches;
using Evsatro.Forms;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Plugin
{
	/// <summary>
	/// Provides information about the MasterTool IEC XE OEM settings (<see cref="T:_3S.CoDeSys.Core.IOEMCustomizationProvider" />).
	/// </summary>
	[TypeGuidAttribute("3b0b5856-643b-480b-acae-0e905e50726f")]
	public class MasterToolOEMCustomization : IOEMCustomizationProvider
	{
		/// <summary>
		/// Device editor section on MasterTool OEM configuration
		/// </summary>
		public const string DeviceEditorKey = "DeviceEditor";

		/// <summary>
		/// Icon section on MasterTool OEM configuration
		/// </summary>
		public const string IconKey = "Icon";

        /// <summary>
        /// Frame section key of the OEM configuration file.
        /// </summary>
        public const string FrameSection = "Frame";

        /// <summary>
        /// OptionStorage section key of the OEM configuration file.
        /// </summary>
        public const string OptionStorageSection = "OptionStorage";

        /// <summary>
        /// Product name of MasterTool IEC XE.
        /// </summary>
        public const string ProductNameMasterTool = "MasterTool IEC XE";

        /// <summary>
        /// OnlineHelp section key of the OEM configuration file.
        /// </summary>
        public const string OnlineHelp = "OnlineHelp";

        /// <summary>
        /// DisableWebHelp key of the OEM configuration file.
        /// </summary>
        public const string DisableWebHelp = "DisableWebHelp";

        /// <summary>
        /// Product name of BlueWave Engineer.
        /// </summary>
        public const string ProductNameBlueWave = "BlueWave Engineer";

        /// <summary>
        /// Product name of FENRATRATools.
        /// </summary>
        public const string ProductNameFENRATRATools = "FENRATRA Tools";

        /// <summary>
        /// Product name of MasterTool Xtorm.
        /// </summary>
        public const string ProductNameMasterToolXtorm = "MasterTool Xtorm";

        /// <summary>
        /// ProductPathComponent key of the OEM configuration file.
        /// </summary>
        private const string ProductPathComponentKey = "ProductPathComponent";

        /// <summary>
        /// DisplayOptionEditor key of the OEM configuration file.
        /// </summary>
        private const string DisplayOptionEditorKey = "DisplayOptionEditor_";

        /// <summary>
        /// AppearanceCallback key of the OEM configuration file.
        /// </summary>
        private const string AppearanceCallbackKey = "AppearanceCallback";

        /// <summary>
        /// CheckUnsavedChangesOnClose key of the OEM configuration file.
        /// </summary>
        private const string CheckUnsavedChangesOnCloseKey = "CheckUnsavedChangesOnClose";

        /// <summary>
        /// EnableSimplifiedLibrary key of the OEM configuration file.
        /// </summary>
        private const string EnableSimplifiedLibraryKey = "<UserRoot>/FeatureSettings/library-management/enable-simplified-library-handling";

        /// <summary>
        /// HideSystemLibraries key of the OEM configuration file.
        /// </summary>
        private const string HideSystemLibrariesKey = "<UserRoot>/FeatureSettings/library-management/hide-system-libraries";

        /// <summary>
        /// NewsPage key of the OEM configuration file.
        /// </summary>
        private const string NewsPageKey = "NewsPage";

        /// <summary>
        /// UseClassicComPage key of the OEM configuration file.
        /// </summary>
        private const string UseClassicComPageKey = "UseClassicComPage";

        /// <summary>
        /// OnlineHelp section key of the OEM configuration file.
        /// </summary>
        private const string OnlineHelpSection = "OnlineHelp";

        /// <summary>
        /// ChmName key of the OEM configuration file.
        /// </summary>
        private const string ChmNameKey = "ChmName";

        /// <summary>
        /// Cached configuration, loaded on the first read of Options; if loading yields null, the
        /// next read tries again.
        /// </summary>
        private static Utilities.OEMCustomization _config; 
		/// <summary>
		/// Stores the loaded OEM configuration from the file.
		/// </summary>
		public static Utilities.OEMCustomization Options
		{
			get
			{ 
				// Lazy load: the default-path file is read only once, and only when something
				// first needs it.
				if ( _config == null )
				{
					_config = Utilities.OEMCustomization.LoadFromDefaultPath();
				}
				return _config;
			}
		}


        /// <summary>
        /// Per-instance table of section/key entries that GetValue and HasValue consult before any
        /// of the fixed checks.
        /// </summary>
        private CodeBase.Helper.CustomizationValues _customizationValues;
        
        /// <summary>
        /// Static and therefore shared by all instances; the constructor overwrites it each time an
        /// instance is created.
        /// </summary>
        private static string _productName = null;
		/// <summary>
		/// Indicaties the name of the current product.
		 ///</summary>
		 public static string ProductName {
       get {
          return _productName;
       }
       set {
           _productName = value;
       }
   }
   

       
        /// <summary>
        /// Static like the product name; GetValue returns it for the null-section icon key in
        /// preference to the fallback icons.
        /// </summary>
        private static System.Drawing.Icon _productIcon = null;
		/// <summary>
		/// Icon of the current product.
        ///</summary>
        public static System.Drawing.Icon ProductIcon
        {
            get
            {
                return _productIcon;
            }
            set
            {
                _productIcon = value;
            }
        }

		/// <summary>
		/// Returns whether MasterTool is running as MasterTool IEC XE OEM.
		/// </summary>
		public static bool IsMasterToolIecXeOem
		{
            get
            {
                // Exact, case-sensitive comparison: a null or differently cased product name
                // matches none of the three names and yields false.
                return string.Equals(ProductName, ProductNameMasterTool) ||
                    string.Equals(ProductName, ProductNameBlueWave) ||
                    string.Equals(ProductName, ProductNameFENRATRATools);
            }
		}

        /// <summary>
        /// Returns whether MasterTool is running as MasterTool Xtorm OEM.
        /// </summary>
        public static bool IsMasterToolXtormOem
        {
            get
            {
                return string.Equals(ProductName, ProductNameMasterToolXtorm);
            }
        }

        /// <summary>
        /// Gets the version the current project was created with.
        /// </summary>
        public static Key.SoftwareVersion ProjectCreatedInVersion
        {
            // Plain auto-property; nothing here assigns it, so it stays at its default until other
            // code sets it.
            get;
            set;
        }

        #region Event

        #region AllowOptionEditor

		/// <summary>
        /// Event containing a callback function to determine whether a given option editor should be hidden.
        /// </summary>
        public static event EventHandler<CancelEventArgs> AllowOptionEditor;

		#endregion

        #region EditorPageAppearance

        /// <summary>
        /// Event containing a callback function to determine whether a given editor page should be shown.
        /// </summary>
        public static event EventHandler<EditorPageAppearanceArguments> EditorPageAppearance;

        #endregion

        #endregion

        #region Constructor

        /// <summary>
        /// Builds the table of fixed and provider-backed customization values and publishes the
        /// product name and icon to the static properties.
        /// </summary>
        public MasterToolOEMCustomization()
        {
            _customizationValues = new CodeBase.Helper.CustomizationValues();

            // Must run before the IsMasterToolIecXeOem check below, because that property reads
            // ProductName.
            ProductName = Utilities.ProductOEMCustomization.Name;
            ProductIcon = Utilities.ProductOEMCustomization.Icon;

            // Disable web help
            _customizationValues.Add(OnlineHelp, DisableWebHelp, true);

            // Adds customization values for IEC 104 sever on Nexto (to be compatible with older devices)
            if (IsMasterToolIecXeOem)
            {
                // These four entries exist only for the three IEC XE product names; for any other
                // product, GetValue falls through to the fixed checks and returns null for them.
                _customizationValues.Add("InternalPoints", "DeviceMatch", new Iec104CompatibleCpuDeviceMatch());
                _customizationValues.Add("Iec104.Server", "IgnoreMaximumTimeCompleteCommandExection", true);
                _customizationValues.Add("Iec104.Server", "IsModuleDiagnostic", true);
                _customizationValues.Add("Modbus.Server", "IsModuleDiagnostic", new ModbusServerDiagnostic());
            }

            // Both keys share one section and a provider class; each instance picks its answer
            // from the key it is asked for, not from which entry it was stored under.
            string isCommandExecutingSection = "IsCommandExecuting";
            _customizationValues.Add(isCommandExecutingSection, "IsLoginOriginalCommandExecuting", new IsCommandExecuting());
            _customizationValues.Add(isCommandExecutingSection, "IsProjectUpdateNoUiCommandExecuting", new IsCommandExecuting());

            // Provider-backed, so whether task configuration may be created is worked out at each
            // query from the current primary project and product.
            _customizationValues.Add(CYTATRO.CytatroConstants.OemSection, CYTATRO.CytatroConstants.AllowCreateTaskConfigurationKey, new AllowCreateTaskConfiguration());
        }
        #endregion Constructor

        #region Methods

        #region IOEMCustomizationProvider Members
        
        /// <summary>
		/// Returns a customization value using the key (section/key) pair provided.
		/// </summary>
		/// <param name="stSection">name of the customization section</param>
		/// <param name="stKey">name of the key</param>
		public object GetValue(string stSection, string stKey)
		{
            // Table entries take priority: a pair stored here is never answered by the fixed
            // checks below.
            object value;
            if (_customizationValues.TryGetValue(stSection, stKey, out value))
            {
                // Provider entries are evaluated now; if a provider returns null, the provider
                // object itself is returned instead, because the ?? falls back to the stored
                // value.
                value = (value as IGetValueProvider)?.GetValue(stSection, stKey) ?? value;
                return value;
            }

            // Only a null section reaches these three keys; a non-null section with the same key
            // is handled by the later branches.
            if (stSection == null)
            {
                if (stKey.Equals("ProductName", StringComparison.Ordinal))
                {
                    if(ProductName!= null)
                    {
                        return ProductName;
                    }
                  // Falls back to the assembly's product attribute when the constructor (or other
                  // code) has left ProductName null.
                  return AssembliesCommonInfo.AssemblyProduct;
                }
                else if (stKey.Equals(ProductPathComponentKey, StringComparison.Ordinal))
                {

                    // Returns the name of the folder one level above the settings folder. For
                    // example, a settings folder A\B\Settings yields B.
                    return System.IO.Path.GetFileName(System.IO.Path.GetDirectoryName(SystemInstances.Engine.SettingsFolder));
                }
                else if (stKey.Equals(IconKey, StringComparison.Ordinal))
                {
                    // Order of preference: the explicit product icon, then the icon chosen by the
                    // loaded configuration, then the default icon.
                    if (ProductIcon != null)
                    {
                        return ProductIcon;
                    }
                    else if (Options.IsWelderaElectronics)
                    {
                        return Icons.FENRATRATools16x16;
                    }
                    else
                    {
                        return Icons.MasterToolIECXE;
                    }
                }
            }
            else if (stSection == "Diagnostic")
            {
                // Only this single key is answered in the Diagnostic section; any other key there
                // returns null.
                if (stKey == "OldProjectsSeparatedDiagnosticVariables")
                {
                    return CodeBase.Customization.Oem.Configurations.OldProjectsSeparatedDiagnosticVariables;
                }
            }
            else if (stSection == OnlineHelp)
            {
                if (stKey == ChmNameKey)
                {
                    return Utilities.ProductOEMCustomization.HelpFileName;
                }
            }
            else if (stSection == OptionStorageSection)
            {
                // Both library keys always return true here. HasValue, however, reports them only
                // while system functions are locked.
                if (stKey == HideSystemLibrariesKey)
                {
                    return true;
                }
                else if (stKey == EnableSimplifiedLibraryKey)
                {
                    return true;
                }
            }
            else if (stSection == FrameSection)
            {
                // Checked before the general prefix branch, because this key also starts with the
                // DisplayOptionEditor_ prefix; the comparison ignores case.
                if (stKey.Equals(PageSetupEditorKey, StringComparison.OrdinalIgnoreCase))
                {
                    // Either condition hides the page setup editor. It is shown only when the
                    // default printer is valid and the behavioural flag does not hide it.
                    if(ProjectSettingsCommon.HasInvalidDefaultPrinter())
                    {
                        return false;
                    }

                    if (Specials.ModbusTcpHeads.Behavioral.HidePageSetupEditor)
                    {
                        return false;
                    }

                    return true;
                }
                else if (stKey.StartsWith(DisplayOptionEditorKey, StringComparison.Ordinal))
                {
                    // With no subscriber this branch returns nothing, so the method ends with
                    // null; HasValue reports false in that case.
                    if (AllowOptionEditor != null)
                    {

                        CancelEventArgs arg = new CancelEventArgs();
                        // The prefix DisplayOptionEditor_ is 20 characters long, so Substring(20)
                        // leaves the editor's GUID, which is passed as the event sender. A suffix
                        // that is not a valid GUID makes the Guid constructor throw.
                        AllowOptionEditor(new Guid(stKey.Substring(20)), arg);

                        // Any subscriber that sets Cancel hides the editor. All subscribers share
                        // one argument object, so a later handler can overwrite an earlier one's
                        // choice.
                        return !(arg.Cancel);
                    }
                }
                else if (stKey.StartsWith(CheckUnsavedChangesOnCloseKey, StringComparison.Ordinal))
                {
                    return true;
                }
            }
            else if (stSection == "DeviceEditor")
            {
                if (stKey.Equals(AppearanceCallbackKey, StringComparison.Ordinal))
                {
                    // Hands the host a delegate to AppearanceCallback, which is then called for
                    // each device editor page.
                    return new _3S.ElreVia.DeviceEditor.EditorPageAppearanceCallback(AppearanceCallback);
                }
                else if (stKey.Equals(UseClassicComPageKey, StringComparison.Ordinal))
                {
                    return true;
                }
            }
            else if (stSection == "Connectors")
            {
                if (stKey == "EthernetInterfaceName")
                {
                    return "Nexto.ETH";
                }
                else if (stKey == "SerialInterfaceName")
                {
                    return "Nexto.COM";
                }
            }
            else if (stSection  == "PIDControl" && stKey == "EnableAutomaticTaskAssociation")
            {
                // With no primary project open the branch returns nothing, and the method returns
                // null even though HasValue reports true.
                IProject prjOpened = SystemInstances.Engine.Projects.PrimaryProject;
                if (prjOpened != null)
                {
                    // Looks up the device data for the project's CPU using the CPU object's GUID
                    // and the project handle.
                    Devices.DeviceData.DevicesBase.DeviceDataBase cpu = Devices.DeviceData.Configuration.FindDevice(Devices.CoDeSysDeviceHelper.GetCpuDevice(prjOpened.Handle).MetaObject.ObjectGuid, prjOpened.Handle);
                    // Automatic task association is turned off only for a redundant NX3030 CPU;
                    // every other CPU type gets true.
                    if (cpu is Devices.DeviceData.Modules.NX3030Data)
                    {
                        return !(cpu as Devices.DeviceData.Modules.NX3030Data).IsRedundant;
                    }
                    return true;
                }
            }
            else if (stSection == "License")
            {
                if (stKey == "ProductName")
                {
                    return Utilities.ProductOEMCustomization.Name;
                }
                else if (stKey == IconKey)
                {
                    // The form icon is preferred, and the product icon is used when the form icon
                    // is null.
                    return Utilities.ProductOEMCustomization.FormIcon ?? Utilities.ProductOEMCustomization.Icon;
                }
                else if (stKey == "CompanyLogo")
                {
                    return Utilities.ProductOEMCustomization.CompanyLogo;
                }
            }
            else if (stKey.EndsWith(NewsPageKey, StringComparison.Ordinal))
            {
                // Reached only when the section is non-null and matches none of the named sections
                // above, so a NewsPage key under a null or named section returns null.
                return Options.StartPage;
            }
            else if (stKey == "Homepage")
            {
                return Options.StartPage;
            }
            // Default for any pair that no table entry or fixed check answers.
            return null;
        }

        /// <summary>
        /// The full key is the display-option prefix followed by the page setup editor's GUID,
        /// matching the format that the prefix branch parses.
        /// </summary>
        private static readonly string PageSetupEditorKey = DisplayOptionEditorKey + CodeBase.Guids.ObjectGuids.PageSetupEditorGuid;

        /// <summary>
        /// Answers two keys from the current state of the customized commands, so the value can
        /// change between calls.
        /// </summary>
        private class IsCommandExecuting : IGetValueProvider
        {
            public object GetValue(string section, string key)
            {
                // Exact comparison; the two keys checked here are the ones the constructor stores
                // this provider under.
                if (key.Equals("IsLoginOriginalCommandExecuting"))
                {
                    if (Commands.CustomizedLoginActiveApplicationCommand.IsExecutingOriginalCommand)
                    {
                        return true;
                    }

                    return false;
                }
                else if (key.Equals("IsProjectUpdateNoUiCommandExecuting"))
                {
                    if (Commands.CustomizedUpdateProject.IsNoUIUpdating)
                    {
                        return true;
                    }

                    return false;
                }

                // Null for any other key, which GetValue then replaces with this provider object.
                return null;
            }
        }

        /// <summary>
        /// Reports true unless the primary project contains a compact CPU.
        /// </summary>
        private class ModbusServerDiagnostic : IGetValueProvider
        {
            public object GetValue(string section, string key)
            {
                // A missing primary project is passed on as handle -1.
                return !Devices.CompactPlcHelper.HasCompactCpu(SystemInstances.Engine.Projects.PrimaryProject?.Handle ?? -1);
            }
        }

        /// <summary>
        /// Task configuration is allowed only when the project is not a machine profile and the
        /// product is not the Xtorm OEM.
        /// </summary>
        private class AllowCreateTaskConfiguration : IGetValueProvider
        {
            public object GetValue(string section, string key)
            {
                // As in ModbusServerDiagnostic, the handle is -1 when no primary project is open.
                return !CodeBase.Helper.ProjectHelper.IsMachineProfile(SystemInstances.Engine.Projects.PrimaryProject?.Handle ?? -1) && !MasterToolOEMCustomization.IsMasterToolXtormOem;
            }
        }

        /// <summary>
        /// Follows GetValue's branch structure, but some answers differ from whether GetValue would
        /// return a value: see the OnlineHelp, option-display, OptionStorage and PIDControl
        /// branches.
        /// </summary>
        public bool HasValue(string stSection, string stKey)
        {
            // Table entries count as present even if their provider would return null.
            if(_customizationValues.Contains(stSection, stKey))
            {
                return true;
            }

            if (stSection == null)
            {
                if (stKey.Equals("ProductName", StringComparison.Ordinal) || stKey.Equals(ProductPathComponentKey, StringComparison.Ordinal) || stKey.Equals(IconKey, StringComparison.Ordinal))
                {
                    return true;
                }
            }
            else if (stSection == "Diagnostic")
            {
                if (stKey == "OldProjectsSeparatedDiagnosticVariables")
                {
                    return true;
                }
            }
            else if (stSection == OnlineHelp)
            {
                if (stKey == ChmNameKey)
                {
                    // The help file name counts as present only when it is not null, empty or
                    // whitespace.
                    return !string.IsNullOrWhiteSpace(Utilities.ProductOEMCustomization.HelpFileName);
                }
            }
            else if (stSection == FrameSection)
            {
                if (stKey.Equals(PageSetupEditorKey, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
                else if (stKey.StartsWith(DisplayOptionEditorKey, StringComparison.Ordinal))
                {
                    // A display-option key is reported only while at least one handler is
                    // subscribed to AllowOptionEditor.
                    return AllowOptionEditor != null;
                }
                else if (stKey.StartsWith(CheckUnsavedChangesOnCloseKey, StringComparison.Ordinal))
                {
                    return true;
                }
            }
            else if (stSection == "DeviceEditor")
            {
                if (stKey.Equals(AppearanceCallbackKey, StringComparison.Ordinal))
                {
                    return true;
                }
                else if (stKey.Equals(UseClassicComPageKey, StringComparison.Ordinal))
                {
                    return true;
                }
            }
            else if (stSection == OptionStorageSection)
            {
                // The OptionStorage answer depends on the unlock option. When system functions are
                // unlocked, both library keys are reported as absent, and the host's own settings
                // then apply.
                bool isUnlocked = Evsatro.Utilities.ConfigurationOptions.UnlockSystemFunctions.Value;

                if (isUnlocked == false)
                {
                    if (stKey == HideSystemLibrariesKey)
                    {
                        return true;
                    }
                    else if (stKey == EnableSimplifiedLibraryKey)
                    {
                        return true;
                    }
                }

                // Any other OptionStorage key, or either library key while unlocked, is reported
                // as absent.
                return false;
            }
            else if (stSection == "Connectors")
            {
                if (stKey == "EthernetInterfaceName")
                {
                    return true;
                }
                else if (stKey == "SerialInterfaceName")
                {
                    return true;
                }
            }
            else if (stSection == "PIDControl" && stKey=="EnableAutomaticTaskAssociation")
            {
                // Reported as present even when no project is open, in which case GetValue returns
                // null.
                return true;
            }
            else if (stSection == "License")
            {
                if (stKey == "ProductName" || stKey == IconKey || stKey == "CompanyLogo")
                {
                    return true;
                }
            }
            else if (stKey.EndsWith(NewsPageKey, StringComparison.Ordinal))
            {
                return true;
            }
            else if (stKey == "Homepage")
            {
                return true;
            }
            // Same default as GetValue: unmatched pairs are absent.
            return false;
        }

        /// <summary>
        /// Decides whether a device editor page is shown, updating bShowEditor in place.
        /// </summary>
        private static void AppearanceCallback(int nProjectHandle, Guid objectGuid, _3S.ElreVia.DeviceEditor.IBaseDeviceEditor editor,
            _3S.ElreVia.DeviceEditor.IEditorPage page, ref bool bShowEditor)
        {
            // The show-all option overrides everything: the page is shown and the event is not
            // raised.
            if (Evsatro.Utilities.ConfigurationOptions.ShowAllDeviceAppearances.Value)
            {
                bShowEditor = true;
                return;
            }

            // With no subscriber, bShowEditor keeps the value the host passed in.
            if (EditorPageAppearance != null)
            {
                EditorPageAppearanceArguments arg = new
                    EditorPageAppearanceArguments(editor, page, bShowEditor);
                EditorPageAppearance(SystemInstances.ObjectMgr.GetMetaObjectStub(nProjectHandle, objectGuid), arg);

                // The arguments start from the incoming visibility, so handlers that leave Visible
                // alone keep the host's choice.
                bShowEditor = arg.Visible;
            }
        }
        #endregion

        /// <summary>
        /// Implemented by table entries whose value must be computed when queried rather than when
        /// stored.
        /// </summary>
        private interface IGetValueProvider
        {
            object GetValue(string section, string key);
        }
        #endregion
        }
    }
