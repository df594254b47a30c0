/*
 * Gives the visualization element code one static entry point to the host services it needs, and
 * holds the localized messages it reports. Every APEnvironment member goes through s_bag, whose
 * DependencyBag is built on first use. Its constructor hands the bag to the component model
 * singleton, which injects the provider properties described by their attributes, either by shared
 * single instance or by the GUID given in the attribute. Shared providers are exposed as
 * properties reading Value, and the others as methods calling Create.
 * StringsVisuElementImplementationExtensions looks up each message by key through one cached
 * ResourceManager and an optional Culture override.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using System.Diagnostics.CodeAnalysis;

using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.ComponentModel;
using PELTELOR.ElreVia.VisuGenerated;
using PELTELOR.ElreVia.Core.Online;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.OnlineExpressionInterpreter;
using PELTELOR.ElreVia.AlarmConfigurationObjects;
using PELTELOR.ElreVia.ObjectManagerUtilities;
using PELTELOR.ElreVia.VisuInterfaceExtensions.Trace;
using PELTELOR.ElreVia.VisuInterfaceExtensions.AlarmTable;
using PELTELOR.ElreVia.DeviceObject;
using PELTELOR.ElreVia.LanguageModelUtilities;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.TextList;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.VisuInterfaceExtensions.XYChart;
using PELTELOR.ElreVia.TrendRecordingObjects;
using ITraceMgrVariable = PELTELOR.ElreVia.Core.Online.ITraceMgrVariable;
using ITraceMgrPacket = PELTELOR.ElreVia.Core.Online.ITraceMgrPacket;

#region Plugin

namespace PELTELOR.ElreVia.VisuElementImplementationExtensions
{
	#region APEnvironment

	/// <summary>
	/// Static facade over the lazily built DependencyBag. No member stores a service of its own, so
	/// every call reads the provider held in the bag again.
	/// </summary>
	static class APEnvironment
	{
		#region Dependency injection

		/// <summary>
		/// Calls the provider's Create each time instead of keeping what it returns, so holding on
		/// to one object across uses is up to the caller. The same applies to every Create method
		/// below.
		/// </summary>
		public static IRequiredExternalMethods3 CreateRequiredExternalMethods() { return s_bag.Value.RequiredExternalMethodsProvider.Create(); }
		/// <summary>
		/// Shared providers are read through Value. The first touch of this or any other member
		/// forces s_bag to build the DependencyBag, which runs the whole injection before any
		/// service is returned.
		/// </summary>
		public static IOnlineManager OnlineMgr { get { return s_bag.Value.OnlineMgrProvider.Value; } }
		public static IOnlineExpressionInterpreter OnlineExpressionInterpreter { get { return s_bag.Value.OnlineExpressionInterpreterProvider.Value; } }
		
		public static IAlarmManagerToolkit CreateAlarmMgrToolkit() { return s_bag.Value.AlarmMgrToolkitProvider.Create(); }
		/// <summary>
		/// The provider is declared for IObjectManagerUtilities3, but this property hands it out as
		/// IObjectManagerUtilities, the interface it converts to implicitly. Callers that need the
		/// members of the numbered interface must cast the result.
		/// </summary>
		public static IObjectManagerUtilities ObjectMgrUtilities { get { return s_bag.Value.ObjectMgrUtilitiesProvider.Value; } }
		public static IObjectManager ObjectMgr { get { return s_bag.Value.ObjectMgrProvider.Value; } }

		public static IPlotLib CreatePlotlib() { return s_bag.Value.PlotlibProvider.Create(); }
		public static IAlarmManagerServiceClient2 CreateAlarmMgrServiceClient() { return s_bag.Value.AlarmMgrServiceClientProvider.Create(); }
		public static ITraceComplexElementCallDelegate CreateTraceComplexElementCallDelegate() { return s_bag.Value.TraceComplexElementCallDelegateProvider.Create(); }

		public static IParamHelper ParamHelper { get { return s_bag.Value.ParamHelperProvider.Value; } }
		public static ITokenBasedReplacer TokenBasedReplacer { get { return s_bag.Value.TokenBasedReplacerProvider.Value; } }
		public static ILanguageModelUtilities LanguageModelUtilities { get { return s_bag.Value.LanguageModelUtilitiesProvider.Value; } }
		public static ITraceMgrVariable CreateTraceMgrVariable() { return s_bag.Value.TraceMgrVariableProvider.Create(); }
		public static ITableComplexElementDelegate4 CreateTableComplexElementDelegate() { return s_bag.Value.TableComplexElementDelegateProvider.Create(); }
		public static IAlarmTableComplexElementDelegate CreateAlarmTableComplexElementDelegate() { return s_bag.Value.AlarmTableComplexElementDelegateProvider.Create(); }
		
		public static ITraceMgrPacket CreateTraceMgrPacket() { return s_bag.Value.TraceMgrPacketProvider.Create(); }
		public static IGlobalTextListSearcher CreateGlobalTextListSearcher() { return s_bag.Value.GlobalTextListSearcherProvider.Create(); }
		public static IEngine Engine { get { return s_bag.Value.EngineProvider.Value; } }
		public static ILanguageModelManager9 LanguageModelMgr { get { return s_bag.Value.LanguageModelMgrProvider.Value; } }
		public static ICompilerVersionManager6 CompilerVersionMgr { get { return s_bag.Value.CompilerVersionMgrProvider.Value; } }

		/// <summary>
		/// Backed by the only injection in DependencyBag marked Optional = true. Code using this
		/// method should allow for the trend recording component not being present.
		/// </summary>
		public static ITrendRecordingObject2 TryCreateTrendRecordingObject() { return s_bag.Value.TrendRecordingObjectProvider.Create(); }

		public static IXYChartElementInitialization CreateXYChartElementInitialization() { return s_bag.Value.XYChartElementInitializationProvider.Create(); }

		/// <summary>
		/// Lazy with a factory and no mode argument uses thread-safe publication, so only one
		/// DependencyBag is ever built even under concurrent first calls. If the constructor
		/// throws, Lazy caches that exception and every later access through any APEnvironment
		/// member rethrows it.
		/// </summary>
		static System.Lazy<DependencyBag> s_bag = new System.Lazy<DependencyBag>(() => new DependencyBag());

		#endregion

	} // APEnvironment

	/// <summary>
	/// Holds one provider property per service that APEnvironment exposes. No code in this class
	/// assigns them. The private setters leave that to the InjectDependencies call in the
	/// constructor, driven by the attribute on each property.
	/// </summary>
	class DependencyBag : IDependencyInjectable
	{
		public DependencyBag()
		{
			// Injection runs inside the constructor, so the providers are already in place when
			// Lazy hands the bag to APEnvironment. GetType() passes the runtime type whose
			// attributed properties are to be processed.
			PELTELOR.ElreVia.Core.ComponentModel.ComponentModel.Singleton.InjectDependencies(this, GetType());
		}

		/// <exclude/>
		public void InjectionComplete()
		{
		}
		
		/// <summary>
		/// InjectSpecificInstance picks the implementation by the GUID string. Without Shared the
		/// property is an ISingleInstanceProvider, which APEnvironment reaches only through Create.
		/// </summary>
		[InjectSpecificInstance("{6e8a09ac-ad1d-4366-baab-704271ba8de7}")]
		public ISingleInstanceProvider<IRequiredExternalMethods3> RequiredExternalMethodsProvider { get; private set; }

		/// <summary>
		/// In this class each property whose attribute sets Shared = true is an
		/// ISharedSingleInstanceProvider, and each of those is read through Value in APEnvironment.
		/// The attribute setting and the provider type have to be changed together.
		/// </summary>
		[InjectSingleInstance(Shared = true)]
		public ISharedSingleInstanceProvider<IOnlineManager> OnlineMgrProvider { get; private set; }

		[InjectSingleInstance(Shared = true)]
		public ISharedSingleInstanceProvider<IOnlineExpressionInterpreter> OnlineExpressionInterpreterProvider { get; private set; }

		[InjectSpecificInstance("{d533ff5c-8cca-4962-8368-b37dfda6e111}")]
		public ISingleInstanceProvider<IAlarmManagerToolkit> AlarmMgrToolkitProvider { get; private set; }

		/// <summary>
		/// Combines both forms: the GUID selects the implementation and Shared = true makes it a
		/// shared provider. ParamHelperProvider and TokenBasedReplacerProvider are declared the
		/// same way.
		/// </summary>
		[InjectSpecificInstance("{41892ae0-6612-4007-9931-dd544013765f}", Shared = true)]
		public ISharedSingleInstanceProvider<IObjectManagerUtilities3> ObjectMgrUtilitiesProvider { get; private set; }

		[InjectSingleInstance(Shared = true)]
		public ISharedSingleInstanceProvider<IObjectManager> ObjectMgrProvider { get; private set; }

		[InjectSpecificInstance("{e18b8a7c-a226-4818-8776-c974a197e1d0}")]
		public ISingleInstanceProvider<IPlotLib> PlotlibProvider { get; private set; }

		[InjectSpecificInstance("{aeb31d26-0885-4732-b22b-8a700e111015}")]
		public ISingleInstanceProvider<IAlarmManagerServiceClient2> AlarmMgrServiceClientProvider { get; private set; }

		[InjectSpecificInstance("{33a9f00f-4c4b-40f8-a4d1-8f3bebd53d88}")]
		public ISingleInstanceProvider<ITraceComplexElementCallDelegate> TraceComplexElementCallDelegateProvider { get; private set; }

		[InjectSpecificInstance("{352c5672-4b3f-4768-a3f9-c114027f5870}", Shared = true)]
		public ISharedSingleInstanceProvider<IParamHelper> ParamHelperProvider { get; private set; }

		[InjectSpecificInstance("{5ad43649-7a58-4136-9d10-e30374e5b9c5}", Shared = true)]
		public ISharedSingleInstanceProvider<ITokenBasedReplacer> TokenBasedReplacerProvider { get; private set; }

		[InjectSingleInstance(Shared = true)]
		public ISharedSingleInstanceProvider<ILanguageModelUtilities> LanguageModelUtilitiesProvider { get; private set; }

		[InjectSpecificInstance("{0eb41098-5220-4127-8787-fe04d49c366b}")]
		public ISingleInstanceProvider<ITraceMgrVariable> TraceMgrVariableProvider { get; private set; }

		[InjectSpecificInstance("{7bcf1132-711f-4482-b2ee-8362afe0ca49}")]
		public ISingleInstanceProvider<ITableComplexElementDelegate4> TableComplexElementDelegateProvider { get; private set; }

		[InjectSpecificInstance("{7bcd4c55-fdb9-4143-8dc7-7e77ff1f8352}")]
		public ISingleInstanceProvider<IAlarmTableComplexElementDelegate> AlarmTableComplexElementDelegateProvider { get; private set; }

		[InjectSpecificInstance("{fee3662d-4a4f-4476-a66f-bbab4723d827}")]
		public ISingleInstanceProvider<ITraceMgrPacket> TraceMgrPacketProvider { get; private set; }

		[InjectSpecificInstance("{3fd0bdd1-f4c3-4e69-b5f6-1c9de5476845}")]
		public ISingleInstanceProvider<IGlobalTextListSearcher> GlobalTextListSearcherProvider { get; private set; }

		[InjectSingleInstance(Shared = true)]
		public ISharedSingleInstanceProvider<IEngine> EngineProvider { get; private set; }

		[InjectSingleInstance(Shared = true)]
		public ISharedSingleInstanceProvider<ILanguageModelManager9> LanguageModelMgrProvider { get; private set; }

		[InjectSingleInstance(Shared = true)]
		public ISharedSingleInstanceProvider<ICompilerVersionManager6> CompilerVersionMgrProvider { get; private set; }

		/// <summary>
		/// Optional = true is set here and nowhere else in this class. Every other provider is
		/// injected without that flag.
		/// </summary>
		[InjectSpecificInstance("{abf325da-edef-4010-9b49-0de4ec1bb653}", Optional = true)]
		public ISingleInstanceProvider<ITrendRecordingObject2> TrendRecordingObjectProvider { get; private set; }

		[InjectSpecificInstance("{C387B6E6-5FD2-4468-875D-03B5F0D6947A}")]
		public ISingleInstanceProvider<IXYChartElementInitialization> XYChartElementInitializationProvider { get; private set; }

	}

	#endregion

} // PELTELOR.ElreVia.VisuElementImplementationExtensions

#endregion

namespace PELTELOR.ElreVia.VisuElementImplementationExtensions
{
	using System;

	/// <summary>
	///   A strongly-typed resource class, for looking up localized strings, etc.
	/// </summary>
	// This class was auto-generated by the StronglyTypedResourceBuilder
	// class via a tool like ResGen or Visual Studio.
	// To add or remove a member, edit your .ResX file then rerun ResGen
	// with the /str option, or rebuild your VS project.
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	internal class StringsVisuElementImplementationExtensions {
		
		/// <summary>
		/// Stays null until the ResourceManager getter first runs, then is reused for every lookup.
		/// </summary>
		private static global::System.Resources.ResourceManager resourceMan;
		
		/// <summary>
		/// Null unless Culture is set. With a null culture, ResourceManager.GetString resolves
		/// against the current thread's CurrentUICulture.
		/// </summary>
		private static global::System.Globalization.CultureInfo resourceCulture;
		
		/// <summary>
		/// The constructor is internal and never called here, because every member of this class is
		/// static.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		internal StringsVisuElementImplementationExtensions() {
		}
		
		/// <summary>
		///   Returns the cached ResourceManager instance used by this class.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager {
			get {
				// The null check takes no lock, so concurrent first reads may each build a
				// ResourceManager. Whichever assignment lands last is kept, and all of them read
				// the same resources.
				if (object.ReferenceEquals(resourceMan, null)) {
					// The base name must match the name of the embedded .resources in this
					// assembly. If it doesn't, the first GetString throws
					// MissingManifestResourceException instead of returning text.
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("_3S.ElreVia.VisuElementImplementationExtensions.StringsVisuElementImplementa" +
							"tionExtensions", typeof(StringsVisuElementImplementationExtensions).Assembly);
					// The instance is built in a local and assigned only once complete, so the
					// field never holds a partly constructed value.
					resourceMan = temp;
				}
				return resourceMan;
			}
		}
		
		/// <summary>
		///   Overrides the current thread's CurrentUICulture property for all
		///   resource lookups using this strongly typed resource class.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Globalization.CultureInfo Culture {
			get {
				return resourceCulture;
			}
			// The field is static, so a culture set here applies to every later lookup on every
			// thread, not just the caller's.
			set {
				resourceCulture = value;
			}
		}
		
		/// <summary>
		/// Each message property reads its text by a key that repeats the property name exactly,
		/// passing the Culture override. GetString returns null when the key exists in neither the
		/// culture-specific nor the neutral resources.
		/// </summary>
		internal static string AlarmClassNotFound_Error {
			get {
				return ResourceManager.GetString("AlarmClassNotFound_Error", resourceCulture);
			}
		}
		
		/// <summary>
		/// A separate key with its own text in the resources, not a fallback for
		/// AlarmClassNotFound_Error.
		/// </summary>
		internal static string AlarmClassNotFound_Error1 {
			get {
				return ResourceManager.GetString("AlarmClassNotFound_Error1", resourceCulture);
			}
		}
		
		internal static string AlarmGroupNotFound_Error {
			get {
				return ResourceManager.GetString("AlarmGroupNotFound_Error", resourceCulture);
			}
		}
		
		internal static string ArrayTypeMismatch_Error {
			get {
				return ResourceManager.GetString("ArrayTypeMismatch_Error", resourceCulture);
			}
		}
		
		internal static string InvalidMessagePlaceholder_Error {
			get {
				return ResourceManager.GetString("InvalidMessagePlaceholder_Error", resourceCulture);
			}
		}
		
		/// <summary>
		/// Reads a different key from InvalidMessagePlaceholder_Error, so the two entries are
		/// maintained separately in the .resx.
		/// </summary>
		internal static string InvalidMessagePlaceholder_Text {
			get {
				return ResourceManager.GetString("InvalidMessagePlaceholder_Text", resourceCulture);
			}
		}
		
		internal static string NoAlarmManagerToolkit_Error {
			get {
				return ResourceManager.GetString("NoAlarmManagerToolkit_Error", resourceCulture);
			}
		}
		
		internal static string NoByteOrder_Error {
			get {
				return ResourceManager.GetString("NoByteOrder_Error", resourceCulture);
			}
		}
		
		internal static string NoExpectedInterface_Error {
			get {
				return ResourceManager.GetString("NoExpectedInterface_Error", resourceCulture);
			}
		}
		
		internal static string NoIVisualizationData3_Error {
			get {
				return ResourceManager.GetString("NoIVisualizationData3_Error", resourceCulture);
			}
		}
		
		internal static string NoServiceResponse_Error {
			get {
				return ResourceManager.GetString("NoServiceResponse_Error", resourceCulture);
			}
		}
		
		internal static string NoTransparentColor_Error {
			get {
				return ResourceManager.GetString("NoTransparentColor_Error", resourceCulture);
			}
		}
		
		internal static string ProbablyTooManyVariables_Error {
			get {
				return ResourceManager.GetString("ProbablyTooManyVariables_Error", resourceCulture);
			}
		}
		
		internal static string ReturnCodeBufferOverflow_Error {
			get {
				return ResourceManager.GetString("ReturnCodeBufferOverflow_Error", resourceCulture);
			}
		}
		
		internal static string ReturnCodeNoEvent_Error {
			get {
				return ResourceManager.GetString("ReturnCodeNoEvent_Error", resourceCulture);
			}
		}
		
		internal static string ReturnCodeNotHandled_Error {
			get {
				return ResourceManager.GetString("ReturnCodeNotHandled_Error", resourceCulture);
			}
		}
		
		internal static string StyleColorNotFoundNoStyleActive {
			get {
				return ResourceManager.GetString("StyleColorNotFoundNoStyleActive", resourceCulture);
			}
		}
		
		internal static string StyleFontNotFoundNoStyleActive {
			get {
				return ResourceManager.GetString("StyleFontNotFoundNoStyleActive", resourceCulture);
			}
		}
		
		internal static string TableArrayTypeMismatch_Error {
			get {
				return ResourceManager.GetString("TableArrayTypeMismatch_Error", resourceCulture);
			}
		}
		
		internal static string TextlistNotFound_Error {
			get {
				return ResourceManager.GetString("TextlistNotFound_Error", resourceCulture);
			}
		}
		
		internal static string TraceConfiguredTraceNotExisting_Error {
			get {
				return ResourceManager.GetString("TraceConfiguredTraceNotExisting_Error", resourceCulture);
			}
		}
		
		internal static string TraceEmptyFilenameLoad_Error {
			get {
				return ResourceManager.GetString("TraceEmptyFilenameLoad_Error", resourceCulture);
			}
		}
		
		internal static string TraceEmptyPacketNameConfigured_Error {
			get {
				return ResourceManager.GetString("TraceEmptyPacketNameConfigured_Error", resourceCulture);
			}
		}
		
		internal static string TraceInvalidBufferSize_Error {
			get {
				return ResourceManager.GetString("TraceInvalidBufferSize_Error", resourceCulture);
			}
		}
		
		internal static string TraceInvalidFilenameLoad_Error {
			get {
				return ResourceManager.GetString("TraceInvalidFilenameLoad_Error", resourceCulture);
			}
		}
		
		internal static string TraceInvalidObjectConfigured_Error {
			get {
				return ResourceManager.GetString("TraceInvalidObjectConfigured_Error", resourceCulture);
			}
		}
		
		internal static string TraceInvalidParameter_Error {
			get {
				return ResourceManager.GetString("TraceInvalidParameter_Error", resourceCulture);
			}
		}
		
		internal static string TraceInvalidParameter2_Error {
			get {
				return ResourceManager.GetString("TraceInvalidParameter2_Error", resourceCulture);
			}
		}
		
		internal static string TraceInvalidParameterType_Error {
			get {
				return ResourceManager.GetString("TraceInvalidParameterType_Error", resourceCulture);
			}
		}
		
		internal static string TraceInvalidVariable_Error {
			get {
				return ResourceManager.GetString("TraceInvalidVariable_Error", resourceCulture);
			}
		}
		
		internal static string TraceIrrelevantPacket_Error {
			get {
				return ResourceManager.GetString("TraceIrrelevantPacket_Error", resourceCulture);
			}
		}
		
		internal static string TraceLibraryVersion3320_Error {
			get {
				return ResourceManager.GetString("TraceLibraryVersion3320_Error", resourceCulture);
			}
		}
		
		internal static string TraceLoadFailed_Error {
			get {
				return ResourceManager.GetString("TraceLoadFailed_Error", resourceCulture);
			}
		}
		
		internal static string TraceNoIGeneratedTraceAssemblyObjectFactory_Error {
			get {
				return ResourceManager.GetString("TraceNoIGeneratedTraceAssemblyObjectFactory_Error", resourceCulture);
			}
		}
		
		internal static string TraceNoIGenericGetterProvider_Error {
			get {
				return ResourceManager.GetString("TraceNoIGenericGetterProvider_Error", resourceCulture);
			}
		}
		
		internal static string TraceNoIGenericSetterProvider_Error {
			get {
				return ResourceManager.GetString("TraceNoIGenericSetterProvider_Error", resourceCulture);
			}
		}
		
		internal static string TraceNoITraceMgrPacketContainer_Error {
			get {
				return ResourceManager.GetString("TraceNoITraceMgrPacketContainer_Error", resourceCulture);
			}
		}
		
		internal static string TraceNoIVisuFbFPlot_Error {
			get {
				return ResourceManager.GetString("TraceNoIVisuFbFPlot_Error", resourceCulture);
			}
		}
		
		internal static string TraceNoIVisuGeneratedAssemblyObjectFactory_Error {
			get {
				return ResourceManager.GetString("TraceNoIVisuGeneratedAssemblyObjectFactory_Error", resourceCulture);
			}
		}
		
		internal static string TraceNoIVisuGlobalContextAccess_Error {
			get {
				return ResourceManager.GetString("TraceNoIVisuGlobalContextAccess_Error", resourceCulture);
			}
		}
		
		internal static string TraceNoIVisuGlobalContextTraceAccess_Error {
			get {
				return ResourceManager.GetString("TraceNoIVisuGlobalContextTraceAccess_Error", resourceCulture);
			}
		}
		
		internal static string TraceNoTaskConfigured_Error {
			get {
				return ResourceManager.GetString("TraceNoTaskConfigured_Error", resourceCulture);
			}
		}
		
		internal static string TraceNoTraceConfigured_Error {
			get {
				return ResourceManager.GetString("TraceNoTraceConfigured_Error", resourceCulture);
			}
		}
		
		internal static string TraceNoVisualElementInstance_Error {
			get {
				return ResourceManager.GetString("TraceNoVisualElementInstance_Error", resourceCulture);
			}
		}
		
		internal static string TraceOnlyInApplication_Error {
			get {
				return ResourceManager.GetString("TraceOnlyInApplication_Error", resourceCulture);
			}
		}
		
		internal static string TraceParameterNotFound_Error {
			get {
				return ResourceManager.GetString("TraceParameterNotFound_Error", resourceCulture);
			}
		}
		
		internal static string TraceTooManyVariables_Error {
			get {
				return ResourceManager.GetString("TraceTooManyVariables_Error", resourceCulture);
			}
		}
		
		internal static string TraceUnknownDrawspaceName_Error {
			get {
				return ResourceManager.GetString("TraceUnknownDrawspaceName_Error", resourceCulture);
			}
		}
		
		internal static string TraceUnusedAdditionalYAxis {
			get {
				return ResourceManager.GetString("TraceUnusedAdditionalYAxis", resourceCulture);
			}
		}
		
		internal static string TraceVariableNotFound {
			get {
				return ResourceManager.GetString("TraceVariableNotFound", resourceCulture);
			}
		}
		
		/// <summary>
		/// The key string is matched literally against the resource entry. Renaming only the
		/// property keeps the lookup working, but changing the string breaks it.
		/// </summary>
		internal static string TrendComminucationBufferOverflow_Error {
			get {
				return ResourceManager.GetString("TrendComminucationBufferOverflow_Error", resourceCulture);
			}
		}
		
		internal static string TrendComponentsMissing_Error {
			get {
				return ResourceManager.GetString("TrendComponentsMissing_Error", resourceCulture);
			}
		}
		
		internal static string TrendOnlyInApplication_Error {
			get {
				return ResourceManager.GetString("TrendOnlyInApplication_Error", resourceCulture);
			}
		}
		
		internal static string TrendRecordingManagerMissing_Error {
			get {
				return ResourceManager.GetString("TrendRecordingManagerMissing_Error", resourceCulture);
			}
		}
		
		internal static string TrendRecordingNotFound_Error {
			get {
				return ResourceManager.GetString("TrendRecordingNotFound_Error", resourceCulture);
			}
		}
		
		internal static string UnknownAlarmTableComplexElementCallType_Warning {
			get {
				return ResourceManager.GetString("UnknownAlarmTableComplexElementCallType_Warning", resourceCulture);
			}
		}
		
		/// <summary>
		/// Some keys carry no _Error or _Warning suffix. The suffix is part of the key only and
		/// changes nothing in how the text is fetched.
		/// </summary>
		internal static string UnknownByteOrder {
			get {
				return ResourceManager.GetString("UnknownByteOrder", resourceCulture);
			}
		}
		
		internal static string UnknownFilterCriterion_Warning {
			get {
				return ResourceManager.GetString("UnknownFilterCriterion_Warning", resourceCulture);
			}
		}
		
		internal static string UnknownTableComplexElementCallType_Warning {
			get {
				return ResourceManager.GetString("UnknownTableComplexElementCallType_Warning", resourceCulture);
			}
		}
		
		internal static string XYChartNoIGeneratedAssemblyObjectFactory_Error {
			get {
				return ResourceManager.GetString("XYChartNoIGeneratedAssemblyObjectFactory_Error", resourceCulture);
			}
		}
		
		internal static string XYChartNoIVisuGeneratedAssemblyObjectFactory_Error {
			get {
				return ResourceManager.GetString("XYChartNoIVisuGeneratedAssemblyObjectFactory_Error", resourceCulture);
			}
		}
		
		internal static string XYChartNoPacketContainer_Error {
			get {
				return ResourceManager.GetString("XYChartNoPacketContainer_Error", resourceCulture);
			}
		}
		
		internal static string XYChartNoVisualElementInstance_Error {
			get {
				return ResourceManager.GetString("XYChartNoVisualElementInstance_Error", resourceCulture);
			}
		}
	}
}
