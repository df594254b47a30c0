/*
 * Gives the visualisation code static access to the environment's services and factories. Nearly
 * every member reads s_bag, a Lazy DependencyBag, and then a provider inside it. Properties return
 * the provider's Value, Create methods call its Create, and methods that take a guid forward it to
 * the provider's TryCreate. Members backed by optional injections first test the provider for null
 * and return null instead. Profile alone bypasses the bag and reads the component manager's active
 * profile directly.
 */
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.Messages;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.LibManObject;
using PELTELOR.ElreVia.Core.Commands;
using PELTELOR.ElreVia.Core.ComponentModel;
using PELTELOR.ElreVia.Core.Options;
using PELTELOR.ElreVia.ObjectManagerUtilities;
using PELTELOR.ElreVia.Core.Online;
using PELTELOR.ElreVia.Core.TargetSettings;
using PELTELOR.ElreVia.UserManagement;
using PELTELOR.ElreVia.Refactoring;
using PELTELOR.ElreVia.VisuGenerated;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.LanguageModelUtilities;
using PELTELOR.ElreVia.VisualStyles;
using PELTELOR.ElreVia.ImagePool;
using PELTELOR.ElreVia.TextList;
using PELTELOR.ElreVia.VisualElemRepository;
using PELTELOR.ElreVia.VisualElemRepository.Profiles;
using PELTELOR.ElreVia.AlarmConfigurationObjects;
using PELTELOR.ElreVia.Simulation;
using PELTELOR.ElreVia.DeviceObject;
using PELTELOR.ElreVia.RepositoryElementsResolver;
using PELTELOR.ElreVia.TaskConfig;
using PELTELOR.ElreVia.TaskConfigUtilities;
using PELTELOR.ElreVia.POUObject;
using PELTELOR.ElreVia.STObject;
using PELTELOR.ElreVia.OnlineCommands;
using PELTELOR.ElreVia.VisualEditor;
using PELTELOR.ElreVia.TrendRecordingObjects;
using PELTELOR.ElreVia.VisualPaintCommands;
using PELTELOR.ElreVia.ApplicationObject;
using PELTELOR.ElreVia.OnlineExpressionInterpreter;
using PELTELOR.ElreVia.TextDocument;
using PELTELOR.ElreVia.VisualPaintCommands.Shapes;
using PELTELOR.ElreVia.VisualObject.CodeGeneration;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// Static access point of the visualisation plug-in to the environment's services. Every member
    /// goes through the lazily built DependencyBag, so the first access performs the injection for
    /// all of them.
    /// </summary>
    static class APEnvironment
    {
        /// <summary>
        /// The first read of any bag-backed member builds the DependencyBag, and every later read,
        /// through any member, reuses that same bag.
        /// </summary>
        public static ICompilerVersionManager6 CompilerVersionMgr { get { return s_bag.Value.CompilerVersionMgrProvider.Value; } }

        /// <summary>
        /// Service properties read their provider's Value with no null test, so a provider missing
        /// from the bag makes the access throw NullReferenceException. Only the members with an
        /// explicit null test tolerate a missing injection.
        /// </summary>
        public static IEngine9 Engine { get { return s_bag.Value.EngineProvider.Value; } }

        public static IObjectManager14 ObjectMgr { get { return s_bag.Value.ObjectMgrProvider.Value; } }

        public static IMessageStorage MessageStorage { get { return s_bag.Value.MessageStorageProvider.Value; } }

        /// <summary>
        /// Nothing but the bag is stored in this class, so every property call asks the provider
        /// again and returns whatever its Value gives at that moment.
        /// </summary>
        public static IMessageCategory VisualMessageCategory { get { return s_bag.Value.VisualMessageCategoryProvider.Value; } }

        public static ILibraryLoader8 LibraryLoader { get { return s_bag.Value.LibraryLoaderProvider.Value; } }

        public static IManagedLibraryManager ManagedLibraryMgr { get { return s_bag.Value.ManagedLibraryMgrProvider.Value; } }

        /// <summary>
        /// A Lazy built with a factory delegate in its default mode is thread-safe, so concurrent
        /// first accesses construct exactly one DependencyBag. If the DependencyBag constructor
        /// throws, Lazy caches the exception and rethrows it on every later access to any member
        /// that goes through the bag.
        /// </summary>
        static System.Lazy<DependencyBag> s_bag = new System.Lazy<DependencyBag>(() => new DependencyBag());

        /// <summary>The type guids the bag injects the build property, the image pool property and the frame-parameter update command under.</summary>
        public static System.Guid BuildPropertyTypeGuid { get { return new System.Guid("{24568A24-C491-472c-A21F-EE5D33859FAB}"); } }

        /// <summary>
        /// Like BuildPropertyTypeGuid, each read parses the literal into a new Guid value, so the
        /// three guids never build the bag or touch a provider.
        /// </summary>
        public static System.Guid ImagePoolObjectPropertyTypeGuid { get { return new System.Guid("{A67E96C6-3FD3-4d25-A9FF-723C6B2F78CB}"); } }

        public static System.Guid UpdateFrameParametersInAllVisualizationsCommandTypeGuid { get { return new System.Guid("{071B20A3-CD40-446D-896D-857833E0E46C}"); } }

        /// <summary>The command, where a plug-in registers it (the injection is optional).</summary>
        public static IStandardCommand UpdateFrameParametersInAllVisualizationsCommandOrNull { get { return s_bag.Value.UpdateFrameParametersInAllVisualizationsCommandProvider != null ? s_bag.Value.UpdateFrameParametersInAllVisualizationsCommandProvider.Value : null; } }

        public static IApplicationConfigurationEvaluator ApplicationConfigurationEvaluator { get { return s_bag.Value.ApplicationConfigurationEvaluatorProvider.Value; } }

        public static ICommandReaderUtility CommandReaderUtility { get { return s_bag.Value.CommandReaderUtilityProvider.Value; } }

        /// <summary>
        /// Create-style members call the provider's Create on every invocation rather than
        /// returning a stored object. SharedCachingVisualizationAlgorithmHelper instead reads a
        /// provider's Value for the same interface type.
        /// </summary>
        public static IVisualObjectSearchAlgorithms2 CreateCachingVisualizationAlgorithmHelper() { return s_bag.Value.CachingVisualizationAlgorithmHelperProvider.Create(); }

        /// <summary>
        /// Uses a provider separate from CreateCachingVisualizationAlgorithmHelper, although both
        /// return IVisualObjectSearchAlgorithms2.
        /// </summary>
        public static IVisualObjectSearchAlgorithms2 CreateCompatibilityCachingVisualizationAlgorithmHelper() { return s_bag.Value.CompatibilityCachingVisualizationAlgorithmHelperProvider.Create(); }

        public static IDynamicArrayProcessorDelegate CreateDynamicArrayProcessorDelegate() { return s_bag.Value.DynamicArrayProcessorDelegateProvider.Create(); }

        public static ITypeNodeExpressionGenerator CreateExpressionGenerator() { return s_bag.Value.ExpressionGeneratorProvider.Create(); }

        public static IFlatVisualElementList CreateFlatVisualElementList() { return s_bag.Value.FlatVisualElementListProvider.Create(); }

        /// <summary>
        /// Despite its Create name, this hands typeGuid to the keyed provider's TryCreate, and no
        /// null test guards that provider.
        /// </summary>
        public static IFontDownloadDataCreator CreateFontDownloadCreator(System.Guid typeGuid) { return s_bag.Value.AnyFontDownloadCreatorProvider.TryCreate(typeGuid); }

        public static IGlobalTextListSearcher CreateGlobalTextListSearcher() { return s_bag.Value.GlobalTextListSearcherProvider.Create(); }

        public static IImagePoolSearcher2 CreateImagePoolSearcher() { return s_bag.Value.ImagePoolSearcherProvider.Create(); }

        public static ILoginService CreateLoginService() { return s_bag.Value.LoginServiceProvider.Create(); }

        /// <summary>
        /// The reader and the writer come from two separate providers, and each call asks its
        /// provider anew.
        /// </summary>
        public static IArchiveReader CreateNewBinaryArchiveReader() { return s_bag.Value.NewBinaryArchiveReaderProvider.Create(); }

        public static IArchiveWriter CreateNewBinaryArchiveWriter() { return s_bag.Value.NewBinaryArchiveWriterProvider.Create(); }

        public static IVisualizationRenderer CreateOfflineVisualizationRenderer() { return s_bag.Value.OfflineVisualizationRendererProvider.Create(); }

        public static IRectangularShape CreateRectangularShape() { return s_bag.Value.RectangularShapeProvider.Create(); }

        public static IStyleElementImageUtilities CreateStyleElemImageUtil() { return s_bag.Value.StyleElemImageUtilProvider.Create(); }

        public static IStyleEntriesVisualElementAttributesEvaluator CreateStyleEntriesVisualElementAttributesEvaluator() { return s_bag.Value.StyleEntriesVisualElementAttributesEvaluatorProvider.Create(); }

        public static ITargetVisuLight CreateTargetVisuLight() { return s_bag.Value.TargetVisuLightProvider.Create(); }

        public static ITextDocument CreateTextDocument() { return s_bag.Value.TextDocumentProvider.Create(); }

        public static ITypeNodeCollector3 CreateTypeNodeCollectorChecksOnly() { return s_bag.Value.TypeNodeCollectorChecksOnlyProvider.Create(); }

        /// <summary>
        /// The cached checker comes from Create on its own provider each call, while
        /// VisuUsageChecker reads a different provider's Value.
        /// </summary>
        public static IVisuUsageCheckerCached CreateVisuUsageCheckerCached() { return s_bag.Value.VisuUsageCheckerCachedProvider.Create(); }

        /// <summary>
        /// Keyed by type guid like CreateFontDownloadCreator, so the result is whatever the
        /// provider's TryCreate returns for that guid.
        /// </summary>
        public static IVisualElemAdditionalCheck CreateVisualElemAdditionalCheck(System.Guid typeGuid) { return s_bag.Value.AnyVisualElemAdditionalCheckProvider.TryCreate(typeGuid); }

        public static IVisualElemList CreateVisualElemList() { return s_bag.Value.VisualElemListProvider.Create(); }

        public static IVisualElementPainter7 CreateVisualElementPainter() { return s_bag.Value.VisualElementPainterProvider.Create(); }

        public static IVisualSourcePosition2 CreateVisualSourcePosition() { return s_bag.Value.VisualSourcePositionProvider.Create(); }

        public static IVisualisationFactory CreateVisualisationFactory() { return s_bag.Value.VisualisationFactoryProvider.Create(); }

        public static IVisualisationFactoryCreateArgumentsBuilder2 CreateVisualisationFactoryCreateArgumentsBuilder() { return s_bag.Value.VisualisationFactoryCreateArgumentsBuilderProvider.Create(); }

        public static ICrossReferenceService2 CrossReferenceService { get { return s_bag.Value.CrossReferenceServiceProvider.Value; } }

        public static IDeviceManager DeviceMgr { get { return s_bag.Value.DeviceMgrProvider.Value; } }

        public static IDeviceRepository DeviceRepository { get { return s_bag.Value.DeviceRepositoryProvider.Value; } }

        public static IEditorPositionCalculator EditorPositionCalculator { get { return s_bag.Value.EditorPositionCalculatorProvider.Value; } }

        /// <summary>
        /// Returns the provider's Values, the whole sequence of injected converters rather than one
        /// service, and enumerating it is left to the caller.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<ILanguageModelConverter> LanguageModelConverters { get { return s_bag.Value.LanguageModelConvertersProvider.Values; } }

        public static ILanguageModelManager21 LanguageModelMgr { get { return s_bag.Value.LanguageModelMgrProvider.Value; } }

        public static ILanguageModelUtilities2 LanguageModelUtilities { get { return s_bag.Value.LanguageModelUtilitiesProvider.Value; } }

        public static IMessageServiceWithKeys MessageService { get { return s_bag.Value.MessageServiceProvider.Value; } }

        /// <summary>
        /// ObjectManagerUtilities and ObjectMgrUtilities share the IObjectManagerUtilities3 type,
        /// but each reads its own provider in the bag.
        /// </summary>
        public static IObjectManagerUtilities3 ObjectManagerUtilities { get { return s_bag.Value.ObjectManagerUtilitiesProvider.Value; } }

        public static IObjectManagerUtilities3 ObjectMgrUtilities { get { return s_bag.Value.ObjectMgrUtilitiesProvider.Value; } }

        public static IOnlineManager2 OnlineMgr { get { return s_bag.Value.OnlineMgrProvider.Value; } }

        public static IOptionStorage OptionStorage { get { return s_bag.Value.OptionStorageProvider.Value; } }

        public static IParamHelper ParamHelper { get { return s_bag.Value.ParamHelperProvider.Value; } }

        public static IRefactoringService RefactoringService { get { return s_bag.Value.RefactoringServiceProvider.Value; } }

        public static ISVGFileInfoCache SVGFileInfoCache { get { return s_bag.Value.SVGFileInfoCacheProvider.Value; } }

        /// <summary>
        /// The shared helper is the provider's Value, whereas the two
        /// Create...VisualizationAlgorithmHelper methods call Create on their own providers every
        /// time.
        /// </summary>
        public static IVisualObjectSearchAlgorithms2 SharedCachingVisualizationAlgorithmHelper { get { return s_bag.Value.SharedCachingVisualizationAlgorithmHelperProvider.Value; } }

        /// <summary>
        /// Read through the provider's Value, unlike TryCreateTableComplexElementDelegate, which
        /// calls Create on a different, optional provider and returns the derived
        /// ITableComplexElementDelegate3.
        /// </summary>
        public static ITableComplexElementDelegate SharedTableComplexElementDelegate { get { return s_bag.Value.SharedTableComplexElementDelegateProvider.Value; } }

        public static ITargetSettingsManager TargetSettingsMgr { get { return s_bag.Value.TargetSettingsMgrProvider.Value; } }

        public static ITokenBasedReplacer TokenBasedReplacer { get { return s_bag.Value.TokenBasedReplacerProvider.Value; } }

        /// <summary>
        /// This is an optional injection: when the bag holds no toolkit provider, the method
        /// returns null, the interface's default, instead of throwing. Callers must therefore test
        /// the result.
        /// </summary>
        public static IAlarmManagerToolkit TryCreateAlarmManagerToolkit() { return s_bag.Value.AlarmManagerToolkitProvider != null ? s_bag.Value.AlarmManagerToolkitProvider.Create() : default(IAlarmManagerToolkit); }

        /// <summary>
        /// Uses the same null guard as TryCreateAlarmManagerToolkit, and the bag's provider is read
        /// twice, once for the test and once for Create.
        /// </summary>
        public static IAlarmTableComplexElementDelegate2 TryCreateAlarmTableComplexElementDelegate() { return s_bag.Value.AlarmTableComplexElementDelegateProvider != null ? s_bag.Value.AlarmTableComplexElementDelegateProvider.Create() : default(IAlarmTableComplexElementDelegate2); }

        /// <summary>
        /// Unlike the null-guarded Try members, no test protects this keyed provider, and the guid
        /// goes straight to its TryCreate.
        /// </summary>
        public static IComplexPropertyChangeListener TryCreateComplexPropertyChangeListener(System.Guid typeGuid) { return s_bag.Value.AnyComplexPropertyChangeListenerProvider.TryCreate(typeGuid); }

        /// <summary>
        /// Returns null when the bag has no table delegate provider, and otherwise returns the
        /// result of that provider's Create.
        /// </summary>
        public static ITableComplexElementDelegate3 TryCreateTableComplexElementDelegate() { return s_bag.Value.TableComplexElementDelegateProvider != null ? s_bag.Value.TableComplexElementDelegateProvider.Create() : default(ITableComplexElementDelegate3); }

        /// <summary>
        /// Returns null when no trend recording provider is injected, so callers must handle that
        /// case before using the object.
        /// </summary>
        public static ITrendRecordingObject2 TryCreateTrendRecordingObject() { return s_bag.Value.TrendRecordingObjectProvider != null ? s_bag.Value.TrendRecordingObjectProvider.Create() : default(ITrendRecordingObject2); }

        public static IVisuUsageChecker VisuUsageChecker { get { return s_bag.Value.VisuUsageCheckerProvider.Value; } }

        public static IVisualElementRepository VisualElementRepository { get { return s_bag.Value.VisualElementRepositoryProvider.Value; } }

        public static IVisualizationProfileManager6 VisualizationProfileMgr { get { return s_bag.Value.VisualizationProfileMgrProvider.Value; } }

        public static IVisualizationStylesRepository VisualizationStylesRepository { get { return s_bag.Value.VisualizationStylesRepositoryProvider.Value; } }

        public static IXYChartConfigurator XYChartConfigurator { get { return s_bag.Value.XYChartConfiguratorProvider.Value; } }

        /// <summary>
        /// Keyed by type guid through the provider's TryCreate, with no null test on the provider
        /// itself.
        /// </summary>
        public static IAvailableHotkeysProvider TryCreateAvailableHotkeysProvider(System.Guid typeGuid) { return s_bag.Value.AnyAvailableHotkeysProviderProvider.TryCreate(typeGuid); }

        /// <summary>
        /// Returns null when the bag has no provider for target constraints, and otherwise returns
        /// the result of the provider's Create.
        /// </summary>
        public static IAvailableTargetConstraintsProvider TryCreateAvailableTargetConstraintsProvider() { return s_bag.Value.AvailableTargetConstraintsProviderProvider != null ? s_bag.Value.AvailableTargetConstraintsProviderProvider.Create() : default(IAvailableTargetConstraintsProvider); }

        /// <summary>
        /// Named Create but forwarded to TryCreate by guid, in the same way as
        /// CreateFontDownloadCreator and CreateVisualElemAdditionalCheck.
        /// </summary>
        public static IComplexElementInitializationProvider CreateComplexElementInitializationProvider(System.Guid typeGuid) { return s_bag.Value.AnyComplexElementInitializationProviderProvider.TryCreate(typeGuid); }

        /// <summary>The profile the program runs with (the plug-ins and the versions it demands of them).</summary>
        public static Core.Components.Profile Profile { get { return Core.Components.ComponentManager.Singleton.ActiveProfile; } }

        /// <summary>
        /// Unlike Profile just above, this goes through the bag and calls Create on the image pool
        /// factory provider every time.
        /// </summary>
        public static PELTELOR.ElreVia.Core.Objects.IObjectFactory CreateImagePoolFactory() { return s_bag.Value.ImagePoolFactoryProvider.Create(); }
    }
}
