/*
 * Answers the host's OEM customization queries through a section/key lookup. The constructor fills
 * a CustomizationValues table with fixed values and provider objects. GetValue and HasValue
 * consult that table first, then fall back to hard-coded branches per section. Those branches pull
 * live state from the primary project, the OEM feature settings and the AllowOptionEditor event.
 * ProductName, ProductIcon and the lazily loaded Options are static, so every instance shares
 * them, and each construction overwrites the name and icon. The nested provider classes compute
 * their answer on each read rather than at construction.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;

using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;

using Newtonsoft.Json.Linq;

using NetExtensions;

using CodeBase;
using CodeBase.OemCustomizations;
using CodeObject;

using DevicesShapeControllers.DevicesBase;

using Evsatro.Devices;
using Evsatro.Devices.DeviceData;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.DeviceData.Modules;
using Evsatro.DiagramEditor.Commands;
using Evsatro.DiagramEditor.Specials.ModbusTcpHeads;
using Evsatro.Resources;
using Evsatro.Utilities;
using Evsatro.CYTATRO;
using OEMCustomization = Evsatro.Utilities.OEMCustomization;
using Evsatro.DiagramEditor.DevicesConstraints;
using Key;

namespace Evsatro.DiagramEditor
{
    [TypeGuid("3b0b5856-643b-480b-acae-0e905e50726f")]
    public class MasterToolOEMCustomization : IOEMCustomizationProvider
    {
        public const string DeviceEditorKey = "DeviceEditor";

        public const string IconKey = "Icon";
        public const string FileCommandsSection = "FileCommands";

        public const string FrameSection = "Frame";

        public const string OptionStorageSection = "OptionStorage";

        public const string ProductNameMasterTool = "MasterTool IEC XE";
        public const string OnlineHelp = "OnlineHelp";
        public const string DisableWebHelp = "DisableWebHelp";
        public const string ProductNameFENRATRATools = "FENRATRA Tools";
        public const string ProductNameCodesys = "Codesys";
        public const string ProductNameMasterToolXtorm = "MasterTool Xtorm";
        public const string ProductNameMasterToolX = "Mastertool X";

        private const string ProductPathComponentKey = "ProductPathComponent";
        private const string DisplayOptionEditorKey = "DisplayOptionEditor_";
        private const string CheckUnsavedChangesOnCloseKey = "CheckUnsavedChangesOnClose";

        /// <summary>
        /// Option storage keys are matched by exact string. GetValue answers true for both.
        /// HasValue reports them only while system functions stay locked.
        /// </summary>
        private const string EnableSimplifiedLibraryKey = "<UserRoot>/FeatureSettings/library-management/enable-simplified-library-handling";
        private const string HideSystemLibrariesKey = "<UserRoot>/FeatureSettings/library-management/hide-system-libraries";

        private const string NewsPageKey = "NewsPage";
        private const string OnlineHelpSection = "OnlineHelp";
        private const string ChmNameKey = "ChmName";
        private const string LanguageModelManagerSection = "LanguageModelManager";
        private const string PackageManagerSection = "PackageManager";
        private const string DoNotUseInstallerKey = "DoNotUseInstaller";

        /// <summary>
        /// Filled on the first read of Options and reused for the rest of the process.
        /// </summary>
        private static OEMCustomization _config;
        private static string _productName;
        private static Icon _productIcon;
        /// <summary>
        /// It starts with DisplayOptionEditorKey, so the Frame branches must test it before the
        /// generic prefix test, or the page setup key would be routed to the AllowOptionEditor
        /// event.
        /// </summary>
        private static readonly string PageSetupEditorKey = DisplayOptionEditorKey + Guids.ObjectGuids.PageSetupEditorGuid;

        /// <summary>
        /// Checked before every hard-coded branch in GetValue and HasValue, so an entry added here
        /// overrides the branch logic for the same section and key.
        /// </summary>
        private CustomizationValues _customizationValues;

        public static OEMCustomization Options
        {
            get
            {
                if (_config == null)
                {
                    _config = OEMCustomization.LoadFromDefaultPath();
                }

                return _config;
            }
        }

        /// <summary>
        /// Static, so the value set by the most recently constructed instance is the one every
        /// caller sees.
        /// </summary>
        public static string ProductName
        {
            get { return _productName; }
            set { _productName = value; }
        }

        public static Icon ProductIcon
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

        public static bool IsFenratraTools
        {
            get { return ProductName == ProductNameFENRATRATools; }
        }

        /// <summary>
        /// Raised by GetValue for each Frame key that starts with DisplayOptionEditorKey, passing
        /// the editor GUID as sender. A subscriber sets Cancel to hide that editor, and HasValue
        /// reports these keys only while a subscriber exists.
        /// </summary>
        public static event EventHandler<CancelEventArgs> AllowOptionEditor;

        public MasterToolOEMCustomization()
        {
            _customizationValues = new CustomizationValues();

            ProductName = ProductOEMCustomization.Name;
            ProductIcon = ProductOEMCustomization.Icon;

            // Falls back to the assembly product name when ProductOEMCustomization.Name is null.
            _customizationValues.Add(null, "ProductName", ProductName ?? AssembliesCommonInfo.AssemblyProduct);
            _customizationValues.Add(null, ProductPathComponentKey, ProductDef.ProductPathComponent);

            _customizationValues.Add(OnlineHelp, DisableWebHelp, true);
            _customizationValues.Add(PackageManagerSection, DoNotUseInstallerKey, true);

            const string section = "IsCommandExecuting";
            // Both keys get their own IsCommandExecuting instance; the class picks its answer from
            // the key it is asked for.
            _customizationValues.Add(section, "IsLoginOriginalCommandExecuting", new IsCommandExecuting());
            _customizationValues.Add(section, "IsProjectUpdateNoUiCommandExecuting", new IsCommandExecuting());
            // IsFenratraTools reads ProductName, so this check must stay after ProductName is assigned
            // above.
            if (IsFenratraTools)
            {
                // Registered only for that product. For any other product the key is absent, so
                // GetValue yields null and HasValue yields false.
                _customizationValues.Add("ETHERCAT", "IsRunningNextoPlc",
                    new GenericValueProvider((key, value) => CoDeSysDeviceHelper.HasNextoPlcDevice(AP.PrimaryProject)));
            }

            _customizationValues.Add(LanguageModelManagerSection, "CompilerVersionFilterEx", 
                new ValueProvider((customizationValue, valueSection, key, content) =>
                    OemDeviceConstraints.HasRestrictedPlcCompilerVersion()));
            // The provider passes content through only when OemDeviceConstraints accepts it as an
            // available compiler version, and returns null otherwise.
            _customizationValues.Add(LanguageModelManagerSection, "ExtendedMapVersion", ':',
                new ValueProvider((customizationValue, valueSection, key, content) =>
                    OemDeviceConstraints.IsPlcCompilerVersionAvailable(content) ? content : null));
            _customizationValues.Add(CytatroConstants.OemSection, CytatroConstants.AllowCreateTaskConfigurationKey,
                new AllowCreateTaskConfiguration());
            _customizationValues.Add("Modbus.Server", "IsModuleDiagnostic", new ModbusServerDiagnostic());
            _customizationValues.Add(LanguageModelManagerSection, "DisabledWarningIds", "422");
            _customizationValues.Add(FileCommandsSection, "LossOfDataWarningBehavior", 0);
            _customizationValues.Add(FileCommandsSection, "LossOfDataWarningBehavior2", 0);
            // The device editor asks whether each page shows; the OEM customization service's subscribers answer.
            _customizationValues.Add(DeviceEditorKey, "AppearanceCallback", new Func<object>(() =>
                new _3S.ElreVia.DeviceEditor.EditorPageAppearanceCallback(AP.Deps.OEMCustomizationService.AppearanceCallback)));
        }

        /// <summary>
        /// Resolves a value in a fixed order: first the customization table, where an
        /// IGetValueProvider entry is evaluated on this call and any other entry is returned as
        /// stored. Then come the section-specific branches below, with a final else for every
        /// unlisted non-null section. Anything unmatched returns null.
        /// </summary>
        public object GetValue(string stSection, string stKey)
        {
            object value;
            if (_customizationValues.TryGetValue(stSection, stKey, out value))
            {
                return (value as IGetValueProvider)?.GetValue(stSection, stKey) ?? value;
            }

            // A null section is the global scope; only the Icon key is answered here.
            if (stSection == null)
            {
                if (stKey.Equals(IconKey, StringComparison.Ordinal))
                {
                    if (ProductIcon != null)
                    {
                        return ProductIcon;
                    }

                    // Used only when no icon was set from ProductOEMCustomization;
                    // Options.IsWelderaElectronics picks between the two built-in icons.
                    return Options.IsWelderaElectronics ? Icons.FENRATRATools : Icons.MasterToolIECXE;
                }
            }
            else if (stSection == OnlineHelpSection)
            {
                if (stKey == ChmNameKey)
                {
                    return AP.Deps.OemFeatures.HelpFileName;
                }
            }
            else if (stSection == OptionStorageSection)
            {
                if (stKey == HideSystemLibrariesKey || stKey == EnableSimplifiedLibraryKey)
                {
                    return true;
                }

                return null;
            }
            else if (stSection == FrameSection)
            {
                if (stKey.Equals(PageSetupEditorKey, StringComparison.OrdinalIgnoreCase))
                {
                    // Shown only when the default printer is valid and the behavioral setting does
                    // not hide the editor.
                    return !ProjectSettingsCommon.HasInvalidDefaultPrinter() && !Behavioral.HidePageSetupEditor;
                }

                if (stKey.StartsWith(DisplayOptionEditorKey, StringComparison.Ordinal))
                {
                    if (AllowOptionEditor != null)
                    {
                        var args = new CancelEventArgs();
                        // The rest of the key after the prefix must parse as a GUID; new Guid
                        // throws FormatException otherwise. With no subscriber the branch falls
                        // through and GetValue returns null.
                        AllowOptionEditor(new Guid(stKey.Substring(DisplayOptionEditorKey.Length)), args);
                        return !args.Cancel;
                    }
                }
                else if (stKey.StartsWith(CheckUnsavedChangesOnCloseKey, StringComparison.Ordinal))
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

                if (stKey == "SerialInterfaceName")
                {
                    return "Nexto.COM";
                }
            }
            else if (stSection == "PIDControl" && stKey == "EnableAutomaticTaskAssociation")
            {
                // Returns null when there is no primary project, even though HasValue reports this
                // key as present.
                IProject project = ((IEngine)AP.Deps.Engine).Projects.PrimaryProject;
                if (project != null)
                {
                    DeviceDataBase device = Configuration.FindDevice(
                        ((IObject)CoDeSysDeviceHelper.GetCpuDevice(project.Handle)).MetaObject.ObjectGuid, project.Handle);
                    // Only an NX3030Data CPU marked redundant turns the association off. Any other
                    // device, or a null lookup result, gives true.
                    CpuDataBase cpu = device as NX3030Data;
                    if (cpu != null)
                    {
                        return !cpu.IsRedundant;
                    }

                    return true;
                }
            }
            else if (stSection == "License")
            {
                if (stKey == "ProductName")
                {
                    return ProductOEMCustomization.Name;
                }

                if (stKey == IconKey)
                {
                    // Prefers the form icon and falls back to the general product icon when
                    // FormIcon is null.
                    return ProductOEMCustomization.FormIcon ?? ProductOEMCustomization.Icon;
                }

                if (stKey == "CompanyLogo")
                {
                    return ProductOEMCustomization.CompanyLogo;
                }
            }
            else
            {
                // Reached for any other non-null section, so a key ending in NewsPageKey gets the
                // start page link in every unlisted section.
                if (stKey.EndsWith(NewsPageKey, StringComparison.Ordinal))
                {
                    return AP.Deps.OemFeatures.StartPageLink;
                }

                if (stKey == "Homepage")
                {
                    return AP.Deps.OemFeatures.StartPageLink;
                }
            }

            return null;
        }

        /// <summary>
        /// Mirrors GetValue's routing but answers only whether a value exists. It departs from
        /// GetValue in a few cases. ChmName counts only when the help file name is not blank.
        /// Option editor keys need an AllowOptionEditor subscriber. Option storage keys need system
        /// functions locked. PIDControl is reported even when GetValue would return null for lack
        /// of a project.
        /// </summary>
        public bool HasValue(string stSection, string stKey)
        {
            if (_customizationValues.Contains(stSection, stKey))
            {
                return true;
            }

            if (stSection == null)
            {
                if (stKey.Equals(IconKey, StringComparison.Ordinal))
                {
                    return true;
                }
            }
            else if (stSection == OnlineHelpSection)
            {
                if (stKey == ChmNameKey)
                {
                    return !string.IsNullOrWhiteSpace(AP.Deps.OemFeatures.HelpFileName);
                }
            }
            else if (stSection == FrameSection)
            {
                if (stKey.Equals(PageSetupEditorKey, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }

                if (stKey.StartsWith(DisplayOptionEditorKey, StringComparison.Ordinal))
                {
                    return AllowOptionEditor != null;
                }

                if (stKey.StartsWith(CheckUnsavedChangesOnCloseKey, StringComparison.Ordinal))
                {
                    return true;
                }
            }
            else if (stSection == OptionStorageSection)
            {
                // While system functions are unlocked the host sees no override for either library
                // key.
                bool systemFunctionsLocked = !ConfigurationOptions.UnlockSystemFunctions.Value;
                return systemFunctionsLocked && (stKey == HideSystemLibrariesKey || stKey == EnableSimplifiedLibraryKey);
            }
            else if (stSection == "Connectors")
            {
                if (stKey == "EthernetInterfaceName" || stKey == "SerialInterfaceName")
                {
                    return true;
                }
            }
            else if (stSection == "PIDControl" && stKey == "EnableAutomaticTaskAssociation")
            {
                return true;
            }
            else if (stSection == "License")
            {
                if (stKey == "ProductName" || stKey == IconKey || stKey == "CompanyLogo")
                {
                    return true;
                }
            }
            else
            {
                if (stKey.EndsWith(NewsPageKey, StringComparison.Ordinal) || stKey == "Homepage")
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Calls are removed by the compiler unless DEBUG is defined.
        /// </summary>
        [Conditional("DEBUG")]
        private void SetFrameCaptionOnDebug()
        {
            var provider = new FrameCaptionProvider();

            // Stored as a Func rather than an IGetValueProvider, so GetValue returns the delegate
            // itself and the consumer invokes it to get the current caption.
            _customizationValues.Add(FrameSection, "Caption", new Func<object>(provider.GetCaption));
        }

        /// <summary>
        /// Providers built on this delegate receive the section as the first argument and the key
        /// as the second.
        /// </summary>
        private delegate object GetValueCallback(string key, string value);

        private class GenericValueProvider : IGetValueProvider
        {
            private readonly GetValueCallback _getValue;

            public GenericValueProvider(GetValueCallback getValue) 
            {
                // Rejects a null callback at construction so GetValue never has to check for one.
                if (getValue == null)
                    throw new ArgumentNullException(nameof(getValue));

                _getValue = getValue;
            }

            public object GetValue(string section, string key)
            {
                return _getValue(section, key);
            }
        }

        /// <summary>
        /// Serves both command-state keys; any other key yields null.
        /// </summary>
        private class IsCommandExecuting : IGetValueProvider
        {
            public object GetValue(string section, string key)
            {
                if (key.Equals("IsLoginOriginalCommandExecuting"))
                {
                    return CustomizedLoginActiveApplicationCommand.IsExecutingOriginalCommand;
                }
                else if (key.Equals("IsProjectUpdateNoUiCommandExecuting"))
                {
                    return AP.Deps.TargetUpdateInfo.IsNoUiExecuting;
                }

                return null;
            }
        }

        private class ModbusServerDiagnostic : IGetValueProvider
        {
            public object GetValue(string section, string key)
            {
                // Passes -1 as the handle when there is no primary project.
                return !Devices.CompactPlcHelper.HasCompactCpu(SystemInstances.Engine.Projects.PrimaryProject?.Handle ?? -1);
            }
        }

        /// <summary>
        /// Obsolete, so each use of it raises a compiler warning.
        /// </summary>
        [Obsolete("Use CustomizationValues.Add method passing the ValueProvider.")]
        private interface IGetValueProvider
        {
            object GetValue(string section, string key);
        }

        /// <summary>
        /// Provides the current frame caption, based on the current user and project status.
        /// </summary>
        private class FrameCaptionProvider
        {
            /// <summary>
            /// The current programmer icons assigned to users, loaded from the `MasterToolOEMCustomization.FrameCaption.json`.
            /// </summary>
            private static IDictionary<string, string> ProgrammerIcons => LazyProgrammerIcons.Value;

            /// <summary>
            /// Creates/gets the frame caption.
            /// </summary>
            public object GetCaption()
            {
                // A user missing from the JSON file, or any user when the file failed to load,
                // gets the question-mark icon.
                var user = Environment.UserName;
                var userIcon = ProgrammerIcons.GetValueOrDefault(user) ?? "❔";
                // For example, a dirty project "Plant" might give "/❔/ Plant 💾 / <product>
                // (<version>) / <path component> / [From: <folder>]".
                var breadcrumbs = string.Join(" / ", GetBreadcrumbs());

                return $"/{userIcon}/ {breadcrumbs}";
            }

            /// <summary>
            /// Gets the breadcrumbs used for building the caption, basing on the current project status.
            /// </summary>
            /// <remarks>
            /// The caption is built as: `/{UserIcon}/ {Breadcrumbs}`.
            /// </remarks>
            private static IEnumerable<string> GetBreadcrumbs()
            {
                // Order matters for the caption: read-only marker first, then the project title,
                // then the cached product breadcrumbs. With no project, only the cached entries
                // appear.
                var proj = AP.PrimaryProject;
                if (proj != null)
                {
                    // If project is readonly, indicate that.
                    if (proj.HasAttribute(ProjectAttributes.ReadOnly))
                    {
                        yield return "🚫 READ-ONLY 🚫";
                    }

                    // Append the project name, with save icon if the project is dirty.
                    var projectName = Path.GetFileNameWithoutExtension(proj.Path);
                    var projectTitle = proj.Dirty ? $"{projectName} 💾" : projectName;
                    yield return projectTitle;
                }

                foreach (var breadcrumb in LazyPreBreadcrumbs.Value)
                {
                    yield return breadcrumb;
                }
            }

            /// <summary>
            /// Creates the the programmer icons assigned to users, loaded from the `MasterToolOEMCustomization.FrameCaption.json`.
            /// </summary>
            private static IDictionary<string, string> CreateProgrammerIcons()
            {
                var icons = new Dictionary<string, string>();
                try
                {
                    // The relative path resolves against the process's current working directory,
                    // not the assembly folder.
                    var programmersJsonPath = "./MasterToolOEMCustomization.FrameCaption.json";
                    var programmersJsonContent = File.ReadAllText(programmersJsonPath);
                    var programmersObject = JObject.Parse(programmersJsonContent);
                    // A missing FrameCaption or Programmers node, or one that is not an object,
                    // leaves the dictionary empty instead of failing.
                    var programmersItems = programmersObject?["FrameCaption"]?["Programmers"] as JObject ?? new JObject();
                    foreach (var item in programmersItems)
                    {
                        // A later assignment for the same user name overwrites an earlier one.
                        icons[item.Key] = (string)item.Value;
                    }
                }
                catch { /* Currently ignore errors here*/}

                // Any exception from reading or parsing the file is swallowed, so a missing or
                // malformed file yields an empty dictionary.
                return icons.ToReadOnlyDictionary();
            }

            /// <summary>
            /// Pre-Loads the breadcrumbs.
            /// </summary>
            private static IList<string> CreatePreBreadcrumbs()
            {
                // Evaluated only once through LazyPreBreadcrumbs, so the version and paths are
                // those present when the first caption was built.
                var version = SoftwareInformation.CurrentVersion.StaggedLongVersion;
                var productName = ProductOEMCustomization.Name;
                var productPath = ProductDef.ProductPathComponent;
                var appPath = ProductDef.WorkingFolder;
                var breadcrumbs = new[]
                {
                    $"{productName} ({version})",
                    $"{productPath}",
                    $"[From: {appPath}]",
                };

                return new ReadOnlyCollection<string>(breadcrumbs);
            }

            /// <summary>
            /// Lazy&lt;T&gt; with the default mode runs each factory once, even under concurrent
            /// first access, and caches the result for all later captions.
            /// </summary>
            static readonly Lazy<IDictionary<string, string>> LazyProgrammerIcons = new Lazy<IDictionary<string, string>>(CreateProgrammerIcons);
            static readonly Lazy<IList<string>> LazyPreBreadcrumbs = new Lazy<IList<string>>(CreatePreBreadcrumbs);
        } 

        /// <summary>
        /// Implements the setting to toggle the ability to create task configuration.
        /// </summary>
        private class AllowCreateTaskConfiguration : IGetValueProvider
        {
            /// <summary>
            /// Allows task configuration creation whenever the active application's target profile
            /// kind is anything other than TargetProfileKind.Codesys.
            /// </summary>
            public object GetValue(string section, string key)
            {
                return AP.Deps.GetTargetProfileKindFrom.Execute(CodeObject.Finder.GetActiveApplication())
                    != Wizard.TargetProfile.TargetProfileKind.Codesys;
            }
        }
    }
}
