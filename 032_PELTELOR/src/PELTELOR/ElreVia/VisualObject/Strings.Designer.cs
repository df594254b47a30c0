namespace PELTELOR.ElreVia.VisualObject
{
	/// <summary>
	/// The localized strings of the visualisation object plug-in.
	/// </summary>
	internal class Strings
	{
		private static System.Resources.ResourceManager resourceMan;

		private static System.Globalization.CultureInfo resourceCulture;

		internal static System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (resourceMan == null)
					resourceMan = new System.Resources.ResourceManager("PELTELOR.ElreVia.VisualObject.Strings", typeof(Strings).Assembly);
				return resourceMan;
			}
		}

		internal static string AddingNecessaryProjectObjects
		{
			get { return ResourceManager.GetString("AddingNecessaryProjectObjects", resourceCulture); }
		}

		internal static string AlarmClassNotFound_Error
		{
			get { return ResourceManager.GetString("AlarmClassNotFound_Error", resourceCulture); }
		}

		internal static string AlarmConfigurationMissing_Error
		{
			get { return ResourceManager.GetString("AlarmConfigurationMissing_Error", resourceCulture); }
		}

		internal static string AlarmGroupNotFound_Error
		{
			get { return ResourceManager.GetString("AlarmGroupNotFound_Error", resourceCulture); }
		}

		internal static string AlarmbannerInPouNotSupported_Error
		{
			get { return ResourceManager.GetString("AlarmbannerInPouNotSupported_Error", resourceCulture); }
		}

		internal static string AlarmtableInPouNotSupported_Error
		{
			get { return ResourceManager.GetString("AlarmtableInPouNotSupported_Error", resourceCulture); }
		}

		internal static string CancelledUpdateCompilerVersionDueToStorageProfile
		{
			get { return ResourceManager.GetString("CancelledUpdateCompilerVersionDueToStorageProfile", resourceCulture); }
		}

		internal static string CannotInsertVisualizationDueToIncompatibleProfile
		{
			get { return ResourceManager.GetString("CannotInsertVisualizationDueToIncompatibleProfile", resourceCulture); }
		}

		internal static string CollectingVisualizations
		{
			get { return ResourceManager.GetString("CollectingVisualizations", resourceCulture); }
		}

		internal static string CreatingAllVisualizationFiles
		{
			get { return ResourceManager.GetString("CreatingAllVisualizationFiles", resourceCulture); }
		}

		internal static string DoNotIncludeCmpVisuHandler
		{
			get { return ResourceManager.GetString("DoNotIncludeCmpVisuHandler", resourceCulture); }
		}

		internal static string DownloadVisuFiles_SyncFileDescription
		{
			get { return ResourceManager.GetString("DownloadVisuFiles_SyncFileDescription", resourceCulture); }
		}

		internal static string Element_MissingConfig
		{
			get { return ResourceManager.GetString("Element_MissingConfig", resourceCulture); }
		}

		internal static string Element_UseOnlyVarAccess
		{
			get { return ResourceManager.GetString("Element_UseOnlyVarAccess", resourceCulture); }
		}

		internal static string Error_ComplexInputNotInstalled_Pattern
		{
			get { return ResourceManager.GetString("Error_ComplexInputNotInstalled_Pattern", resourceCulture); }
		}

		internal static string Error_GeneralPropertySupportSet_VisuUsePropertyInfoNotDefined
		{
			get { return ResourceManager.GetString("Error_GeneralPropertySupportSet_VisuUsePropertyInfoNotDefined", resourceCulture); }
		}

		internal static string Error_GeneralPropertySupportUnset_VisuUsePropertyInfoDefined
		{
			get { return ResourceManager.GetString("Error_GeneralPropertySupportUnset_VisuUsePropertyInfoDefined", resourceCulture); }
		}

		internal static string Error_InputActionNoLongerSupportedDueToInterfaces
		{
			get { return ResourceManager.GetString("Error_InputActionNoLongerSupportedDueToInterfaces", resourceCulture); }
		}

		internal static string Error_InputActionsInconsistent
		{
			get { return ResourceManager.GetString("Error_InputActionsInconsistent", resourceCulture); }
		}

		internal static string Error_LibVersion_NoHotkeySupport
		{
			get { return ResourceManager.GetString("Error_LibVersion_NoHotkeySupport", resourceCulture); }
		}

		internal static string Error_UsingRemoteUserMgmt
		{
			get { return ResourceManager.GetString("Error_UsingRemoteUserMgmt", resourceCulture); }
		}

		internal static string ExprCheck_CallsNotAlllowed
		{
			get { return ResourceManager.GetString("ExprCheck_CallsNotAlllowed", resourceCulture); }
		}

		internal static string ExprCheck_DirectAddressesNotAllowed
		{
			get { return ResourceManager.GetString("ExprCheck_DirectAddressesNotAllowed", resourceCulture); }
		}

		internal static string ExprCheck_NonConstantArrayAccessNotAllowed
		{
			get { return ResourceManager.GetString("ExprCheck_NonConstantArrayAccessNotAllowed", resourceCulture); }
		}

		internal static string ExprCheck_PointersNotAllowed
		{
			get { return ResourceManager.GetString("ExprCheck_PointersNotAllowed", resourceCulture); }
		}

		internal static string ExprCheck_ReferencesNotAllowed
		{
			get { return ResourceManager.GetString("ExprCheck_ReferencesNotAllowed", resourceCulture); }
		}

		internal static string HMIObjectDescription
		{
			get { return ResourceManager.GetString("HMIObjectDescription", resourceCulture); }
		}

		internal static string HMIObjectName
		{
			get { return ResourceManager.GetString("HMIObjectName", resourceCulture); }
		}

		internal static string HMIVisuObject_Warning
		{
			get { return ResourceManager.GetString("HMIVisuObject_Warning", resourceCulture); }
		}

		internal static string Hotkey_KeyNotDefined_Message
		{
			get { return ResourceManager.GetString("Hotkey_KeyNotDefined_Message", resourceCulture); }
		}

		internal static string Hotkey_NoElementInputAction
		{
			get { return ResourceManager.GetString("Hotkey_NoElementInputAction", resourceCulture); }
		}

		internal static string Hotkey_NoInputActionConfigured
		{
			get { return ResourceManager.GetString("Hotkey_NoInputActionConfigured", resourceCulture); }
		}

		internal static string ImageScaleTypeFixedAnimation_Error
		{
			get { return ResourceManager.GetString("ImageScaleTypeFixedAnimation_Error", resourceCulture); }
		}

		internal static string ImageScaleTypeFixedImageSize_Error
		{
			get { return ResourceManager.GetString("ImageScaleTypeFixedImageSize_Error", resourceCulture); }
		}

		internal static string InactiveAntialiasing_LT3_5_12_0_Warning
		{
			get { return ResourceManager.GetString("InactiveAntialiasing_LT3_5_12_0_Warning", resourceCulture); }
		}

		internal static string InconsistencyVisuProfileCompilerVersion
		{
			get { return ResourceManager.GetString("InconsistencyVisuProfileCompilerVersion", resourceCulture); }
		}

		internal static string InconsistentUnicodeSettings
		{
			get { return ResourceManager.GetString("InconsistentUnicodeSettings", resourceCulture); }
		}

		internal static string MaxNumOfElements_Error
		{
			get { return ResourceManager.GetString("MaxNumOfElements_Error", resourceCulture); }
		}

		internal static string MaxNumOfVisualizations_Error
		{
			get { return ResourceManager.GetString("MaxNumOfVisualizations_Error", resourceCulture); }
		}

		internal static string NoAlarmManagerToolkit2_Error
		{
			get { return ResourceManager.GetString("NoAlarmManagerToolkit2_Error", resourceCulture); }
		}

		internal static string NoAlarmManagerToolkit_Error
		{
			get { return ResourceManager.GetString("NoAlarmManagerToolkit_Error", resourceCulture); }
		}

		internal static string NoITraceMgrPacketContainer_Error
		{
			get { return ResourceManager.GetString("NoITraceMgrPacketContainer_Error", resourceCulture); }
		}

		internal static string FontDownloadRangeInvalid_Warning
		{
			get { return ResourceManager.GetString("FontDownloadRangeInvalid_Warning", resourceCulture); }
		}

		internal static string NonUniqueImageFilename_Warning
		{
			get { return ResourceManager.GetString("NonUniqueImageFilename_Warning", resourceCulture); }
		}

		internal static string NotSupportedForTargetVisuLight_Error
		{
			get { return ResourceManager.GetString("NotSupportedForTargetVisuLight_Error", resourceCulture); }
		}

		internal static string NotSupportedForTargetVisuLight_Error2
		{
			get { return ResourceManager.GetString("NotSupportedForTargetVisuLight_Error2", resourceCulture); }
		}

		internal static string OldCmpTraceMgr_Error
		{
			get { return ResourceManager.GetString("OldCmpTraceMgr_Error", resourceCulture); }
		}

		internal static string ParameterStringOfMissingSourceVar_Error_Pattern
		{
			get { return ResourceManager.GetString("ParameterStringOfMissingSourceVar_Error_Pattern", resourceCulture); }
		}

		internal static string ParameterStringOfMissingSource_Error_Pattern
		{
			get { return ResourceManager.GetString("ParameterStringOfMissingSource_Error_Pattern", resourceCulture); }
		}

		internal static string ParameterStringOfOnlyOnInputs_Error_Pattern
		{
			get { return ResourceManager.GetString("ParameterStringOfOnlyOnInputs_Error_Pattern", resourceCulture); }
		}

		internal static string ParameterStringOfOnlyOnStrings_Error_Pattern
		{
			get { return ResourceManager.GetString("ParameterStringOfOnlyOnStrings_Error_Pattern", resourceCulture); }
		}

		internal static string ProblemOccured_Pattern
		{
			get { return ResourceManager.GetString("ProblemOccured_Pattern", resourceCulture); }
		}

		internal static string PromptRenameVisuTask
		{
			get { return ResourceManager.GetString("PromptRenameVisuTask", resourceCulture); }
		}

		internal static string ReadingFileInfo
		{
			get { return ResourceManager.GetString("ReadingFileInfo", resourceCulture); }
		}

		internal static string RenameGeneratedVisuFB_Text
		{
			get { return ResourceManager.GetString("RenameGeneratedVisuFB_Text", resourceCulture); }
		}

		internal static string RequiredNoneStyleImage_Error
		{
			get { return ResourceManager.GetString("RequiredNoneStyleImage_Error", resourceCulture); }
		}

		internal static string RequiredStyleImage_Error
		{
			get { return ResourceManager.GetString("RequiredStyleImage_Error", resourceCulture); }
		}

		internal static string SetUnicodeConfirmation_Text
		{
			get { return ResourceManager.GetString("SetUnicodeConfirmation_Text", resourceCulture); }
		}

		internal static string StandardKeyboardHandlingIsActivated_Warning
		{
			get { return ResourceManager.GetString("StandardKeyboardHandlingIsActivated_Warning", resourceCulture); }
		}

		internal static string StartVisuNotExistingPattern
		{
			get { return ResourceManager.GetString("StartVisuNotExistingPattern", resourceCulture); }
		}

		internal static string StartVisuNotInstantiated
		{
			get { return ResourceManager.GetString("StartVisuNotInstantiated", resourceCulture); }
		}

		internal static string TableArrayTypeMismatch_Error
		{
			get { return ResourceManager.GetString("TableArrayTypeMismatch_Error", resourceCulture); }
		}

		internal static string TableNoVariableForColumn_Error
		{
			get { return ResourceManager.GetString("TableNoVariableForColumn_Error", resourceCulture); }
		}

		internal static string TextListEnumerationVariableTypeMismatch_Error
		{
			get { return ResourceManager.GetString("TextListEnumerationVariableTypeMismatch_Error", resourceCulture); }
		}

		internal static string TooLongVisuPath_Warning
		{
			get { return ResourceManager.GetString("TooLongVisuPath_Warning", resourceCulture); }
		}

		internal static string TouchHandlingRequires355Compiler
		{
			get { return ResourceManager.GetString("TouchHandlingRequires355Compiler", resourceCulture); }
		}

		internal static string TouchHandlingRequires355Device
		{
			get { return ResourceManager.GetString("TouchHandlingRequires355Device", resourceCulture); }
		}

		internal static string TraceEmptyPacketNameConfigured_Error
		{
			get { return ResourceManager.GetString("TraceEmptyPacketNameConfigured_Error", resourceCulture); }
		}

		internal static string TraceInvalidBufferSize_Error
		{
			get { return ResourceManager.GetString("TraceInvalidBufferSize_Error", resourceCulture); }
		}

		internal static string TraceInvalidParameter2_Error
		{
			get { return ResourceManager.GetString("TraceInvalidParameter2_Error", resourceCulture); }
		}

		internal static string TraceInvalidParameterType_Error
		{
			get { return ResourceManager.GetString("TraceInvalidParameterType_Error", resourceCulture); }
		}

		internal static string TraceInvalidParameter_Error
		{
			get { return ResourceManager.GetString("TraceInvalidParameter_Error", resourceCulture); }
		}

		internal static string TraceInvalidTriggerLevelConfigured_Error
		{
			get { return ResourceManager.GetString("TraceInvalidTriggerLevelConfigured_Error", resourceCulture); }
		}

		internal static string TraceInvalidVariable_Error
		{
			get { return ResourceManager.GetString("TraceInvalidVariable_Error", resourceCulture); }
		}

		internal static string TraceNoBoolVar_Error
		{
			get { return ResourceManager.GetString("TraceNoBoolVar_Error", resourceCulture); }
		}

		internal static string TraceNoTaskConfigured_Error
		{
			get { return ResourceManager.GetString("TraceNoTaskConfigured_Error", resourceCulture); }
		}

		internal static string TraceParameterNotFound_Error
		{
			get { return ResourceManager.GetString("TraceParameterNotFound_Error", resourceCulture); }
		}

		internal static string TraceUnknownVar_Error
		{
			get { return ResourceManager.GetString("TraceUnknownVar_Error", resourceCulture); }
		}

		internal static string TraceUnusedAdditionalYAxis
		{
			get { return ResourceManager.GetString("TraceUnusedAdditionalYAxis", resourceCulture); }
		}

		internal static string TraceVarMissingInDataSource_Error
		{
			get { return ResourceManager.GetString("TraceVarMissingInDataSource_Error", resourceCulture); }
		}

		internal static string TrendComponentsMissing_Error
		{
			get { return ResourceManager.GetString("TrendComponentsMissing_Error", resourceCulture); }
		}

		internal static string TrendNoDataserver_Warning
		{
			get { return ResourceManager.GetString("TrendNoDataserver_Warning", resourceCulture); }
		}

		internal static string TrendNotSupportedByDevice_Error
		{
			get { return ResourceManager.GetString("TrendNotSupportedByDevice_Error", resourceCulture); }
		}

		internal static string TrendRecordingNotFound_Error
		{
			get { return ResourceManager.GetString("TrendRecordingNotFound_Error", resourceCulture); }
		}

		internal static string UnknownApplication_Error
		{
			get { return ResourceManager.GetString("UnknownApplication_Error", resourceCulture); }
		}

		internal static string UnsupportedElementType_Error
		{
			get { return ResourceManager.GetString("UnsupportedElementType_Error", resourceCulture); }
		}

		internal static string UnsupportedTargetColor_Error
		{
			get { return ResourceManager.GetString("UnsupportedTargetColor_Error", resourceCulture); }
		}

		internal static string UnsupportedTargetFont_Error
		{
			get { return ResourceManager.GetString("UnsupportedTargetFont_Error", resourceCulture); }
		}

		internal static string UnsupportetButtonImagePosition_Warning
		{
			get { return ResourceManager.GetString("UnsupportetButtonImagePosition_Warning", resourceCulture); }
		}

		internal static string UnsupportetGradientFill_Error
		{
			get { return ResourceManager.GetString("UnsupportetGradientFill_Error", resourceCulture); }
		}

		internal static string UnsupportetGradientStyle_Error
		{
			get { return ResourceManager.GetString("UnsupportetGradientStyle_Error", resourceCulture); }
		}

		internal static string UnsupportetSemiTransparentDrawing_Error
		{
			get { return ResourceManager.GetString("UnsupportetSemiTransparentDrawing_Error", resourceCulture); }
		}

		internal static string ValueMustBeNumeric
		{
			get { return ResourceManager.GetString("ValueMustBeNumeric", resourceCulture); }
		}

		internal static string VariableSettings
		{
			get { return ResourceManager.GetString("VariableSettings", resourceCulture); }
		}

		internal static string VisuCallExpectedInTask_Pattern
		{
			get { return ResourceManager.GetString("VisuCallExpectedInTask_Pattern", resourceCulture); }
		}

		internal static string VisuCheck_AmbigousInterfaceVars
		{
			get { return ResourceManager.GetString("VisuCheck_AmbigousInterfaceVars", resourceCulture); }
		}

		internal static string VisuCheck_IgnoredInputAction
		{
			get { return ResourceManager.GetString("VisuCheck_IgnoredInputAction", resourceCulture); }
		}

		internal static string VisuCheck_LibraryGlobalsNotSupported
		{
			get { return ResourceManager.GetString("VisuCheck_LibraryGlobalsNotSupported", resourceCulture); }
		}

		internal static string VisuCheck_SyntaxErrorInExprement
		{
			get { return ResourceManager.GetString("VisuCheck_SyntaxErrorInExprement", resourceCulture); }
		}

		internal static string VisuCheck_TypeErrorInExprement
		{
			get { return ResourceManager.GetString("VisuCheck_TypeErrorInExprement", resourceCulture); }
		}

		internal static string VisuDownload_SyncProviderName
		{
			get { return ResourceManager.GetString("VisuDownload_SyncProviderName", resourceCulture); }
		}

		internal static string VisuElemNotInstalled_Pattern
		{
			get { return ResourceManager.GetString("VisuElemNotInstalled_Pattern", resourceCulture); }
		}

		internal static string VisuElem_WrongGuidInAttribute
		{
			get { return ResourceManager.GetString("VisuElem_WrongGuidInAttribute", resourceCulture); }
		}

		internal static string VisuGlobalImagePoolSelectionVerificationHook
		{
			get { return ResourceManager.GetString("VisuGlobalImagePoolSelectionVerificationHook", resourceCulture); }
		}

		internal static string VisuGlobalTextListSelectionVerificationHook
		{
			get { return ResourceManager.GetString("VisuGlobalTextListSelectionVerificationHook", resourceCulture); }
		}

		internal static string VisuLightNotSupportedProperty_Error
		{
			get { return ResourceManager.GetString("VisuLightNotSupportedProperty_Error", resourceCulture); }
		}

		internal static string VisuProfileTooOldForConversion
		{
			get { return ResourceManager.GetString("VisuProfileTooOldForConversion", resourceCulture); }
		}

		internal static string VisuProfileTooOldOrCompilerTooNew
		{
			get { return ResourceManager.GetString("VisuProfileTooOldOrCompilerTooNew", resourceCulture); }
		}

		internal static string VisuUserMgmt_DownloadUser_Hint
		{
			get { return ResourceManager.GetString("VisuUserMgmt_DownloadUser_Hint", resourceCulture); }
		}

		internal static string VisuUserMgmt_DownloadUser_NotYet
		{
			get { return ResourceManager.GetString("VisuUserMgmt_DownloadUser_NotYet", resourceCulture); }
		}

		internal static string VisuUserMgmt_Error_Groupname
		{
			get { return ResourceManager.GetString("VisuUserMgmt_Error_Groupname", resourceCulture); }
		}

		internal static string VisualManagerMissing
		{
			get { return ResourceManager.GetString("VisualManagerMissing", resourceCulture); }
		}

		internal static string VisualSourcePosition_Hotkey
		{
			get { return ResourceManager.GetString("VisualSourcePosition_Hotkey", resourceCulture); }
		}

		internal static string VisualSourcePosition_VisuBackground
		{
			get { return ResourceManager.GetString("VisualSourcePosition_VisuBackground", resourceCulture); }
		}

		internal static string VisualStyleNotInstalled
		{
			get { return ResourceManager.GetString("VisualStyleNotInstalled", resourceCulture); }
		}

		internal static string VisualStylesNotSupportedByLibs
		{
			get { return ResourceManager.GetString("VisualStylesNotSupportedByLibs", resourceCulture); }
		}

		internal static string VisualizationNotAvailable_Error
		{
			get { return ResourceManager.GetString("VisualizationNotAvailable_Error", resourceCulture); }
		}

		internal static string Visualizations
		{
			get { return ResourceManager.GetString("Visualizations", resourceCulture); }
		}

		internal static string Warning_ConstraintChecker_RealPaintCommands
		{
			get { return ResourceManager.GetString("Warning_ConstraintChecker_RealPaintCommands", resourceCulture); }
		}

		internal static string Warning_ConstraintChecker_UnresolvedStaticImageId
		{
			get { return ResourceManager.GetString("Warning_ConstraintChecker_UnresolvedStaticImageId", resourceCulture); }
		}

		internal static string Warning_FontSetting_AutoFontSize_NotSupportedByDevice
		{
			get { return ResourceManager.GetString("Warning_FontSetting_AutoFontSize_NotSupportedByDevice", resourceCulture); }
		}

		internal static string Warning_MissingDialog
		{
			get { return ResourceManager.GetString("Warning_MissingDialog", resourceCulture); }
		}

		internal static string Warning_SeveralMainStartHtm
		{
			get { return ResourceManager.GetString("Warning_SeveralMainStartHtm", resourceCulture); }
		}

		internal static string Warning_StyleAndVisuProfilMismatch
		{
			get { return ResourceManager.GetString("Warning_StyleAndVisuProfilMismatch", resourceCulture); }
		}

		internal static string Warning_VisuElems_ValueFormatMismatch
		{
			get { return ResourceManager.GetString("Warning_VisuElems_ValueFormatMismatch", resourceCulture); }
		}

		internal static string Warning_VisuElems_ValueFormat_Wrongdata
		{
			get { return ResourceManager.GetString("Warning_VisuElems_ValueFormat_Wrongdata", resourceCulture); }
		}

		internal static string WebVisu_ClientNoLongerSupported
		{
			get { return ResourceManager.GetString("WebVisu_ClientNoLongerSupported", resourceCulture); }
		}

		internal static string WebvisuExtensionAccessFailed
		{
			get { return ResourceManager.GetString("WebvisuExtensionAccessFailed", resourceCulture); }
		}

		internal static string WebvisuExtensionNotFound
		{
			get { return ResourceManager.GetString("WebvisuExtensionNotFound", resourceCulture); }
		}

		internal static string Webvisu_CreatingHtmlFiles
		{
			get { return ResourceManager.GetString("Webvisu_CreatingHtmlFiles", resourceCulture); }
		}

		internal static string Webvisu_CreatingXmlFiles
		{
			get { return ResourceManager.GetString("Webvisu_CreatingXmlFiles", resourceCulture); }
		}

		internal static string WrongExpressionType_Error
		{
			get { return ResourceManager.GetString("WrongExpressionType_Error", resourceCulture); }
		}

		internal static string XY_ERR_InvalidAutoUpdEnaVar
		{
			get { return ResourceManager.GetString("XY_ERR_InvalidAutoUpdEnaVar", resourceCulture); }
		}

		internal static string XY_ERR_InvalidAutoUpdEnaVarType
		{
			get { return ResourceManager.GetString("XY_ERR_InvalidAutoUpdEnaVarType", resourceCulture); }
		}

		internal static string XY_ERR_InvalidAxVariable
		{
			get { return ResourceManager.GetString("XY_ERR_InvalidAxVariable", resourceCulture); }
		}

		internal static string XY_ERR_InvalidBgVariable
		{
			get { return ResourceManager.GetString("XY_ERR_InvalidBgVariable", resourceCulture); }
		}

		internal static string XY_ERR_InvalidCursorPosVariable
		{
			get { return ResourceManager.GetString("XY_ERR_InvalidCursorPosVariable", resourceCulture); }
		}

		internal static string XY_ERR_InvalidCursorPosVariableType
		{
			get { return ResourceManager.GetString("XY_ERR_InvalidCursorPosVariableType", resourceCulture); }
		}

		internal static string XY_ERR_InvalidCurveValueVariable
		{
			get { return ResourceManager.GetString("XY_ERR_InvalidCurveValueVariable", resourceCulture); }
		}

		internal static string XY_ERR_InvalidCurveValueVariableType
		{
			get { return ResourceManager.GetString("XY_ERR_InvalidCurveValueVariableType", resourceCulture); }
		}

		internal static string XY_ERR_InvalidCvDataXVariable
		{
			get { return ResourceManager.GetString("XY_ERR_InvalidCvDataXVariable", resourceCulture); }
		}

		internal static string XY_ERR_InvalidCvDataXVariableType
		{
			get { return ResourceManager.GetString("XY_ERR_InvalidCvDataXVariableType", resourceCulture); }
		}

		internal static string XY_ERR_InvalidCvDataYVariable
		{
			get { return ResourceManager.GetString("XY_ERR_InvalidCvDataYVariable", resourceCulture); }
		}

		internal static string XY_ERR_InvalidCvDataYVariableType
		{
			get { return ResourceManager.GetString("XY_ERR_InvalidCvDataYVariableType", resourceCulture); }
		}

		internal static string XY_ERR_InvalidCvVariable
		{
			get { return ResourceManager.GetString("XY_ERR_InvalidCvVariable", resourceCulture); }
		}

		internal static string XY_ERR_InvalidUpdateVariable
		{
			get { return ResourceManager.GetString("XY_ERR_InvalidUpdateVariable", resourceCulture); }
		}

		internal static string XY_ERR_InvalidUpdateVariableType
		{
			get { return ResourceManager.GetString("XY_ERR_InvalidUpdateVariableType", resourceCulture); }
		}

		internal static string XY_ERR_InvalidVariableType
		{
			get { return ResourceManager.GetString("XY_ERR_InvalidVariableType", resourceCulture); }
		}

		internal static string XY_ERR_NoAxes
		{
			get { return ResourceManager.GetString("XY_ERR_NoAxes", resourceCulture); }
		}

		internal static string XY_ERR_NoAxesX
		{
			get { return ResourceManager.GetString("XY_ERR_NoAxesX", resourceCulture); }
		}

		internal static string XY_ERR_NoAxesY
		{
			get { return ResourceManager.GetString("XY_ERR_NoAxesY", resourceCulture); }
		}

		internal static string XY_ERR_NoCurves
		{
			get { return ResourceManager.GetString("XY_ERR_NoCurves", resourceCulture); }
		}

		internal static string XY_ERR_NoData
		{
			get { return ResourceManager.GetString("XY_ERR_NoData", resourceCulture); }
		}

		internal static string XY_ERR_NoPacketContainer
		{
			get { return ResourceManager.GetString("XY_ERR_NoPacketContainer", resourceCulture); }
		}

		internal static string NoStartVisuDisplayArbitrary
		{
			get { return ResourceManager.GetString("NoStartVisuDisplayArbitrary", resourceCulture); }
		}

		internal static string NoActiveVisuProfile_Error
		{
			get { return ResourceManager.GetString("NoActiveVisuProfile_Error", resourceCulture); }
		}

		internal static string VisualManagerObjectName
		{
			get { return ResourceManager.GetString("VisualManagerObjectName", resourceCulture); }
		}

		internal static string WebVisualizationObjectName
		{
			get { return ResourceManager.GetString("WebVisualizationObjectName", resourceCulture); }
		}

		internal static string DuplicateElementInstanceName_Error
		{
			get { return ResourceManager.GetString("DuplicateElementInstanceName_Error", resourceCulture); }
		}

		internal static string InvalidStartVisuDisplayArbitrary
		{
			get { return ResourceManager.GetString("InvalidStartVisuDisplayArbitrary", resourceCulture); }
		}
	

		internal static string StyleEntryNotExisting_Warning
		{
			get { return ResourceManager.GetString("StyleEntryNotExisting_Warning", resourceCulture); }
		}

		internal static string InvalidHotkeyName_Error
		{
			get { return ResourceManager.GetString("InvalidHotkeyName_Error", resourceCulture); }
		}
	}
}
