/*
 * Shared contracts and constants for visualization code generation: providers of library
 * identifier names grouped by area, fixed strings for generated method and member names,
 * measurement codes, flag enums, event delegates for internal visualizations, size heuristics, and
 * hooks for language model conversion and namespace mapping. ILibraryIdentifiers is the root
 * provider; its typed properties return the grouped sub-providers, so a consumer holding one
 * instance can reach every group. The factory, filter and generation-info interfaces share
 * ICurrentGenerationInfoProvider, which carries the element, instance name, dynamic instances and
 * CodeGenContext of the step being generated.
 */
using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualObject;
using PELTELOR.ElreVia.Core.Refactoring;
using System.Windows.Forms;
using System.Collections;
using PELTELOR.ElreVia.Controls;
using PELTELOR.ElreVia.Core.LanguageModel;

namespace PELTELOR.ElreVia.VisualObject
{
#region InnerInterfaces

	/// <summary>
	/// Gives the same messages in two forms: as plain text, and as IStatement objects built with
	/// the LanguageModelHelper passed in.
	/// </summary>
	internal interface IParsingMessagesProvider
	{
		IEnumerable<string> TextualMessageStatements { get; }
		IEnumerable<IStatement> MessageStatements(CodeGeneration.LanguageModelHelper lmHelp);
	}

#endregion

namespace CodeGeneration
{
	/// <summary>
	/// Root provider of identifier strings; each string property returns one name, and the typed
	/// properties further down return narrower identifier groups.
	/// </summary>
	public interface ILibraryIdentifiers
	{
		string Visu_Complex_Init { get; }
		string Visu_Complex_Update { get; }
		string Visu_Resources { get; }
		string Visu_OtherComponents { get; }
		string Visu_FctResourcesExitHelp { get; }
		string VisuStructDynamicTexts { get; }
		string Visu_FctForwardElementInfoCall { get; }
		string Visu_Prg { get; }
		string Visu_FctActivateDataServerVar { get; }
		string Visu_FctActivateDataSourcesVar { get; }
		string Visu_DialogResult { get; }

		/// <summary>
		/// The translator instance has two separate properties, one for a declaration and one for a
		/// reference, so the two strings need not be equal.
		/// </summary>
		string DynamicTextTranslatorInstDecl { get; }
		string DynamicTextTranslatorInstRef { get; }

		string Visu_TypeString { get; }
		string Visu_EnumPaintFlags { get; }
		string DefaultKeyhandlerItf { get; }
		string InitOnStartupInstance { get; }
		string ICallOnInitialize { get; }
		string Visu_FctBuildMouseEventOnElem { get; }
		string StandardConcat { get; }
		string StandardLen { get; }
		string Visu_FctGetMaximalElementsInList { get; }
		string Visu_FctGetMaximalElements { get; }
		string Visu_FctInvalidateAll { get; }
		string Visu_HandleOnlineChangeForClients { get; }
		string Visu_FctAssignElemNumbers { get; }
		string Visu_FctDeriveMaximalElementCountInAllVisus { get; }
		string Visu_Dbf_Fixed { get; }
		string Visu_Dbf_NoBgColor { get; }
		string Visu_FctHandleVisuBackground { get; }
		string Visu_FctDrawBackgroundAndStaticElements { get; }
		string Visu_FctDrawBackgroundAndStaticElements2 { get; }
		string Visu_Vf_SetFullRepaint { get; }
		string Null { get; }
		string VisuSettingsItf { get; }
		string VisuStructEvent { get; }
		string VisuFctGetTypeSize { get; }
		string VisuEnum_StyleEntryType { get; }
		string VisuStruct_StyleEntry { get; }
		string VisualizationStyle { get; }
		string VisuFctCalculateSurroundingSimpleRectOfElemArray { get; }
		string VisuStructArrayAddresses { get; }
		string VisuStructTwoDimensionalArrayElementCallParam { get; }
		string VisuFbAnalyzeTwoDimensionalArray { get; }
		string VisuEnumArrayType { get; }
		string VisuFbNamespaceTable { get; }
		string VisuStructNamespace { get; }
		string VisuStructNamespaceProjectIdent { get; }

		/// <summary>
		/// Grouped sub-providers; some names appear both here and in a group (VisuFbAnalyzeTextVars
		/// is on this root and on AnimationIdentifiers), and each property stands on its own.
		/// </summary>
		ILibraryTraceIdentifiers TraceIdentifiers { get; }
		ILibraryTableIdentifiers TableIdentifiers { get; }
		ILibraryAlarmTableIdentifiers AlarmTableIdentifiers { get; }
		ILibraryElementInfoIdentifiers ElementInfoIdentifiers { get; }
		ILibraryVersionVariables VersionIdentifiers { get; }
		ILibraryAnimationFbIdentifiers AnimationIdentifiers { get; }
		ILibraryInterfaceIds InterfaceIds { get; }
		ILibraryInterfaces Interfaces { get; }

		string LinearMemManInitForOnlineChange { get; }
		string VisuStructClientData { get; }
		/// <summary>
		/// Also declared on ILibraryAnimationFbIdentifiers; the two properties are separate members
		/// and an implementation may return different strings for them.
		/// </summary>
		string VisuFbAnalyzeTextVars { get; }
		string VisuStructPoint { get; }
		string VisuStructBackgroundAndStaticElementDrawing { get; }
		string Visu_FctCallFrameSetPathElementInfo { get; }
		string Visu_FctGetVisuType { get; }
		string Visu_FbComplexElementCallBase { get; }
		string VisuStructFont { get; }
		string VisuManagerInst { get; }
		string VisuEnumCursor { get; }
		string Visu_StructElementInfo { get; }
		string VisuStructSimpleRectangle { get; }
		string VisuFbCommandBuffer { get; }
		string VisuGlobalDynamicTextTranslator { get; }
		string LinearMemoryManager { get; }
		string Visu_FbSettingsMgr_Base { get; }

		string VisuStructColors { get; }
		string VisuStructElementLook { get; }
		string VisuEnumHorizontalAlignment { get; }
		string VisuEnumVerticalAlignment { get; }
		string AddtionalClientDataManagerInst { get; }
		string MemoryManagerItf { get; }
		string MemoryManagerInst { get; }
		string TouchHandlingFlag { get; }
		string Visu_OnlinechangeNotify { get; } // Identifier - Fb. Interface: ILibraryInterfaces.ICallOnInitialize
		string Visu_SetCodegenFeatureSupport { get; } // Identifier - Fb
		string Visu_PRG_bFirstCall { get; }

		// The identifiers the input actions use (030's library identifier classes give them).
		ILibraryInputTagIdentifiers InputTagIdentifiers { get; }
		/// <summary>
		/// Separate from ILibraryInterfaces.IVisualizationDialog, which is spelled with a z;
		/// IDialogManager likewise exists both here and on ILibraryInterfaces.
		/// </summary>
		string IVisualisationDialog { get; }
		string IDialogManager { get; }
		string IDialogManagerSupportsCallingElement { get; }
		string IFrameManager { get; }
		string Visu_InternCommandParameters { get; }
		string Visu_FctSetByteFlag { get; }
		string Visu_InputFlags { get; }
		string InternCommandManagerInst { get; }
		string VisuManagerItf { get; }
		string Visu_StateFlags { get; }
		string EditBoxSuccess { get; }
		string Visu_FctSetLrealEditBoxInputMax { get; }
		string Visu_FctSetLrealEditBoxInputMin { get; }
		string Visu_FctLogoutUser { get; }
		/// <summary>
		/// The suffixes run 1, 2 and 4; these are three independent members.
		/// </summary>
		string VisuHandleInputEditboxOrDialog1 { get; }
		string VisuHandleInputEditboxOrDialog2 { get; }
		string VisuHandleInputEditboxOrDialog4 { get; }
	}

	/// <summary>
	/// Identifiers for trace, plot and trend elements, including version-named members that follow
	/// the same pattern as the alarm version attribute on ILibraryAlarmTableIdentifiers.
	/// </summary>
	public interface ILibraryTraceIdentifiers
	{
		string VisuFbElemTrace { get; }
		string VisuFbElemRuntimeTrace { get; }
		string VisuStructTraceVarInfo { get; }

		string VisuStructElementCallParamTrace { get; }
		string VisuStructElementCallParamTrace2 { get; }

		string ITraceMgrVariable { get; }
		string VisuFbTraceMgrVariable { get; }
		string IGeneratedCodeCallback { get; }
		string IGeneratedCodeCallback3 { get; }
		string VisuFbTraceMgrPacket { get; }
		string VisuStructElementCallError { get; }

		string ETriggerFlags { get; }
		string EAddressFlags { get; }

		string VisuFbPlotAxis { get; }
		string VisuFbPlotDiagram { get; }
		string VisuFbPlot { get; }
		string VisuFbTraceGeneratedCodeCallbackLocal { get; }
		string VisuFbTraceGeneratedCodeCallbackRemote { get; }
		/// <summary>
		/// VisuFctGetStringApproxMeasurer and VisuFctSetFontInformation are declared again on
		/// ILibraryAlarmTableIdentifiers as separate members.
		/// </summary>
		string VisuFctGetStringApproxMeasurer { get; }
		string VisuFctSetFontInformation { get; }

		// Trend-related parts.
		string VisuFbElemTrend { get; }
		/// <summary>
		/// Local and remote callback identifiers come in pairs, as with the trace callbacks above.
		/// </summary>
		string TrendFbTraceGeneratedCodeCallbackLocal { get; }
		string TrendFbTraceGeneratedCodeCallbackRemote { get; }
		string TrendStructElementCallParam { get; }
		string ITrendStorageWriter { get; }
		string VisuFctGetMinMaxTimestamps { get; }

		string VisuFctGetTooltipVariable { get; } // IdentifierOfVisuFunctionGetTooltipVariable
		string VisuFctGetVariableValue { get; } // IdentifierOfVisuFunctionGetVariableValue
		string VisuFctGetVariableValue2 { get; } // IdentifierOfVisuFunctionGetVariableValue2

		string IBoolVarAnalyzer { get; }
		string TraceFbBoolVarAnalyzer { get; }
		string TraceFctSetBoolVarAnalyzer { get; }
		string TraceFctIsVariableVisible { get; }
		string EAxisScaleMode { get; }
		string VisuFbAxisSettings { get; }
		string IAxisSettings { get; }
		/// <summary>
		/// Four version-named members, each encoding a four-part version in its name, for example
		/// 3_5_7_0 for plot, trace manager utils and the element trace, plus 3_5_11_0 for the
		/// element trace.
		/// </summary>
		string _VISUFPLOT_VERSION_LARGEROREQUAL_3_5_7_0_ { get; }
		string _VISUELEMTRACE_VERSION_LARGEROREQUAL_3_5_7_0 { get; }
		string _VISUELEMTRACE_VERSION_LARGEROREQUAL_3_5_11_0 { get; }
		string _TRACEMANAGERUTILS_VERSION_LARGEROREQUAL_3_5_7_0_ { get; }
		string TraceFctSetAxisSettings { get; }
		string EPlotAxisType { get; }
		string IPlotAxis { get; }
		string IPlot { get; }
		string TraceFctSetPlots { get; }
		string TraceFctSetAdditionalYAxes { get; }
		string TraceFctSetActiveYAxis { get; }
		string TraceFctSetStyleColors { get; }
		string EDiagramBackground { get; }
		string TraceFctSuppressWhiteBackground { get; }
		string TraceFctRegisterVariable { get; }
	}

	/// <summary>
	/// Only the element block and its call parameter structure for tables.
	/// </summary>
	public interface ILibraryTableIdentifiers
	{
		string VisuFbElemTable { get; }
		string VisuStructElementCallParam { get; }
	}

	/// <summary>
	/// Identifiers for alarm table and banner code; IGeneratedCodeCallback here is a different
	/// property from ILibraryTraceIdentifiers.IGeneratedCodeCallback.
	/// </summary>
	public interface ILibraryAlarmTableIdentifiers
	{
		string VisuFbElemAlarmTabularElement { get; }
		string VisuStructAlarmTableElementCallParam3 { get; }
		string Alarm { get; }
		string IGeneratedCodeCallback { get; } // IdentifierOfIGeneratedCodeCallback
		string IAlarmMetaObjectStub3 { get; }
		string VisuFbAlarmMetaObjectStub { get; }
		string VisuFctSetFontInformation { get; }
		string VisuFctGetStringApproxMeasurer { get; }
		string VisuFctGetAlarmStorageErrorCode { get; }
        string IAlarmClass { get; }

		/// <summary>
		/// This attribute name enables the dynamic switching of the Alarm Manager/Alarming Visualization Service visualization code path during runtime.
		/// On legacy alarming, it will not exist, Codegen inserts the valid False attribute.
		/// </summary>
		string _ALARMMANAGER_VERSION_LARGEROREQUAL_3_5_7_0_ { get; }

		/// <summary>
		/// Service-based identifiers, sitting alongside the stub and callback names above.
		/// </summary>
		string ValueTypeBundle { get; }
		string VisuFbServiceAlarmMetaObjectStub { get; }
		string VisuFbAlarmTableGeneratedCodeCallbackServiceBased { get; }
		string VisuFbAlarmBannerGeneratedCodeCallbackServiceBased { get; }
		string VisuStructAlarmClassDescription { get; }
		string VisuStructAlarmGroupDescription { get; }
		string VisuStructAlarmDescription { get; }
	}

	/// <summary>
	/// Identifiers used for element info handling, covering sizes, frame paths, data
	/// configurations, dialog settings and result codes.
	/// </summary>
	public interface ILibraryElementInfoIdentifiers
	{
		string MaxSubElemCount { get; }
		string SetFramePath { get; }
		string DataServerConfiguration { get; }
		string DataSourcesConfiguration { get; }

		string VisuVisibility { get; }
		string AssignInitValues { get; }
		string MouseDownHandlingInfo { get; }
		string GetDialogMemorySize { get; }
		string IsDialogOpaque { get; }
		string DialogStructDefaultInit { get; }
		string ResultServiceUnknown { get; }
		string ResultServiceParam { get; }
		string ResultOk { get; }
		string NestedEditElement { get; }
		string SetDialogFlags { get; }
		string SetDialogInterfaceValues { get; }
	}

	/// <summary>
	/// Version-named identifiers; the list is not in version order, since VisuElemBase_3_3_0_20
	/// belongs between 3_2_0_0 and 3_3_2_0 when sorted by its four parts.
	/// </summary>
	public interface ILibraryVersionVariables
	{
		string VisuElemBase_3_1_2_0 { get; } // VersionVariableVisuElemBase_3_1_2_0
		string VisuElemBase_3_1_3_0 { get; } // VersionVariableVisuElemBase_3_1_3_0
		string VisuElemBase_3_2_0_0 { get; } // VersionVariableVisuElemBase_3_2_0_0
		string VisuElemBase_3_3_2_0 { get; } // VersionVariableVisuElemBase_3_3_2_0
		string VisuElemBase_3_4_2_0 { get; } // VersionVariableVisuElemBase_3_4_2_0
		string VisuElemBase_3_4_4_0 { get; } // VersionVariableVisuElemBase_3_4_4_0
		string VisuElemBase_3_5_4_0 { get; } // VersionVariableVisuElemBase_3_5_4_0
		string VisuElemBase_3_5_5_0 { get; } // VersionVariableVisuElemBase_3_5_5_0
		string VisuElemBase_3_5_6_0 { get; } // VersionVariableVisuElemBase_3_5_6_0
		string VisuElemBase_3_5_8_0 { get; } // VersionVariableVisuElemBase_3_5_8_0
		string VisuInputs_3_3_1_0 { get; } // VisuInputs_3_3_1_0
		string VisuInputs_3_3_2_0 { get; } // VisuInputs_3_3_2_0
		string VisuElemFct_3_0_2_1 { get; }
		string VisuElemBase_3_3_0_20 { get; }
	}

	/// <summary>
	/// Animation analyzer identifiers; VisuFbAnalyzeTextVars duplicates the root property of the
	/// same name.
	/// </summary>
	public interface ILibraryAnimationFbIdentifiers
	{
		string VisuFbAnalyzeColorVars { get; }
		string VisuFbAnalyzeTextPropertyVars { get; }
		string VisuFbAnalyzeLookVars { get; }
		string VisuFbAnalyzeStateVars { get; }
		string VisuFbAnalyzeTextVars { get; }
	}

	/// <summary>
	/// The three id names match the first three ILibraryInterfaces members by name: Visualization
	/// to IVisualization, VisualElement to IVisualElement, VisualizationDialog to
	/// IVisualizationDialog.
	/// </summary>
	public interface ILibraryInterfaceIds
	{
		string Visualization { get; }
		string VisualElement { get; }
		string VisualizationDialog { get; }
	}

	/// <summary>
	/// Interface names; the last three have no counterpart in ILibraryInterfaceIds.
	/// </summary>
	public interface ILibraryInterfaces
	{
		string IVisualization { get; }
		string IVisualElement { get; }
		string IVisualizationDialog { get; }

		string IDialogManager { get; }
		string IVisuTextTranslator { get; }
		string IComplexElementCall { get; }
	}

	/// <summary>
	/// Names of the start and end measurement calls, which form a pair.
	/// </summary>
	internal static class MeasurementMethods
	{
		internal const string START_MEASUREMENT = "VisuPerformanceMeasurementStart";
		internal const string END_MEASUREMENT = "VisuPerformanceMeasurementEnd";
	}

	/// <summary>
	/// Method codes use multiples of ten, with an _1 variant one higher: PAINT 10 and PAINT_1 11,
	/// up to HANDLEINPUT 40 and HANDLEINPUT_1 41. The object type codes 1 and 2 never overlap these
	/// values.
	/// </summary>
	internal static class MeasurementMethodParams
	{
        // Methods
        internal const int PAINT = 10;
        internal const int PAINT_1 = 11;
        internal const int UPDATE = 20;
        internal const int UPDATE_1 = 21;
        internal const int GETUPDATERECTS = 30;
        internal const int GETUPDATERECTS_1 = 31;
        internal const int HANDLEINPUT = 40;
        internal const int HANDLEINPUT_1 = 41;

		// Object types
		internal const int ELEMENT = 1;
		internal const int VISUALIZATION = 2;
    }

	/// <summary>
	/// Name of the element call method used by complex element initialization.
	/// </summary>
	public static class ComplexElementInitializationConsts
	{
		public const string ELEMENT_CALL_METHOD = "ElementCall";
	}

    /// <summary>
    /// Member paths as text: three reach into m_DataArrayType, three into m_ArraySubRange, and the
    /// two AS_STRING constants name top-level members.
    /// </summary>
    public static class ArrayDefinitionElementInitializationConsts
    {
        public const string ARRAY_VAR_TYPE_MEMBER = "m_DataArrayType.dwVarType";
        public const string ARRAY_START_INDEX_MEMBER = "m_DataArrayType.iStartIndex";
        public const string ARRAY_END_INDEX_MEMBER = "m_DataArrayType.iEndIndex";
        public const string ARRAY_VAR_AS_STRING = "m_DataArrayVarName";
        public const string ARRAY_VAR_TYPE_AS_STRING_MEMBER = "m_DataArrayTypeAsString";
        
        public const string SUBRANGE_BSUBRANGE = "m_ArraySubRange.bSubRange";
        public const string SUBRANGE_STARTINDEX = "m_ArraySubRange.iStartIndex";
        public const string SUBRANGE_ENDINDEX = "m_ArraySubRange.iEndIndex";
    }

    /// <summary>
    /// The prefix ends with a dot so it can be joined straight to a name: "VisuElems." plus "Foo"
    /// gives "VisuElems.Foo".
    /// </summary>
    public static class NamespaceConstants
    {
		public const string VisuElemsPrefix = "VisuElems.";
	}

	/// <summary>
	/// Holds the method name string GetInitializeVersion.
	/// </summary>
	internal static class GeneralMethods
	{
		public const string GETINITIALIZEVERSON = @"GetInitializeVersion";
	}

	/// <summary>
	/// Supplies one name string through UniqueName; the codegeneration factory takes one of these
	/// to build multiple-usage instances.
	/// </summary>
	public interface IUniqueNameProvider
	{
		string UniqueName { get; }
	}

	/// <summary>
	/// Maps an instance name to the name used for its array form.
	/// </summary>
	internal interface IInstanceNameHelper
	{
		string GetArrayInstanceName(string stInstanceName);
	}

	/// <summary>
	/// Tests a type node on its own, without any generation context.
	/// </summary>
	internal interface ITypeNodeFilterCondition
	{
		bool Accepts(ITypeNode tn);
	}

	/// <summary>
	/// Unlike ITypeNodeFilterCondition, this test also receives the current generation info, so the
	/// decision can depend on the element and instance being generated.
	/// </summary>
	internal interface ITypeNodeFilter
	{
		bool AcceptsTypeNode(ICurrentGenerationInfoProvider infoProv, ITypeNode tn);
	}

	/// <summary>
	/// Creates the _Base helper objects: a blob element id initialization for a variable name,
	/// multiple-usage instances from a name provider, and a dynamic instance list tied to a
	/// CodeGenContext and a complex element initialization.
	/// </summary>
	internal interface ICodegenerationObjectFactory
	{
		VisuBlobElemIdInitialization_Base CreateBlobElemIdInit(string varName);
		MultipleUsageInstances_Base CreateMultipleUsageInstances(IUniqueNameProvider namesProv);
		DynamicInstancesList_Base CreateDynamicInstancesList(CodeGenContext cgContext, ComplexElementInitialization_Base complexElementInit);
	}

	/// <summary>
	/// State of the current generation step, passed to filters and additional generators.
	/// </summary>
	internal interface ICurrentGenerationInfoProvider
	{
		IVisualElem CurrentVisualElement { get; }
		string CurrentInstanceName { get; }
		DynamicInstancesList_Base DynamicInstances { get; }
		CodeGenContext CodeGenContext { get; }
	}

	/// <summary>
	/// Generate takes the same (infoProv, tn) pair that Filter's AcceptsTypeNode takes, so the
	/// filter can be asked with identical arguments, and Generate returns the produced text as a
	/// string.
	/// </summary>
	internal interface IAdditionalGeneration
	{
		string Generate(ICurrentGenerationInfoProvider infoProv, ITypeNode tn);
		ITypeNodeFilter Filter { get; }
	}
}

#region Enums

 	/// <summary>
 	/// Denotes the current version of the language model. Do not change any value here!!!
 	/// </summary>
 	public enum MajorLanguageModelVersion {
 		/// <summary>
 		/// First released version.
 		/// </summary>
 		Version_0 = 0,

 		/// <summary>
 		/// Just added an attribute to some nodes.
 		/// </summary>
 		Version_1 = 1
 	}

	/// <summary>
	/// Bits come in pairs per dialog kind: StdDialogsValid 1 with StdDialogs 2,
	/// UserMgmtDialogsValid 4 with UserMgmtDialogs 8; setting both bits of the first pair gives 3.
	/// </summary>
	[Flags]
	public enum ReferencingFlags
	{
		None = 0,
		StdDialogsValid = 1,
		StdDialogs = 2,
		UserMgmtDialogsValid = 4,
		UserMgmtDialogs = 8,
	}

	/// Flags for checking whether a variable is a visu signature (AddVisuSignatures is no longer necessary).
	[Flags]
	internal enum VisuSignatureFlag
	{
	    /// <summary>
	    /// Each value is a distinct bit, so Generated with LinkAlways combines to 3 and SuperGlobal
	    /// with CheckEvenIfSuperGlobal to 12.
	    /// </summary>
	    None                   = 0,
		Generated              = 1, // This Attribute(s) are generated by VisuElems automatically.
		LinkAlways             = 2, // No link check. Attribute with type V1, or V3 are link always.
		SuperGlobal            = 4,
		CheckEvenIfSuperGlobal = 8,
	}

	/// <summary>
	/// Based on ulong so all 64 bits can serve as flags; AllConversions sets every bit, so it
	/// contains AddSetVisuFlagsInternal and any other bit, and ANDing any nonzero flag with it is
	/// nonzero.
	/// </summary>
	[Flags]
	internal enum Conversions : ulong
	{
		NoConversion = 0,

		AddSetVisuFlagsInternal = 1,

		AllConversions = 0xffffffffffffffff
	}

	/// <summary>
	/// Has no [Flags] attribute, so each value from 0 to 5 is one outcome, not a bit set;
	/// PouCallAdded 3 does not mean NewTaskAdded 2 with ExistedAlready 1.
	/// </summary>
	internal enum VisuTaskUpdateInformation
	{
		NothingDone = 0,
		ExistedAlready = 1,
		NewTaskAdded = 2,
		PouCallAdded = 3,
		TaskRemoved = 4,
		PouCallRemoved = 5
	}

#endregion

#region Delegates

	/// <summary>
	/// Each delegate has its own args type, except that the after-login and after-logout handlers
	/// share InternalVisualizationEventArgs.
	/// </summary>
	public delegate void DuringDownloadWithInternalVisualizationEventHandler(object sender, DuringDownloadWithInternalVisualizationEventArgs args);
	public delegate void AfterLoginApplicationWithInternalVisualizationEventHandler(object sender, InternalVisualizationEventArgs args);
	public delegate void AfterLogoutApplicationWithInternalVisualizationEventHandler(object sender, InternalVisualizationEventArgs args);
	public delegate void CompileApplicationWithInternalVisualizationEventHandler(object sender, CompileApplicationWithInternalVisualizationEventArgs args);
	public delegate void AfterCompileApplicationWithInternalVisualizationEventHandler(object sender, AfterCompileApplicationWithInternalVisualizationEventArgs args);

#endregion

	/// <summary>
	/// Integer estimates; the EachNth values read as ratios, so with EachNthElementIsAFrame = 20,
	/// 200 elements give 200 / 20 = 10 frames, and AvgRectangularElemenstPerHundred = 90 means 90
	/// of every 100 elements.
	/// </summary>
	public static class Heuristics
	{
		public const int EachNthElementIsAFrame = 20;
		public const int AvgStatementLength = 200;
		public const int AvgVarDeclarationLength = 100;
		public const int AvgAttributeLength = 60;
		public const int AvgNamespacePartLength = 20;
		public const int AvgElementInfoCodePerElement = 500;
		public const int AvgRectangularElemenstPerHundred = 90;
		public const int EachNthElementIsAGroup = 20;
		public const int AvgCodeCharsPerHotkeyInput = 1000;
	}

	/// <summary>
	/// HaveToConvert takes the language model version as loaded, ConvertLanguageModel works through
	/// a ConversionUtility, and VersionAfterConversion gives the version number reached afterwards.
	/// </summary>
	internal interface ILanguageModelConverter
	{
		bool HaveToConvert(int iLmmVersionLoaded);
		void ConvertLanguageModel(ConversionUtility ut);
		int VersionAfterConversion { get; }
	}

 	/// <summary>
 	/// Provides a mapping between a fb type name without namespace and the namespace prefix.
 	/// This is needed when using the dynamic libraries because the namespaces of the instances will be resolved using the first library that could be found by identifier.
 	/// </summary>
 	public interface ILocalCodegenTypesMap
    {
 		/// <summary>
 		/// Gets the namespace prefix of a given fb type, if the fb type exists in the current prefix map.
 		/// </summary>
 		/// <param name="stType">The fb type, without namespace. </param>
 		/// <returns>The fully qualified namespace prefix of the given fb type or string.Empty if no appropriate namespace is available.</returns>
 		string GetNamespacePrefix(string stType);
    }

	/// <summary>Provides namespace mapping features for component libraries for VisuNamespaceTab visualizations.</summary>
	internal interface INamespacesMappingTable
	{
		/// <summary>
		/// Registers a project to search, given by its handle, under a root project handle and an
		/// application Guid.
		/// </summary>
		void AddProject(int rootProjectHandle, Guid searchApplication, int projectHandleToSearchFor);
		/// <summary>
		/// Returns the language model info built for libraries whose namespaces are ambiguous.
		/// </summary>
		NamespacesLanguageModelInfo GetLMInfoForAmbigousLibs();
	}
}
