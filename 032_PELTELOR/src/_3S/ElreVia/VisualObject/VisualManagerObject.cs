/*
 * Holds the stored settings of a visualization manager: view settings, target properties, hotkeys,
 * user management, font and initialization data, and a set of guids for the POUs and global
 * variable lists generated from it. Fields are saved and copied through their attributes, and
 * BeforeSerialize refreshes the stored Unicode option just before each save. The constructor
 * builds default settings and a download login service. OnDuringDownload uses that service and the
 * parent application guid to decide whether to run a visualization file download. HaveSameLMGuids
 * compares the generated-object guids of two managers, and UpdateLMGuids renews all of them.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Windows;
using System.Windows.Forms;
using System.Drawing.Text;

using PELTELOR.ElreVia;
using PELTELOR.ElreVia.ApplicationObject;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Build;
using PELTELOR.ElreVia.Core.Device;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.UserManagement;
using PELTELOR.ElreVia.Core.Actions;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.Online;
using PELTELOR.ElreVia.Core.Settings;
using PELTELOR.ElreVia.DeviceObject;
using PELTELOR.ElreVia.LanguageModelUtilities;
using PELTELOR.ElreVia.VisualEditor;
using PELTELOR.ElreVia.VisualEditor.Hotkeys;
using PELTELOR.ElreVia.VisualElement;
using PELTELOR.ElreVia.VisualObject.CodeGeneration;
using PELTELOR.ElreVia.VisualObject.Dialogs_and_Wizards.Controls;
using PELTELOR.ElreVia.VisualObject.Dialogs_and_Wizards.Wizards;
using PELTELOR.ElreVia.VisualObject.ExportCommand;
using PELTELOR.ElreVia.VisualObject.FontManagement;
using PELTELOR.ElreVia.VisualObject.Properties;
using PELTELOR.ElreVia.VisualObject.Resource;
using PELTELOR.ElreVia.VisualObject.SyncDownload;
using PELTELOR.ElreVia.VisualStyles;
using PELTELOR.ElreVia.VisuGenerated;

using PlotLib;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>Implementierung des IVisualManagerObject-Interfaces. Stellt die Einstellungen für die Visualisierung des Applikation zur Verfügung.</summary>
    public partial class VisualManagerObject : GenericObject2, IVisualManagerObject10, IFindReplace
    {
        #region Members
        /// <summary>True wenn der POU-Code der Visualisierung für den Export erzeugt wird.</summary>
        internal static bool s_bInBeforeCompile = false;
        /// <summary>True wenn der POU-Code der Visualisierung für den Export oder das Kopieren erzeugt wird.</summary>
        internal static bool s_bInCopyOrExport = false;
        /// <summary>Translated visu warning error texts.</summary>
        internal string[] _stWarningDialogs;

        /// <summary>
        /// These names are public constants, so other code can find the generated lists by name;
        /// renaming one changes the object name that code looks up.
        /// </summary>
        public const string LicenseGVLName = "VisualLicenseGVL";
        public const string GlobalClientManagerGVLName = "VisualGlobalClientManagerGVLGenerated";
        public const string BeforeCompileCommonGVLName = "Visu__VisualManager__CommonGVL";
        /// <summary>The name of the visualization directory in the bootproject.</summary>
        [Obsolete("Since 3.5.8.0 (both compiler version and device description) this constant is obsolete. Use DownloadTransferHelper.GetDefaultVisuDir() instead.")]
        public const string DEFAULT_VISU_DIR = "visu";

        /// <summary>Standardbreite des Editorfensters.</summary>
        public const int DEFAULT_WIDTH = 1024;
        /// <summary>Standardhöhe des Editorfensters.</summary>
        public const int DEFAULT_HEIGHT = 768;
        /// <summary>Standardbuffergröße für Elementbufferung.</summary>
        public const int DEFAULT_BUFFERSIZE = 50000;
        /// <summary>Standardgröße des gepoolten Bitmapspeichers.</summary>
        public const int DEFAULT_MEMBUFSIZE = 400000;

        /// <summary>Zugehöriges MetaObject.</summary>
        protected IMetaObject _metaObject;
        /// <summary>Einstellungen des Visualizationmanager.</summary>
        [DefaultSerialization("ViewSettings")]
        [StorageVersion("3.3.0.0")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        protected IVisualManagerViewSettings _viewSettings;

#pragma warning disable 169, 414
        [DefaultSerialization("TargetProperties")]
        [StorageVersion("3.3.1.0")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        VisualizationTargetProperties _targetProperties;

        [DefaultSerialization("ConfiguredHotkeys")]
        [StorageVersion("3.3.1.0")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        IHotkeysConfiguration _hotkeys;

        /// <summary>
        /// StorageDefaultValue(null) means that storage without this key yields null here. Code
        /// that reads the field has to handle null even though other fields get defaults in the
        /// constructor.
        /// </summary>
        [DefaultSerialization("InstantiationStorage")]
        [StorageVersion("3.4.0.0")]
        [StorageDefaultValue(null)]
        [DefaultDuplication(DuplicationMethod.Copy)]
        VisualizationInstantiationStorage _instantiationStorage;

        /// <summary>
        /// Starts as null and has no constructor default, so a new manager has no visualization
        /// user management object until one is assigned.
        /// </summary>
        [DefaultSerialization("VisuUserManagement")]
        [StorageVersion("3.5.2.0")]
        [StorageDefaultValue(null)]
        [DefaultDuplication(DuplicationMethod.Copy)]
        IVisuUserManagement _VisuUserMgmt = null;

        /// <summary>
        /// Stays null unless set; null and an empty path are different values to any code that
        /// checks this field.
        /// </summary>
        [DefaultSerialization("RemoteUserMgmtPath")]
        [StorageVersion("3.5.2.0")]
        [StorageDefaultValue(null)]
        [DefaultDuplication(DuplicationMethod.Copy)]
        string _stRemoteUserMgmtPath = null;

        [DefaultSerialization("FontsConfig")]
        [StorageVersion("3.5.5.0")]
        [StorageDefaultValue(null)]
        [DefaultDuplication(DuplicationMethod.Copy)]
        ILanguageFontsConfiguration _FontsConfig = null;

        [DefaultSerialization("FontDownloadConfig")]
        [StorageVersion("3.5.8.0")]
        [StorageDefaultValue(null)]
        [DefaultDuplication(DuplicationMethod.Copy)]
        IFontDownloadConfig _FontDownloadConfig = null;

        /// <summary>
        /// Holds user-provided initialization code as plain text; null is the stored default when
        /// the key is absent.
        /// </summary>
        [DefaultSerialization("VisuInitializationCode")]
        [StorageVersion("3.5.10.0")]
        [StorageDefaultValue(null)]
        [DefaultDuplication(DuplicationMethod.Copy)]
        string _stVisuInitializationCode = null;

        /// <summary>
        /// Protected, unlike the other stored settings in this block, so derived classes can reach
        /// the font settings directly.
        /// </summary>
        [DefaultSerialization("FontSettings")]
        [StorageVersion("3.5.12.0")]
        [StorageDefaultValue(null)]
        [DefaultDuplication(DuplicationMethod.Copy)]
        protected IVisualManagerFontSettings _fontSettings = null;

#pragma warning restore 169, 414

        /// <summary>
        /// Has no serialization attribute, so this flag is not stored and starts false for every
        /// loaded or copied manager.
        /// </summary>
        private bool _bIsVisualizationUsedInInternalMode;
        /// <summary>
        /// Created and initialized in the constructor. OnDuringDownload reads its DuringLogin flag
        /// to skip downloads triggered by its own login dialog.
        /// </summary>
        private VisuDownloadLoginService _visuLoginService;

        /// <summary>
        /// Enables serialization of this stored property which was not available before this version.
        /// For old versions it is initialized with UnicodeSupport.Optional.
        /// </summary>
        [DefaultSerialization("UseUnicodeStrings")]
        [StorageVersion("3.5.9.0")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        [StorageDefaultValue(UnicodeSupport.Optional)]
        internal UnicodeSupport UnicodeSupport { get; set; }

        /// <inheritdoc/>
        public override void BeforeSerialize()
        {
            // The base class runs its own preparation first, then the Unicode flag is taken from
            // the global visualization options. The saved value therefore reflects the option at
            // save time, not the value loaded earlier.
            base.BeforeSerialize();
            // Only two of the enum values are ever written here: Active when the option is on,
            // otherwise Optional, which is also the storage default when the key is absent.
            UnicodeSupport = VisualOptionsWatcher.Singleton.UseUnicodeStrings ?
                UnicodeSupport.Active :
                UnicodeSupport.Optional;
        }

        /// <summary>
        /// The description is created by its field initializer, so every new instance has a
        /// registration description before the constructor body runs. UpdateLMGuids asks it to
        /// renew its guids.
        /// </summary>
        [DefaultSerialization("RegisterDesc")]
        [StorageVersion("3.3.0.0")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        private GenericFbDescription _fbDescRegistration = GenericFbDescription.CreateVisuRegisterDescription();

        /// <summary>
        /// Built with the arguments true and "Init". HaveSameLMGuids compares its FbGuid between
        /// two managers.
        /// </summary>
        [DefaultSerialization("DefInpHandlerGuids")]
        [StorageVersion("3.3.1.0")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        private GenericFbDescription _fbDescDefaultInputHandler = GenericFbDescription.CreateVisuInputsDescription(true, "Init");

        /// <summary>
        /// Defaults to true both in a new object and, through StorageDefaultValue, when the key is
        /// missing from storage.
        /// </summary>
        [DefaultSerialization("UseLocalUserMgmt")]
        [StorageVersion("3.5.2.0")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        [StorageDefaultValue(true)]
        private bool _bUseLocalUserMgmt = true;

        /// <summary>
        /// Same default rule as the local user management flag: true for new objects and for
        /// storage without this key.
        /// </summary>
        [DefaultSerialization("UseUserMgmtInPlc")]
        [StorageVersion("3.5.2.0")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        [StorageDefaultValue(true)]
        private bool _bUseUserMgmtInPlc = true;
        

        // This class also stores the Guids for the POU and GVL objects. This info is used in 
        // the code generation as well as in the update of the language element sets in the .Net which typically is triggered for ObjectChanged!

        [DefaultSerialization("GuidVisuSettingsPou")]
        [StorageVersion("3.3.0.0")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        protected Guid _guidVisuSettingsPou = Guid.NewGuid();
        /// <summary>
        /// Every guid field starts with a fresh Guid.NewGuid() from its initializer, so two new
        /// managers never share these ids. UpdateLMGuids has to be extended whenever a guid field
        /// is added.
        /// </summary>
        [DefaultSerialization("GuidVisuSettingsPouInit")]
        [StorageVersion("3.3.0.0")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        protected Guid _guidVisuSettingsPouInit = Guid.NewGuid();
        /// <summary>
        /// The storage key and field name match here. Further down several fields are stored under
        /// keys that differ from their names.
        /// </summary>
        [DefaultSerialization("GuidVisuSettingsPouReInit")]
        [StorageVersion("3.3.0.0")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        protected Guid _guidVisuSettingsPouReInit = Guid.NewGuid();
        /// <summary>
        /// Keys such as this one are the persisted identity of the field. Renaming the field is
        /// harmless, but changing the key loses the stored guid on load.
        /// </summary>
        [DefaultSerialization("GuidVisuSettingsPouBoolMethod")]
        [StorageVersion("3.3.0.0")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        protected Guid _guidVisuSettingsPouBoolMethod = Guid.NewGuid();
        /// <summary>
        /// Loaded from storage under its key. A copied object keeps the same guid because of
        /// DuplicationMethod.Copy, unless UpdateLMGuids later replaces it.
        /// </summary>
        [DefaultSerialization("GuidVisuSettingsPouDIntMethod")]
        [StorageVersion("3.3.0.0")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        protected Guid _guidVisuSettingsPouDIntMethod = Guid.NewGuid();
        /// <summary>
        /// Same pattern as the other method guids of the settings POU; UpdateLMGuids regenerates it
        /// together with them.
        /// </summary>
        [DefaultSerialization("GuidVisuSettingsPouStringMethod")]
        [StorageVersion("3.3.0.0")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        protected Guid _guidVisuSettingsPouStringMethod = Guid.NewGuid();
        /// <summary>
        /// Stored under a key ending in ReservedMethod; it is regenerated with the other settings
        /// POU guids.
        /// </summary>
        [DefaultSerialization("GuidVisuSettingsPouReservedMethod")]
        [StorageVersion("3.3.0.0")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        protected Guid _guidVisuSettingsPouReservedMethod = Guid.NewGuid();

        /// <summary>
        /// The three memory-manager guids are renewed together in UpdateLMGuids. Keeping them in
        /// step matters if a new one is added.
        /// </summary>
        [DefaultSerialization("GuidMemManInitPou")]
        [StorageVersion("3.3.0.0")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        protected Guid _guidMemManInitPou = Guid.NewGuid();
        /// <summary>
        /// Same storage and renewal rules as the other guid fields.
        /// </summary>
        [DefaultSerialization("GuidMemManInitPouInit")]
        [StorageVersion("3.3.0.0")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        protected Guid _guidMemManInitPouInit = Guid.NewGuid();
        /// <summary>
        /// Same storage and renewal rules as the other guid fields.
        /// </summary>
        [DefaultSerialization("GuidMemManInitPouReInit")]
        [StorageVersion("3.3.0.0")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        protected Guid _guidMemManInitPouReInit = Guid.NewGuid();

        /// <summary>
        /// The start-init POU has three guids, like the settings and memory-manager groups, and all
        /// three are regenerated together.
        /// </summary>
        [DefaultSerialization("GuidStartVisuInitPou")]
        [StorageVersion("3.3.0.0")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        protected Guid _guidStartVisuInitPou = Guid.NewGuid();
        /// <summary>
        /// Same storage and renewal rules as the other guid fields.
        /// </summary>
        [DefaultSerialization("GuidStartVisuInitPouInit")]
        [StorageVersion("3.3.0.0")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        protected Guid _guidStartVisuInitPouInit = Guid.NewGuid();
        /// <summary>
        /// Same storage and renewal rules as the other guid fields.
        /// </summary>
        [DefaultSerialization("GuidStartVisuInitPouReInit")]
        [StorageVersion("3.3.0.0")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        protected Guid _guidStartVisuInitPouReInit = Guid.NewGuid();

        /// <summary>
        /// Stored under the key GuidVisuGVL0 while the field has a longer name. Search for the key,
        /// not the field name, when matching stored data.
        /// </summary>
        [DefaultSerialization("GuidVisuGVL0")]
        [StorageVersion("3.3.0.0")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        protected Guid _guidVisuGVL0_or_CURRENTVISU_SimulatingGVL = Guid.NewGuid();
        /// <summary>
        /// Same storage and renewal rules as the other guid fields.
        /// </summary>
        [DefaultSerialization("GuidVisuGVL1")]
        [StorageVersion("3.3.0.0")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        protected Guid _guidVisuGVL1 = Guid.NewGuid();
        /// <summary>
        /// Same storage and renewal rules as the other guid fields.
        /// </summary>
        [DefaultSerialization("GuidVisuGVL2")]
        [StorageVersion("3.3.0.0")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        protected Guid _guidVisuGVL2 = Guid.NewGuid();
        /// <summary>
        /// The key here is GuidVisuGVL_3 with an underscore. The key GuidVisuGVL3 without one
        /// belongs to _guidVisuRegisterGVL below, so the two must not be confused. Unlike the older
        /// guids, this one is marked StorageIgnorable.
        /// </summary>
        [DefaultSerialization("GuidVisuGVL_3")]
        [StorageVersion("3.5.2.0")]
        [StorageIgnorable]
        [DefaultDuplication(DuplicationMethod.Copy)]
        protected Guid _guidVisuGVL3 = Guid.NewGuid();

        /// <summary>
        /// Stored under the key GuidReservedPou although the field is named for an after-init slot
        /// POU.
        /// </summary>
        [DefaultSerialization("GuidReservedPou")]
        [StorageVersion("3.3.0.0")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        protected Guid _guidAfterInitSlotPou = Guid.NewGuid();
        /// <summary>
        /// Stored under GuidVisuGVL3, which differs from its field name and from the similar key of
        /// _guidVisuGVL3 above.
        /// </summary>
        [DefaultSerialization("GuidVisuGVL3")]
        [StorageVersion("3.3.0.0")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        protected Guid _guidVisuRegisterGVL = Guid.NewGuid();

        
        /// <summary>
        /// This guid is also the first value HaveSameLMGuids compares, so replacing it affects that
        /// comparison.
        /// </summary>
        [DefaultSerialization("GuidReservedPouInit")]
        [StorageVersion("3.3.0.0")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        protected Guid _guidAfterInit = Guid.NewGuid();
        /// <summary>
        /// Stored under the key GuidVisuGVL4.
        /// </summary>
        [DefaultSerialization("GuidVisuGVL4")]
        [StorageVersion("3.3.0.0")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        protected Guid _guidVisuKeymappingGVL = Guid.NewGuid();
        /// <summary>
        /// Stored under the key GuidVisuGVL5.
        /// </summary>
        [DefaultSerialization("GuidVisuGVL5")]
        [StorageVersion("3.3.0.0")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        protected Guid _guidNamedStyles = Guid.NewGuid();
        /// <summary>
        /// Marked StorageIgnorable like the other guids in this group.
        /// </summary>
        [DefaultSerialization("GuidLicenseGVL")]
        [StorageVersion("3.5.0.0")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        [StorageIgnorable]
        protected Guid _guidLicenseGVL = Guid.NewGuid();
        /// <summary>
        /// Stored under its own key and renewed in UpdateLMGuids like the rest.
        /// </summary>
        [DefaultSerialization("GuidGlobalClientManagerGVL")]
        [StorageVersion("3.5.0.0")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        [StorageIgnorable]
        protected Guid _guidGlobalClientManagerGVL = Guid.NewGuid();

        /// <summary>
        /// The key ends in InitPou while the field is just _guidVisuUserMgmt.
        /// </summary>
        [DefaultSerialization("GuidVisuUserMgmtInitPou")]
        [StorageVersion("3.5.2.0")]
        [StorageIgnorable]
        [DefaultDuplication(DuplicationMethod.Copy)]
        protected Guid _guidVisuUserMgmt = Guid.NewGuid();
        /// <summary>
        /// Stored under the key GuidVisuUserMgmtInitPouInit.
        /// </summary>
        [DefaultSerialization("GuidVisuUserMgmtInitPouInit")]
        [StorageVersion("3.5.2.0")]
        [StorageIgnorable]
        [DefaultDuplication(DuplicationMethod.Copy)]
        protected Guid _guidVisuUserMgmtInit = Guid.NewGuid();

        /// <summary>
        /// Stored under the key GuidBeforeCompileCommonGVL and renewed in UpdateLMGuids like the
        /// rest.
        /// </summary>
        [DefaultSerialization("GuidBeforeCompileCommonGVL")]
        [StorageVersion("3.5.5.0")]
        [StorageIgnorable]
        [DefaultDuplication(DuplicationMethod.Copy)]
        protected Guid _guidBeforeCompileCommonGVL = Guid.NewGuid();

        /// <summary>
        /// Stored under the key GuidVisuGVL6 even though the field names a POU.
        /// </summary>
        [DefaultSerialization("GuidVisuGVL6")]
        [StorageVersion("3.3.0.0")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        protected Guid _guidInitExitCallingPOU = Guid.NewGuid();
        /// <summary>
        /// Stored under GuidReservedPouMethod1. Many keys in this block use Reserved names that no
        /// longer match the field purpose, so the key-to-field mapping must be kept as is.
        /// </summary>
        [DefaultSerialization("GuidReservedPouMethod1")]
        [StorageVersion("3.3.0.0")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        protected Guid _guidInitExitCallingPOULate = Guid.NewGuid();
        /// <summary>
        /// Stored under GuidReservedPouReInit.
        /// </summary>
        [DefaultSerialization("GuidReservedPouReInit")]
        [StorageVersion("3.3.0.0")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        protected Guid _guidBeforeOCPOU = Guid.NewGuid();

        /// <summary>
        /// Stored under GuidReservedPouMethod0.
        /// </summary>
        [DefaultSerialization("GuidReservedPouMethod0")]
        [StorageVersion("3.3.0.0")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        protected Guid _guidAfterOCPOU = Guid.NewGuid();
        /// <summary>
        /// Stored under GuidReservedPouMethod2.
        /// </summary>
        [DefaultSerialization("GuidReservedPouMethod2")]
        [StorageVersion("3.3.0.0")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        protected Guid _guidAfterOCPOULate = Guid.NewGuid();


        /// <summary>
        /// Has no serialization attribute, so this cache is not stored and starts empty for each
        /// instance.
        /// </summary>
        private FeatureUsageCache _features = new FeatureUsageCache();
        #endregion // Members

        /// <summary>
        /// Just a constructor.
        /// </summary>
        public VisualManagerObject()
        {
            // Field initializers have already run at this point, so every guid field and both FB
            // descriptions exist before these settings are built.
            _viewSettings = new VisualManagerViewSettings();
            // The target properties get a reference to this manager and are tied to it.
            _targetProperties = new VisualizationTargetProperties(this);
            _hotkeys = new VisualEditor.Hotkeys.HotkeyConfiguration();
            // Initialize them with the default hotkeys.
            long min, max;
            // The two values come back through out parameters and bound the hotkey range that
            // Initialize fills with defaults.
            VisualSourcePosition.GetHotkeysRange(out min, out max);
            _hotkeys.Initialize(min, max);

            // The service is created and initialized at once, so OnDuringDownload can read
            // DuringLogin on any constructed instance.
            _visuLoginService = new VisuDownloadLoginService();
            _visuLoginService.InitializeLoginService();
        }

        #region Compare
        /// <summary>
        /// Returns true as soon as either the after-init guid or the default input handler's FbGuid
        /// is equal between the two managers; the first test short-circuits the second. The
        /// argument must not be null, because its fields are read directly.
        /// </summary>
        internal bool HaveSameLMGuids( VisualManagerObject other )
        {
            // For reading this is sufficient, however if this manager object is edited, all relevant objects will be
            // updated with new Guids...
            return
                this._guidAfterInit == other._guidAfterInit
                ||
                this._fbDescDefaultInputHandler.FbGuid == other._fbDescDefaultInputHandler.FbGuid
                ;
        }

        internal void UpdateLMGuids()
        {
            // Every guid field declared above is replaced, and a field left out here would keep
            // its old value after the renewal.
            _guidVisuSettingsPou = System.Guid.NewGuid();
            _guidVisuSettingsPouInit = System.Guid.NewGuid();
            _guidVisuSettingsPouReInit = System.Guid.NewGuid();
            _guidVisuSettingsPouBoolMethod = System.Guid.NewGuid();
            _guidVisuSettingsPouDIntMethod = System.Guid.NewGuid();
            _guidVisuSettingsPouStringMethod = System.Guid.NewGuid();
            _guidVisuSettingsPouReservedMethod = System.Guid.NewGuid();
            _guidMemManInitPou = System.Guid.NewGuid();
            _guidMemManInitPouInit = System.Guid.NewGuid();
            _guidMemManInitPouReInit = System.Guid.NewGuid();
            _guidStartVisuInitPou = System.Guid.NewGuid();
            _guidStartVisuInitPouInit = System.Guid.NewGuid();
            _guidStartVisuInitPouReInit = System.Guid.NewGuid();
            _guidVisuGVL0_or_CURRENTVISU_SimulatingGVL = System.Guid.NewGuid();
            _guidVisuGVL1 = System.Guid.NewGuid();
            _guidVisuGVL2 = System.Guid.NewGuid();
            _guidVisuGVL3 = System.Guid.NewGuid();
            _guidAfterInitSlotPou = System.Guid.NewGuid();
            _guidVisuRegisterGVL = System.Guid.NewGuid();
            _guidAfterInit = System.Guid.NewGuid();
            _guidVisuKeymappingGVL = System.Guid.NewGuid();
            _guidNamedStyles = System.Guid.NewGuid();
            _guidLicenseGVL = System.Guid.NewGuid();
            _guidGlobalClientManagerGVL = System.Guid.NewGuid();
            _guidVisuUserMgmt = System.Guid.NewGuid();
            _guidVisuUserMgmtInit = System.Guid.NewGuid();
            _guidBeforeCompileCommonGVL = System.Guid.NewGuid();

            _guidInitExitCallingPOU = System.Guid.NewGuid();
            _guidInitExitCallingPOULate = System.Guid.NewGuid();
            _guidBeforeOCPOU = System.Guid.NewGuid();
            _guidAfterOCPOU = System.Guid.NewGuid();
            _guidAfterOCPOULate = System.Guid.NewGuid();

            // Each FB description is checked for null before it is asked to renew its own guids.
            if( _fbDescRegistration != null )
                _fbDescRegistration.UpdateGuids();
            if( _fbDescDefaultInputHandler != null )
                _fbDescDefaultInputHandler.UpdateGuids();
        }
        #endregion // Compare

        /// <summary>Get that flag which is normally true, but can be combined with...</summary>
        internal bool TransferFilesToPlc
        {
            // If the visu doesn't support local visu files target setting the default behavior is true
            get
            {
                // When the view settings do not support the local-files target setting, the result
                // is true no matter what TransferFilesToPlc holds. For example, unsupported with a
                // stored false still gives true.
                if (!_ViewSettings.SupportsLocalVisualizationFilesTargetSetting)
                    return true;

                // Only reached when the setting is supported, so the stored choice decides.
                return _ViewSettings.TransferFilesToPlc;
            }
        }

        /// <summary>Für OnlineDownload-Events</summary>
        /// <param name="e">Ein IOnlineEventArgs Objekt</param>
        public void OnDuringDownload(OnlineEventArgs e)
        {
            // The light visualization check runs first. If it applies, nothing below runs,
            // including the time measurement and the download.
            var visu = new TargetVisuLight(_metaObject.ProjectHandle, _metaObject.ObjectGuid);
            if (visu.IsTargetVisuLight())
                return;

            bool needsAdvUpdate = false;
            // Only the download variant of the event carries KindOf. Other online events skip this
            // block and keep needsAdvUpdate false.
            if (e is OnlineDownloadEventArgs)
            {
                var oe = e as OnlineDownloadEventArgs;
                // A login that happens while this manager's own login dialog is open returns
                // early, because that dialog opens its own connection and downloads on it.
                if (oe.KindOf == KindOfDownloadCommand.Login)
                {
                    // NOTE: login dialog creates new connection to application/device! During that download of framework will already be done!
                    // Performance: only when our login dialog is opened to not bother with other users download!
                    if ( _visuLoginService.DuringLogin ) 
                        return; // special case of login
                }
                else if (oe.KindOf == KindOfDownloadCommand.AdvancedDownload)
                {
                    // An advanced download is passed to VisuDownload as a flag; plain downloads
                    // pass false.
                    needsAdvUpdate = true;
                }
            }

            // VisualManager MetaObject is a child of the application meta object 
            if (e.GuidObject == ApplicationGuid)
            {
                TimeMeasurement tm = null;
                // The measurement object is created only when timing is enabled, and the null
                // check below matches that.
                if (DoTimeMeasurement())
                    tm = new TimeMeasurement("FileDownload");


                
                // Create and start download                
                using (VisuDownload download = new VisuDownload(this, needsAdvUpdate))
                {
                    // Only do legacy download it the legacy downloader is required
                    // (i.e. sth got used in the device description which is not supported by the new download mechanism)
                    if (!DownloadTransferHelper.SupportsSynchronizedFileTransfer(download.DeviceGuid))
                        download.Download(download);
                }

                // Records the finished step with an empty label.
                if (tm != null)
                    tm.MeasureStep("");
            }
        }

        /// <summary>Einstellungen des Visualization-Manager.</summary>
        public IVisualManagerViewSettings ViewSettings
        {
            // Returns the stored settings object itself, so callers that change it change this
            // manager's settings.
            get { return _viewSettings; }
        }

        /// <summary>
        /// Refreshes target property informations. This affects all tree items within the object organizer.
        /// Use it only if these informations has changed, i.e. for different device target configurations.
        /// </summary>
        internal void RefreshTargetProperties()
        {
            // The constraint checker cache is cleared after the refresh, so later checks use the
            // new target properties instead of cached results.
            _targetProperties.Refresh();
            VisualObjectEventWatcher.ClearVisualConstraintCheckerCache();
        }

        /// <summary>Checks if the target properties depending on the current device must be reset.</summary>
        /// <param name="projectHandle"></param>
        /// <param name="parentObjectGuid"></param>
        internal void ResetTargetPropertiesIfNecessary(int projectHandle, Guid parentObjectGuid)
        {
            // When yes reset target properties and force new determination
            IDeviceIdentification devId = Utilities.GetParentDeviceIdentification(projectHandle, parentObjectGuid);
            // The decision whether to reset is left to the target properties, based on the device
            // found above the given parent object.
            _targetProperties.ResetIfNecessary(devId);
        }

        /// <summary>
        /// Target properties
        /// </summary>
        public IVisualizationTargetProperties TargetProperties
        {
            get { return _targetProperties; }
        }

        /// <summary>
        /// Hotkeys that can be configured in the settings dialog...
        /// </summary>
        public IHotkeysConfiguration Hotkeys
        {
            get { return _hotkeys; }
        }

        #region Generate
        string GetPOUName()
        {
            // The name is the literal "VisualManager" followed by the shared visualization FB
            // extension constant.
            return "VisualManager" + Common.VISU_FB_EXTENSION;
        }

        /// <summary>
        /// Get the name of the entity application in which the hosting Visualization ist embedded.
        /// </summary>
        /// <exception cref="InvalidOperationException">If the VisualManagerObject is not a Child of an ApplicationObject</exception>
        internal String ApplicationName
        {
            get
            {
                try
                {
                    // An empty parent guid means the object has no parent, so it cannot have an
                    // application name.
                    if (this._metaObject.ParentObjectGuid == Guid.Empty)
                    {
                        throw new System.InvalidOperationException("Property ApplicationName may only be called if the Objects is a Child of an ApplicationObject"); 
                    }
                    IMetaObjectStub parentMetaStub = APEnvironment.ObjectMgr.GetMetaObjectStub(this._metaObject.ProjectHandle, this._metaObject.ParentObjectGuid);
                    // IsAssignableFrom accepts any parent type that implements IApplicationObject,
                    // not only one exact class.
                    if (!typeof(IApplicationObject).IsAssignableFrom(parentMetaStub.ObjectType))
                    {
                        throw new System.InvalidOperationException("Property ApplicationName may only be called if the Objects is a Child of an ApplicationObject");
                    }
                    // The name comes from the parent's stub, so the parent object itself is never
                    // loaded.
                    return parentMetaStub.Name;
                }
                catch (Exception ex)
                {
                    ex.ToString();
                    // Every exception from this getter, including the two thrown above, fails an
                    // assertion in debug builds.
                    Debug.Assert(false, "Should not occur, Code calling this method has to be changed!");
                    // A bare throw rethrows the caught exception with its stack trace kept, so
                    // callers see the original error.
                    throw;
                }
            }
        }
        #endregion
    }
}
