/*
 * Gathers into one object the providers for the services and object types that the visual-object
 * code uses, and has the component model fill them in when an instance is built. The constructor
 * passes the instance and its runtime type to ComponentModel.Singleton.InjectDependencies, which
 * sets the attributed properties; their setters are private, so nothing else in the class assigns
 * them. Each property holds a provider rather than the service itself, with one exception, the
 * profile information. The attribute on a property decides the lookup: by the property's type
 * alone, by a GUID string, by any implementation, by all implementations, or by the active
 * profile. Properties flagged Shared are declared with the shared provider interfaces and the rest
 * with the plain ones; those flagged Optional may have no implementation behind them.
 */
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Commands;
using PELTELOR.ElreVia.Core.ComponentModel;
using PELTELOR.ElreVia.Core.Messages;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.Options;
using PELTELOR.ElreVia.ObjectManagerUtilities;
using PELTELOR.ElreVia.Core.Online;
using PELTELOR.ElreVia.Core.LanguageModel;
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
using PELTELOR.ElreVia.LibManObject;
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
    /// Contains dependencies that are injected via dependency injection
    /// </summary>
    class DependencyBag : IDependencyInjectable
    {
        /// <summary>
        /// Injection happens during construction, and the class has no other step that fills the
        /// properties. A bag is therefore ready to read as soon as it is created, and any failure
        /// inside InjectDependencies comes out of this constructor.
        /// </summary>
        public DependencyBag()
        {
            // GetType() gives the runtime type rather than typeof(DependencyBag), so if a derived
            // class adds attributed properties, that derived type is the one described to the
            // injector.
            ComponentModel.Singleton.InjectDependencies(this, GetType());
        }
        #region IDependencyInjectable Members
        /// <summary>
        /// Required by IDependencyInjectable and left empty. The bag only holds providers, so once
        /// they are set there is nothing to work out from them.
        /// </summary>
        public void InjectionComplete()
        {
        }
        #endregion


        /// <summary>
        /// InjectSingleInstance carries no GUID, so the property's interface type is the whole key
        /// for the lookup. Every entry in this first group is Shared and so is declared as
        /// ISharedSingleInstanceProvider; the provider type has to stay in step with the Shared
        /// flag.
        /// </summary>
        [InjectSingleInstance( Shared = true)]
        public ISharedSingleInstanceProvider<IEngine9> EngineProvider { get; private set; }

        [InjectSingleInstance( Shared = true)]
        public ISharedSingleInstanceProvider<IOptionStorage> OptionStorageProvider { get; private set; }

        [InjectSingleInstance( Shared = true)]
        public ISharedSingleInstanceProvider<IOnlineManager2> OnlineMgrProvider { get; private set; }

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<ILanguageModelManager21> LanguageModelMgrProvider { get; private set; }

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IObjectManager14> ObjectMgrProvider { get; private set; }

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<ITargetSettingsManager> TargetSettingsMgrProvider { get; private set; }

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IMessageServiceWithKeys> MessageServiceProvider { get; private set; }

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<ITargetSettingsProvider> TargetSettingsProviderProvider { get; private set; }
        
        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IRefactoringService> RefactoringServiceProvider { get; private set; }
        
        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<ILanguageModelUtilities2> LanguageModelUtilitiesProvider { get; private set; }

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IMessageStorage> MessageStorageProvider { get; private set; }

        /// <summary>
        /// The only entry in the first group flagged Optional. Code that reads this provider has to
        /// allow for no feature settings manager being available.
        /// </summary>
        [InjectSingleInstance(Shared = true, Optional = true )]
        public ISharedSingleInstanceProvider<IFeatureSettingsManager> FeatureSettingsMgrProvider { get; private set; }

        /// <summary>
        /// From here on, many properties are keyed by a GUID string instead of by type alone. Where
        /// two properties share an interface, the GUID is all that tells them apart. IArchiveReader
        /// is also requested under a different GUID by BinaryArchiveReaderProvider further down.
        /// </summary>
        [InjectSpecificInstance( "{786C81E3-E4AF-43b8-A8E3-C458229C1E85}")]
        public ISingleInstanceProvider<IArchiveReader> NewBinaryArchiveReaderProvider { get; private set; }
        
        /// <summary>
        /// The archive writers come in two forms: IArchiveWriter under one GUID here and
        /// IArchiveWriter3 under another on the next property. They are separate lookups, not one
        /// provider seen through two interfaces.
        /// </summary>
        [InjectSpecificInstance( "{0AC4FA61-B0F0-45ad-AC61-149FAA314427}")]
        public ISingleInstanceProvider<IArchiveWriter> NewBinaryArchiveWriterProvider { get; private set; }
        
        [InjectSpecificInstance( "{09F6E846-4A4C-42b7-A18A-FC6B591081D8}")]
        public ISingleInstanceProvider<IArchiveWriter3> BinaryArchiveWriterProvider { get; private set; }

        [InjectSpecificInstance( "{B383568C-993A-4E2E-9E63-DE47EB704BE9}")]
        public ISingleInstanceProvider<IVisualizationRenderer> OfflineVisualizationRendererProvider { get; private set; }

        /// <summary>
        /// This is the only property that holds a service object instead of a provider. The
        /// reference is set once during injection, and nothing here fetches it again later.
        /// </summary>
        [InjectActiveProfile]
        public IProfileInformation ProfileInformation { get; private set; }

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IVisualizationProfileManager6> VisualizationProfileMgrProvider { get; private set; }

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IVisualElementRepository> VisualElementRepositoryProvider { get; private set; }

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<ICompilerVersionManager6> CompilerVersionMgrProvider { get; private set; }

        /// <summary>
        /// IMessageCategory is requested under two GUIDs: here and as BuildMessageCategoryProvider
        /// further down. Both have the same type, so the compiler cannot catch a swap of the two
        /// GUID strings.
        /// </summary>
        [InjectSpecificInstance( "{8287E7E9-1EBD-4310-B0F8-4E70247E8C0E}", Shared = true)]
        public ISharedSingleInstanceProvider<IMessageCategory> VisualMessageCategoryProvider { get; private set; }
        
        /// <summary>
        /// Both alarm-related providers are Optional and not Shared. Callers must handle the case
        /// where no implementation exists for either GUID.
        /// </summary>
        [InjectSpecificInstance( "{7BCD4C55-FDB9-4143-8DC7-7E77FF1F8352}", Optional = true)]
        public ISingleInstanceProvider<IAlarmTableComplexElementDelegate2> AlarmTableComplexElementDelegateProvider { get; private set; }

        [InjectSpecificInstance( "{D533FF5C-8CCA-4962-8368-B37DFDA6E111}" , Optional = true)]
        public ISingleInstanceProvider<IAlarmManagerToolkit> AlarmManagerToolkitProvider { get; private set; }
        
        [InjectSpecificInstance( "{41892AE0-6612-4007-9931-DD544013765F}", Shared = true )]
        public ISharedSingleInstanceProvider<IObjectManagerUtilities3> ObjectManagerUtilitiesProvider { get; private set; }

        [InjectSpecificInstance("{b303f5ce-75ff-4668-a777-7da8debb449c}", Shared = true)]
        public ISharedSingleInstanceProvider<ILibraryPlaceholderResolution3> PlaceholderResolutionProvider { get; private set; }

        /// <summary>
        /// InjectAnyInstance names no GUID and yields an IAnyInstanceProvider. The implementation
        /// is therefore not pinned here, unlike the InjectSpecificInstance entries.
        /// </summary>
        [InjectAnyInstance]
        public IAnyInstanceProvider<IVisualElemAdditionalCheck> AnyVisualElemAdditionalCheckProvider { get; private set; }

        [InjectSpecificInstance("{9396B9A4-7FBE-41C6-A8AA-ACA7F0FDC04F}")]
        public ISingleInstanceProvider<IVisualSourcePosition2> VisualSourcePositionProvider { get; private set; }
        
        [InjectSpecificInstance("{09042DCE-016A-4E51-AD46-BF1D9859039B}")]
        public ISingleInstanceProvider<ITypeNodeExpressionGenerator> ExpressionGeneratorProvider { get; private set; }
        
        /// <summary>
        /// The interface type is written with a partial namespace qualifier. It resolves through
        /// the enclosing PELTELOR.ElreVia namespace to the OnlineExpressionInterpreter namespace
        /// imported above.
        /// </summary>
        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<OnlineExpressionInterpreter.IOnlineExpressionInterpreter2> OnlineExpressionInterpreterProvider { get; private set; }

        [InjectSpecificInstance("{2D9B075C-3559-46f3-A808-85B34D288459}")]
        public ISingleInstanceProvider<IVisualisationFactory> VisualisationFactoryProvider { get; private set; }
        
        /// <summary>
        /// This is an any-instance lookup for complex element initialization providers, chosen by
        /// interface rather than fixed by a GUID.
        /// </summary>
        [InjectAnyInstance]
        public IAnyInstanceProvider<IComplexElementInitializationProvider> AnyComplexElementInitializationProviderProvider { get; private set; }

        /// <summary>
        /// This property and the next one use the same GUID. This one is not Shared, is Optional
        /// and uses ITableComplexElementDelegate3. The next one is Shared, is required and uses the
        /// base ITableComplexElementDelegate. Changing one GUID without the other would send them
        /// to different registrations.
        /// </summary>
        [InjectSpecificInstance("{7BCF1132-711F-4482-B2EE-8362AFE0CA49}", Optional = true)]
        public ISingleInstanceProvider<ITableComplexElementDelegate3> TableComplexElementDelegateProvider { get; private set; }
        
        /// <summary>
        /// The shared, non-optional form of the table delegate lookup above. It must be declared as
        /// ISharedSingleInstanceProvider because Shared is set.
        /// </summary>
        [InjectSpecificInstance("{7BCF1132-711F-4482-B2EE-8362AFE0CA49}", Shared = true)]
        public ISharedSingleInstanceProvider<ITableComplexElementDelegate> SharedTableComplexElementDelegateProvider { get; private set; }
        
        [InjectSpecificInstance( "{A5C89243-982C-48A0-A732-871B6E664B87}", Shared = true )]
        public ISharedSingleInstanceProvider<IApplicationConfigurationEvaluator> ApplicationConfigurationEvaluatorProvider { get; private set; }

        [InjectSpecificInstance("{352C5672-4B3F-4768-A3F9-C114027F5870}", Shared = true)]
        public ISharedSingleInstanceProvider<IParamHelper> ParamHelperProvider { get; private set; }

        [InjectSpecificInstance("{DF6123DF-B1B6-4A36-A150-C6E6EFF886A8}", Shared = true)]
        public ISharedSingleInstanceProvider<IEditorPositionCalculator> EditorPositionCalculatorProvider { get; private set; }

        [InjectSpecificInstance("{B383568C-993A-4E2E-9E63-DE47EB704BE9}", Shared = true)]
        public ISharedSingleInstanceProvider<IVisuUsageChecker> VisuUsageCheckerProvider { get; private set; }

        /// <summary>
        /// IVisualObjectSearchAlgorithms2 is requested three times. The GUID here appears twice,
        /// once Shared and once not, and the third property uses a different GUID. The property
        /// name is the only thing in calling code that shows which of the three it gets.
        /// </summary>
        [InjectSpecificInstance("{BDF35711-9D78-4929-A9B3-FBEA729D6915}", Shared = true)]
        public ISharedSingleInstanceProvider<IVisualObjectSearchAlgorithms2> SharedCachingVisualizationAlgorithmHelperProvider { get; private set; }

        /// <summary>
        /// Same GUID as the shared property just above, but without Shared, so it is declared as a
        /// plain ISingleInstanceProvider.
        /// </summary>
        [InjectSpecificInstance("{BDF35711-9D78-4929-A9B3-FBEA729D6915}")]
        public ISingleInstanceProvider<IVisualObjectSearchAlgorithms2>       CachingVisualizationAlgorithmHelperProvider { get; private set; }

        /// <summary>
        /// Same interface as the two properties above but a different GUID, so it is a separate
        /// implementation lookup, not a shared or per-call view of the caching helper.
        /// </summary>
        [InjectSpecificInstance("{E45135BE-7B83-4d53-99D7-9685403410C6}")]
        public ISingleInstanceProvider<IVisualObjectSearchAlgorithms2>       CompatibilityCachingVisualizationAlgorithmHelperProvider { get; private set; }

        [InjectSpecificInstance("{9FA073FA-1519-4c3e-9695-624712FC4C88}")]
        public ISingleInstanceProvider<IImagePoolSearcher2> ImagePoolSearcherProvider { get; private set; }

        [InjectSpecificInstance("{08C77AF1-81AE-481c-A350-839D6B136966}")]
        public ISingleInstanceProvider<IStyleEntriesVisualElementAttributesEvaluator> StyleEntriesVisualElementAttributesEvaluatorProvider { get; private set; }

        [InjectSpecificInstance("{7124FF99-556F-4800-8928-EDE4382006C8}")]
        public ISingleInstanceProvider<IVisualInformationService2> VisualInformationServiceProvider { get; private set; }

        [InjectSpecificInstance("{417E3EB5-BBB3-410a-82BD-3FB019091184}")]
        public ISingleInstanceProvider<IVisualElementPainter7> VisualElementPainterProvider { get; private set; }

        [InjectSpecificInstance("{E9944537-8140-42d4-AEA4-CE359EE646D6}")]
        public ISingleInstanceProvider<IFlatVisualElementList> FlatVisualElementListProvider { get; private set; }

        [InjectSpecificInstance("{F285C9A3-7019-446b-B98C-CCEC3A0AF8FA}")]
        public ISingleInstanceProvider<IVisualElemList> VisualElemListProvider { get; private set; }

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IDeviceManager> DeviceMgrProvider { get; private set; }

        [InjectSpecificInstance("{3FD0BDD1-F4C3-4E69-B5F6-1C9DE5476845}")]
        public ISingleInstanceProvider<IGlobalTextListSearcher> GlobalTextListSearcherProvider { get; private set; }

        /// <summary>
        /// Both Optional and Shared. The command provider may have nothing behind it, so code that
        /// runs the command needs to check for that case first.
        /// </summary>
        [InjectSpecificInstance("{071B20A3-CD40-446D-896D-857833E0E46C}", Optional = true, Shared = true)]
        public ISharedSingleInstanceProvider<IStandardCommand> UpdateFrameParametersInAllVisualizationsCommandProvider { get; private set; }

        [InjectSpecificInstance("{97F48D64-A2A3-4856-B640-75C046E37EA9}", Shared = true)]
        public ISharedSingleInstanceProvider<IMessageCategory> BuildMessageCategoryProvider { get; private set; }
        
        /// <summary>
        /// IObjectFactory is requested under five different GUIDs: data server, device, data
        /// source, library manager and image pool. Each factory is identified only by its GUID
        /// string, and all five have the same property type, so a wrong GUID would still compile.
        /// </summary>
        [InjectSpecificInstance("{DB30C58B-E0EC-4695-A283-200CFDFC465C}")]
        public ISingleInstanceProvider<IObjectFactory> DataServerObjectFactoryProvider { get; private set; }

        [InjectSpecificInstance("{AE1DE277-A207-4a28-9EFB-456C06BD52F3}")]
        public ISingleInstanceProvider<ITaskConfigObject> TaskConfigObjectProvider { get; private set; }

        [InjectSpecificInstance("{24568A24-C491-472c-A21F-EE5D33859FAB}")]
        public ISingleInstanceProvider<IBuildProperty3> BuildPropertyProvider { get; private set; }

        /// <summary>
        /// This is another IObjectFactory that differs from the data server factory only by its
        /// GUID.
        /// </summary>
        [InjectSpecificInstance("{84d12aa5-3225-473b-9df6-18af40889bdf}")]
        public ISingleInstanceProvider<IObjectFactory> DeviceObjectFactoryProvider { get; private set; }
        
        /// <summary>
        /// Optional, so the name-GUID object provider may be missing at run time.
        /// </summary>
        [InjectSpecificInstance("{289D3E01-52C3-479d-B6DD-583809FA4592}", Optional = true)]
        public ISingleInstanceProvider<INameGuidObject> NameGuidObjectProvider { get; private set; }

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<ILibraryResolver> LibraryResolverProvider { get; private set; }

        [InjectSpecificInstance("{77CEACC8-0846-449f-9068-5D5859DC3AEF}")]
        public ISingleInstanceProvider<IObjectFactory> DataSourceObjectFactoryProvider { get; private set; }

        [InjectSpecificInstance("{2E14C805-0529-4776-A96F-EC7446113CB4}")]
        public ISingleInstanceProvider<ITaskConfigUtilities> TaskConfigUtilitiesProvider { get; private set; }

        [InjectSpecificInstance("{0D8EDE18-D6B2-4ca1-B541-41D7623886A8}")]
        public ISingleInstanceProvider<IObjectFactory> LibManObjectFactoryProvider { get; private set; }

        [InjectSpecificInstance("{393E8279-4352-49C8-BC4C-3007620081DA}")]
        public ISingleInstanceProvider<IVisualObjectIdentification> VisualObjectIdentificationProvider { get; private set; }

        [InjectSpecificInstance("{6F9DAC99-8DE1-4efc-8465-68AC443B7D08}")]
        public ISingleInstanceProvider<IPOUObject> POUObjectProvider { get; private set; }

        [InjectSpecificInstance("{3B83B776-FB25-43b8-99F2-3C507C9143FC}")]
        public ISingleInstanceProvider<ISTImplementationObject> STImplementationObjectProvider { get; private set; }

        /// <summary>
        /// This is an any-instance lookup for hotkey providers, keyed by interface alone.
        /// </summary>
        [InjectAnyInstance]
        public IAnyInstanceProvider<IAvailableHotkeysProvider> AnyAvailableHotkeysProviderProvider { get; private set; }

        [InjectSpecificInstance("{3CE8BC11-BA9F-4BE6-831B-D41EFA3289A1}")]
        public ISingleInstanceProvider<ISingleLanguageFont> SingleLanguageFontProvider { get; private set; }

        [InjectSpecificInstance("{46B78F02-D871-41DF-A993-382AFF8FC20C}", Shared = true)]
        public ISharedSingleInstanceProvider<ICrossReferenceService2> CrossReferenceServiceProvider { get; private set; }
        
        [InjectSpecificInstance("{394FA7D9-6F2F-4cd0-8FC5-6C3F0BBF1344}")]
        public ISingleInstanceProvider<IObjectFactory> ImagePoolFactoryProvider { get; private set; }
        
        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IUserManagement> UserManagementProvider { get; private set; }

        [InjectSpecificInstance("{A67E96C6-3FD3-4d25-A9FF-723C6B2F78CB}")]
        public ISingleInstanceProvider<IImagePoolObjectProperty> ImagePoolObjectPropertyProvider { get; private set; }
        
        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IVisualizationStylesRepository> VisualizationStylesRepositoryProvider { get; private set; }

        [InjectSpecificInstance("{7E7C31CB-C794-49bf-9B2C-A600D0E832E8}", Shared = true)]
        public ISharedSingleInstanceProvider<IStyleUtilities3> StyleUtilitiesProvider { get; private set; }
        
        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IDeviceRepository> DeviceRepositoryProvider { get; private set; }

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<ISimulationManager> SimulationMgrProvider { get; private set; }
        
        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<ILibraryLoader8> LibraryLoaderProvider { get; private set; }

        [InjectSpecificInstance("{2846AD45-4AB1-4511-8FB7-FA0376C588D6}", Shared = true)]
        public ISharedSingleInstanceProvider<IManagedLibraryManager> ManagedLibraryMgrProvider { get; private set; }

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<ISVGFileInfoCache> SVGFileInfoCacheProvider { get; private set; }

        /// <summary>
        /// Placeholder resolution is taken two ways. PlaceholderResolutionProvider is a shared,
        /// GUID-keyed lookup of ILibraryPlaceholderResolution3, and this one is an any-instance
        /// lookup of the base ILibraryPlaceholderResolution.
        /// </summary>
        [InjectAnyInstance]
        public IAnyInstanceProvider<ILibraryPlaceholderResolution> AnyLibraryPlaceholderResolutionProvider { get; private set; }
        
        /// <summary>
        /// Both type node collector properties use ITypeNodeCollector3 under different GUIDs. Only
        /// the GUID separates the checks-only collector from the complete one.
        /// </summary>
        [InjectSpecificInstance("{CDDC583D-C964-4a83-9F3E-F2367251511C}")]
        public ISingleInstanceProvider<ITypeNodeCollector3> TypeNodeCollectorChecksOnlyProvider { get; private set; }
        
        /// <summary>
        /// This is the complete collector, which differs from the checks-only one above only by its
        /// GUID string.
        /// </summary>
        [InjectSpecificInstance("{A7420CE9-92D6-4820-9FFB-7546130B34A7}")]
        public ISingleInstanceProvider<ITypeNodeCollector3> TypeNodeCollectorCompleteProvider { get; private set; }

        [InjectSpecificInstance("{CDCCF494-F482-4413-AE9F-9A3C842A0E8C}")]
        public ISingleInstanceProvider<IVisualisationFactoryCreateArgumentsBuilder2> VisualisationFactoryCreateArgumentsBuilderProvider { get; private set; }
        
        [InjectSpecificInstance("{E8C08507-531D-4659-96E6-BB46C8E8AD81}")]
        public ISingleInstanceProvider<IDynamicArrayProcessorDelegate> DynamicArrayProcessorDelegateProvider { get; private set; }

        [InjectSpecificInstance("{560CFF22-3AAB-4707-853D-91B6D702C666}")]
        public ISingleInstanceProvider<ILoginService> LoginServiceProvider { get; private set; }

        [InjectSpecificInstance("{F3878285-8E4F-490b-BB1B-9ACBB7EB04DB}")]
        public ISingleInstanceProvider<ITextDocument> TextDocumentProvider { get; private set; }

        /// <summary>
        /// This is an any-instance lookup for complex property change listeners, so no single
        /// implementation is fixed here.
        /// </summary>
        [InjectAnyInstance]
        public IAnyInstanceProvider<IComplexPropertyChangeListener> AnyComplexPropertyChangeListenerProvider { get; private set; }

        /// <summary>
        /// InjectMultipleInstances yields a shared multiple-instances provider instead of a
        /// single-instance one. Because it is Optional, the set of converters may be empty.
        /// </summary>
        [InjectMultipleInstances(Optional = true, Shared = true)]
        public ISharedMultipleInstancesProvider<ILanguageModelConverter> LanguageModelConvertersProvider { get; private set; }

        [InjectSpecificInstance("{F1A7C401-B0C5-42EC-993A-FE48F4235864}")]
        public ISingleInstanceProvider<IVisuUserManagement> VisuUserManagementProvider { get; private set; }

        [InjectSpecificInstance("{53BEDEE5-32E6-4127-837A-89C02350C914}", Optional = true)]
        public ISingleInstanceProvider<IWebVisuXmlGeneratorHelper> WebVisuXmlGeneratorHelperProvider { get; private set; }

        [InjectSpecificInstance("{45B724B3-D433-4D3D-BD0D-71042292ED0B}", Shared = true)]
        public ISharedSingleInstanceProvider<IVisualInterfaceService> VisualInterfaceServiceProvider { get; private set; }
        
        [InjectSpecificInstance("{876460A4-9BF4-4183-8522-465ACAD3BC37}")]
        public ISingleInstanceProvider<ITextlistCollector> TextlistCollectorProvider { get; private set; }

        [InjectSpecificInstance("{67EAB42D-DE50-4124-9CAC-CDF1E1765924}")]
        public ISingleInstanceProvider<IVisualObjectWrapper> VisualObjectWrapperProvider { get; private set; }
        
        [InjectSpecificInstance("{4B6F4F48-6C5A-4BF1-817B-F9609B590417}")]
        public ISingleInstanceProvider<ISingleFontAndRangeInfo> SingleFontAndRangeInfoProvider { get; private set; }

        [InjectSpecificInstance("{FC8B73D5-D39C-4626-A6F4-92AFBE1CC16C}")]
        public ISingleInstanceProvider<IFontDownloadInfo> FontDownloadInfoProvider { get; private set; }

        [InjectSpecificInstance("{852EFE54-CFCC-477C-985E-179EB4452B38}")]
        public ISingleInstanceProvider<IFontDownloadInfoSet> FontDownloadInfoSetProvider { get; private set; }

        /// <summary>
        /// This is an any-instance lookup for font download data creators. The single font, font
        /// download info and font download info set entries just above it are instead pinned by
        /// GUID.
        /// </summary>
        [InjectAnyInstance]
        public IAnyInstanceProvider<IFontDownloadDataCreator> AnyFontDownloadCreatorProvider { get; private set; }

        /// <summary>
        /// This is the second IArchiveReader lookup. Its GUID differs from
        /// NewBinaryArchiveReaderProvider, so the two readers are separate implementations with the
        /// same type.
        /// </summary>
        [InjectSpecificInstance("{FC219EFA-AD09-425e-9F61-DD7D291245D0}")]
        public ISingleInstanceProvider<IArchiveReader> BinaryArchiveReaderProvider { get; private set; }

        [InjectSpecificInstance("{53494E0C-D7F0-4C55-98DF-D4005C12C4D8}")]
        public ISingleInstanceProvider<ITargetVisuLight> TargetVisuLightProvider { get; private set; }

        [InjectSpecificInstance("{62DF9C81-797C-415E-8A21-3E5BDF5D8BBB}")]
        public ISingleInstanceProvider<IComplexInputsVariableSearcher> ComplexInputsVariableSearcherProvider { get; private set; }

        /// <summary>
        /// Like the language model converters, this is an optional, shared lookup of all
        /// implementations. An empty set of hidden object adorners is therefore possible.
        /// </summary>
        [InjectMultipleInstances(Shared = true, Optional = true)]
        public ISharedMultipleInstancesProvider<IHiddenObjectAdorner> HiddenObjectAdornersProvider { get; private set; }

        /// <summary>
        /// Optional and not Shared, so the trend recording object provider may be missing.
        /// </summary>
        [InjectSpecificInstance("{abf325da-edef-4010-9b49-0de4ec1bb653}", Optional = true)]
        public ISingleInstanceProvider<ITrendRecordingObject2> TrendRecordingObjectProvider { get; private set; }

        [InjectSpecificInstance("{1FE8715E-840B-44A3-A057-EA1CF1969F79}", Shared = true)]
        public ISharedSingleInstanceProvider<ICommandReaderUtility> CommandReaderUtilityProvider { get; private set; }

        [InjectSpecificInstance("{76977435-65DE-41D9-86CB-800B7FE1B37D}")]
        public ISingleInstanceProvider<IRectangularShape> RectangularShapeProvider { get; private set; }

        [InjectSpecificInstance("{639B491F-5557-464c-AF91-1471BAC9F549}")]
        public ISingleInstanceProvider<IApplicationObject> ApplicationObjectProvider { get; private set; }


        /// <summary>
        /// Shared, so it is declared as ISharedSingleInstanceProvider, in step with the flag on the
        /// attribute.
        /// </summary>
        [InjectSpecificInstance("{5ad43649-7a58-4136-9d10-e30374e5b9c5}",Shared = true)]
        public ISharedSingleInstanceProvider<ITokenBasedReplacer> TokenBasedReplacerProvider { get; private set; }


        [InjectSpecificInstance("{B6C02CF5-B1A8-4F25-AA33-5EFB7246F7FA}")]
        public ISingleInstanceProvider<IExpressionFinder> ExpressionFinderProvider { get; private set; }

        /// <summary>
        /// This is a separate GUID-keyed lookup of IVisuUsageCheckerCached, distinct from the
        /// shared IVisuUsageChecker provider earlier in the class.
        /// </summary>
        [InjectSpecificInstance("{401EF2AD-CA9C-4E27-BE09-4645EAC17002}")]
        public ISingleInstanceProvider<IVisuUsageCheckerCached> VisuUsageCheckerCachedProvider { get; private set; }


        /// <summary>
        /// This lookup is not Shared and is keyed by its own GUID, so it is declared as a plain
        /// ISingleInstanceProvider.
        /// </summary>
        [InjectSpecificInstance("{0B15AAB9-6B65-4269-8359-34B861D0DE48}")]
        public ISingleInstanceProvider<IStyleElementImageUtilities> StyleElemImageUtilProvider { get; private set; }

        /// <summary>
        /// Shared and keyed by GUID, so the XY chart configurator provider uses the shared provider
        /// interface.
        /// </summary>
        [InjectSpecificInstance("{496BBC16-A4E8-4C6B-8ABB-0EF8466E43CA}", Shared = true)]
        public ISharedSingleInstanceProvider<IXYChartConfigurator> XYChartConfiguratorProvider { get; private set; }

        [InjectSpecificInstance("{41892ae0-6612-4007-9931-dd544013765f}", Shared = true)]
        public ISharedSingleInstanceProvider<IObjectManagerUtilities3> ObjectMgrUtilitiesProvider { get; private set; }




        /// <summary>The provider of what the target's visualisation supports, under the GUID the visual editor takes it by.</summary>
        [InjectSpecificInstance("{2DC330B9-029D-4EEE-98FD-3E4037CDD3BF}", Optional = true)]
        public ISingleInstanceProvider<IAvailableTargetConstraintsProvider> AvailableTargetConstraintsProviderProvider { get; private set; }
    }
}
