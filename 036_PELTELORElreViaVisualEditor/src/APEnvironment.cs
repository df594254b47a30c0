/*
 * Gives the visual editor static access to environment services through s_bag, a lazily built
 * DependencyBag. Properties read a provider's Value, while the Create... methods call the
 * provider's Create on every call, so callers of Create get whatever the provider hands out each
 * time and must not expect one shared object. The first access of any member builds the bag and
 * thus runs the injection for all of them. Try... members and the painter type test for an absent
 * provider or type info and then give null.
 */
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.VisualElemRepository.Profiles;

namespace PELTELOR.ElreVia.VisualEditor
{
    /// <summary>
    /// Static access point of the editor plug-in to the environment's services. Every member goes
    /// through the lazily built DependencyBag, so the first access performs the injection for all
    /// of them.
    /// </summary>
    static class APEnvironment
    {
        /// <summary>
        /// Like every member here, this reads s_bag.Value, so it can be the read that builds the
        /// bag.
        /// </summary>
        public static ICompilerVersionManager6 CompilerVersionMgr { get { return s_bag.Value.CompilerVersionMgrProvider.Value; } }

        public static IEngine9 Engine { get { return s_bag.Value.EngineProvider.Value; } }

        public static IVisualizationProfileManager5 VisualProfileMgr { get { return s_bag.Value.VisualProfileMgrProvider.Value; } }

        /// <summary>
        /// Fully qualified like most members, since the using directives at the top cover only some
        /// namespaces.
        /// </summary>
        public static PELTELOR.ElreVia.Core.Messages.IMessageStorage MessageStorage { get { return s_bag.Value.MessageStorageProvider.Value; } }

        public static PELTELOR.ElreVia.Core.Objects.IObjectManager8 ObjectMgr { get { return s_bag.Value.ObjectMgrProvider.Value; } }

        public static PELTELOR.ElreVia.Core.Online.IOnlineManager2 OnlineMgr { get { return s_bag.Value.OnlineMgrProvider.Value; } }

        /// <summary>
        /// Calls the provider's Create on each call; RecursionCache calls this once for each frame
        /// entry it resolves.
        /// </summary>
        public static PELTELOR.ElreVia.VisualObject.IVisualObjectSearchAlgorithms2 CreateVisualizationAlgorithmHelper() { return s_bag.Value.VisualizationAlgorithmHelperProvider.Create(); }

        public static PELTELOR.ElreVia.Core.Options.IOptionStorage OptionStorage { get { return s_bag.Value.OptionStorageProvider.Value; } }

        public static PELTELOR.ElreVia.VisualObject.IVisualInterfaceService CreateVisualInterfaceService() { return s_bag.Value.VisualInterfaceServiceProvider.Create(); }

        /// <summary>
        /// Creates the list of factories and keeps only the first; with no factory it returns null.
        /// </summary>
        public static PELTELOR.ElreVia.VisualPaintCommands.IVisualPaintCommandFactoryEx2 CreateFirstVisualPaintCommandFactory() { return System.Linq.Enumerable.FirstOrDefault(s_bag.Value.VisualPaintCommandFactoriesProvider.Create()); }

        public static PELTELOR.ElreVia.ImagePool.IImagePoolSearcher2 CreateImagePoolSearcher() { return s_bag.Value.ImagePoolSearcherProvider.Create(); }

        public static PELTELOR.ElreVia.VisualStyles.IStyleUtilities2 CreateStyleUtilities() { return s_bag.Value.StyleUtilitiesProvider.Create(); }

        public static PELTELOR.ElreVia.VisualElemRepository.IVisualElementRepository5 VisualElementRepository { get { return s_bag.Value.VisualElementRepositoryProvider.Value; } }

        public static PELTELOR.ElreVia.Core.IMessageServiceWithKeys MessageService { get { return s_bag.Value.MessageServiceProvider.Value; } }

        public static PELTELOR.ElreVia.VisualObject.ITargetVisuLight CreateTargetVisuLight() { return s_bag.Value.TargetVisuLightProvider.Create(); }

        /// <summary>
        /// Values gives every protector supplied, as an enumeration that may be empty.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<PELTELOR.ElreVia.Core.Objects.IGeneratedObjectProtector> GeneratedObjectProtectors { get { return s_bag.Value.GeneratedObjectProtectorsProvider.Values; } }

        public static PELTELOR.ElreVia.VisualObject.IVisualSourcePosition8 CreateVisualSourcePosition() { return s_bag.Value.VisualSourcePositionProvider.Create(); }

        public static PELTELOR.ElreVia.VisualElem.IXYChartElementInitialization CreateXYChartElementInitialization() { return s_bag.Value.XYChartElementInitializationProvider.Create(); }

        public static PELTELOR.ElreVia.VisualElem.IXYChartConfigurator XYChartConfigurator { get { return s_bag.Value.XYChartConfiguratorProvider.Value; } }

        /// <summary>
        /// Reader and writer come from two separate providers, one per direction.
        /// </summary>
        public static PELTELOR.ElreVia.Core.Objects.IArchiveReader CreateBinaryArchiveReader() { return s_bag.Value.BinaryArchiveReaderProvider.Create(); }

        public static PELTELOR.ElreVia.Core.Objects.IArchiveWriter CreateBinaryArchiveWriter() { return s_bag.Value.BinaryArchiveWriterProvider.Create(); }

        /// <summary>
        /// Returns the same interface as CreateTwoDimensionalArrayComplexPropertyChangeListener but
        /// through another provider, so the two calls give different implementations.
        /// </summary>
        public static PELTELOR.ElreVia.VisualElem.ITableElementDataArrayUpdater CreateDataArrayComplexPropertyChangeListener() { return s_bag.Value.DataArrayComplexPropertyChangeListenerProvider.Create(); }

        public static PELTELOR.ElreVia.VisualElem.IVisualElemCreatorFactory CreateVisualElemCreatorFactory() { return s_bag.Value.VisualElemCreatorFactoryProvider.Create(); }

        public static PELTELOR.ElreVia.VisualObject.IVisuAccessRightHotkeyInfo CreateVisuAccessRightHotkeyInfo() { return s_bag.Value.VisuAccessRightHotkeyInfoProvider.Create(); }

        /// <summary>The frame's main window, or null before there is one.</summary>
        public static System.Windows.Forms.Control FrameForm
        {
            // The proxy gives a Win32 window; it is turned into a Windows Forms control through
            // its handle.
            get
            {
                System.Windows.Forms.IWin32Window frame = s_bag.Value.FrameFormProxy.FrameForm;
                // Control.FromHandle gives null when no control of this process owns the handle,
                // so the result can be null even with a frame.
                return frame == null ? null : System.Windows.Forms.Control.FromHandle(frame.Handle);
            }
        }

        /// <summary>
        /// The default Lazy mode builds the bag once even when first reads race; a failing
        /// constructor makes every later member throw the same exception.
        /// </summary>
        static System.Lazy<DependencyBag> s_bag = new System.Lazy<DependencyBag>(() => new DependencyBag());

        public static PELTELOR.ElreVia.Core.Views.IDpiAdapter DpiAdapter { get { return s_bag.Value.DpiAdapterProvider.Value; } }

        public static PELTELOR.ElreVia.IECTextEditor.IIECTextEditor2 CreateIECTextEditor() { return s_bag.Value.IECTextEditorProvider.Create(); }

        public static PELTELOR.ElreVia.VisualObject.IVisualizationClientInstantiation CreateVisualizationInstantiation() { return s_bag.Value.VisualizationInstantiationProvider.Create(); }

        /// <summary>
        /// Despite its name, it returns an IAvailableTargetProvider built by the
        /// AllStandardKeysHotkeyProvider provider.
        /// </summary>
        public static PELTELOR.ElreVia.VisualObject.IAvailableTargetProvider CreateAllStandardKeysHotkeyProvider() { return s_bag.Value.AllStandardKeysHotkeyProviderProvider.Create(); }

        public static PELTELOR.ElreVia.ObjectManagerUtilities.IObjectManagerUtilities3 ObjectMgrUtilities { get { return s_bag.Value.ObjectMgrUtilitiesProvider.Value; } }

        public static PELTELOR.ElreVia.LanguageModelUtilities.ITokenBasedReplacer CreateTokenBasedReplacer() { return s_bag.Value.TokenBasedReplacerProvider.Create(); }

        public static PELTELOR.ElreVia.LibManObject.ILibraryLoader8 LibraryLoader { get { return s_bag.Value.LibraryLoaderProvider.Value; } }

        /// <summary>
        /// Each call asks the provider anew, so two calls may give separate undo managers.
        /// </summary>
        public static PELTELOR.ElreVia.Core.Objects.IUndoManager CreateUndoMgr() { return s_bag.Value.UndoMgrProvider.Create(); }

        /// <summary>
        /// The provider is tested for null before Create, so this gives null rather than throwing
        /// when no plug-in supplies the provider.
        /// </summary>
        public static IGenericInterfaceExtensionProvider TryCreateGenericInterfaceExtensionProviderImpl() { return s_bag.Value.GenericInterfaceExtensionProviderImplProvider != null ? s_bag.Value.GenericInterfaceExtensionProviderImplProvider.Create() : default(IGenericInterfaceExtensionProvider); }

        public static PELTELOR.ElreVia.VisualElem.ITableElementDataArrayUpdater CreateTwoDimensionalArrayComplexPropertyChangeListener() { return s_bag.Value.TwoDimensionalArrayComplexPropertyChangeListenerProvider.Create(); }

        /// <summary>The type of the painter the generated visu assemblies bring; null where no plug-in brings it.</summary>
        public static System.Type GeneratedAssemblyBasedOfflinePainterTypeOrNull { get { return s_bag.Value.GeneratedAssemblyBasedOfflinePainterTypeInfo != null ? s_bag.Value.GeneratedAssemblyBasedOfflinePainterTypeInfo.Type : null; } }

        public static PELTELOR.ElreVia.VisualStyles.IVisualizationStylesRepository VisualizationStylesRepository { get { return s_bag.Value.VisualizationStylesRepositoryProvider.Value; } }

        public static PELTELOR.ElreVia.VisualObject.IVisualInformationService2 CreateVisualizationInformationService() { return s_bag.Value.VisualizationInformationServiceProvider.Create(); }

        /// <summary>The type guid of an object's build property.</summary>
        public static System.Guid BuildPropertyTypeGuid { get { return new System.Guid("{24568A24-C491-472c-A21F-EE5D33859FAB}"); } }

        public static PELTELOR.ElreVia.VisualObject.IFlatVisualElementList CreateFlatVisualElementWrapper() { return s_bag.Value.FlatVisualElementWrapperProvider.Create(); }

        /// <summary>
        /// Pairs with GeneratedAssemblyBasedOfflinePainterTypeOrNull, but goes through a different
        /// provider and has no null check.
        /// </summary>
        public static PELTELOR.ElreVia.VisualElemRepository.IVisualElementPainter3 CreateGeneratedAssemblyBasedOfflinePainter() { return s_bag.Value.GeneratedAssemblyBasedOfflinePainterProvider.Create(); }

        public static ILanguageModelManager17 LanguageModelMgr { get { return s_bag.Value.LanguageModelMgrProvider.Value; } }

        /// <summary>
        /// A second search helper from its own provider, separate from
        /// CreateVisualizationAlgorithmHelper.
        /// </summary>
        public static PELTELOR.ElreVia.VisualObject.IVisualObjectSearchAlgorithms3 CreateCachingVisualizationAlgorithmHelper() { return s_bag.Value.CachingVisualizationAlgorithmHelperProvider.Create(); }

        public static PELTELOR.ElreVia.ImagePool.IImagePoolInputAssistantHelper CreateInputAssistantImagePoolTreeTableViewEditor() { return s_bag.Value.InputAssistantImagePoolTreeTableViewEditorProvider.Create(); }


        /// <summary>
        /// The trace and trend members from here down all call Create on their own providers; none
        /// is shared with another member.
        /// </summary>
        public static PELTELOR.ElreVia.VisualElem.ITraceConfigDialog4 CreateTraceConfigDialog() { return s_bag.Value.TraceConfigDialogProvider.Create(); }

        public static PELTELOR.ElreVia.VisualElem.ITrendStorageConfigurator2 CreateStandaloneTrendStorageConfigurator() { return s_bag.Value.StandaloneTrendStorageConfiguratorProvider.Create(); }

        public static PELTELOR.ElreVia.TrendRecordingObjects.ITrendRecordingObject2 CreateTrendRecordingObject() { return s_bag.Value.TrendRecordingObjectProvider.Create(); }

        public static PELTELOR.ElreVia.VisualElem.ITraceMgrPacket3 CreateTraceMgrPacket() { return s_bag.Value.TraceMgrPacketProvider.Create(); }

        public static PELTELOR.ElreVia.RuntimeStorage.IStorageSizeLimit CreateStorageSizeLimit() { return s_bag.Value.StorageSizeLimitProvider.Create(); }

        public static PELTELOR.ElreVia.VisualElem.INameGuidObject CreateNameGuidObject() { return s_bag.Value.NameGuidObjectProvider.Create(); }

        public static PELTELOR.ElreVia.TrendRecordingObjects.ITrendRecordingManagerObject CreateTrendRecordingMgrObject() { return s_bag.Value.TrendRecordingMgrObjectProvider.Create(); }

        public static PELTELOR.ElreVia.TaskConfigUtilities.ITaskConfigUtilities2 CreateTaskConfigUtilities() { return s_bag.Value.TaskConfigUtilitiesProvider.Create(); }

        /// <summary>The initial value provider of the type GUID; null where no plug-in brings it.</summary>
        public static PELTELOR.ElreVia.VisualElem.IInitialValueProvider TryCreateInitialValueProvider(System.Guid typeGuid) { return s_bag.Value.AnyInitialValueProviderProvider.TryCreate(typeGuid); }

        /// <summary>
        /// Last of the Create members; like the others, it builds the bag on first use.
        /// </summary>
        public static IVisualElemListNodeItemFactory CreateVisualElemListNodeItemFactory() { return s_bag.Value.VisualElemListNodeItemFactoryProvider.Create(); }
    }
}
