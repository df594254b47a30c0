namespace Veltebex.PIDControl.Plugin.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Veltebex.PIDControl.Plugin.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static System.Drawing.Bitmap _1leftarrow_32 {
            get {
                object obj = ResourceManager.GetObject("1leftarrow-32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string ActualValueContext_Text {
            get {
                return ResourceManager.GetString("ActualValueContext_Text", resourceCulture);
            }
        }
        
        internal static string AdvancedSettingsTab_Text {
            get {
                return ResourceManager.GetString("AdvancedSettingsTab_Text", resourceCulture);
            }
        }
        
        internal static string ALibNotFoundError_Text {
            get {
                return ResourceManager.GetString("ALibNotFoundError_Text", resourceCulture);
            }
        }
        
        internal static string AutofitButton_TooltipText {
            get {
                return ResourceManager.GetString("AutofitButton_TooltipText", resourceCulture);
            }
        }
        
        internal static string AutofitItem_Text {
            get {
                return ResourceManager.GetString("AutofitItem_Text", resourceCulture);
            }
        }
        
        internal static string Automatic_Text {
            get {
                return ResourceManager.GetString("Automatic_Text", resourceCulture);
            }
        }
        
        internal static string AutomaticStop_Text {
            get {
                return ResourceManager.GetString("AutomaticStop_Text", resourceCulture);
            }
        }
        
        internal static string AutomaticStopLabel_Text {
            get {
                return ResourceManager.GetString("AutomaticStopLabel_Text", resourceCulture);
            }
        }
        
        internal static string AutomaticTaskCheck_Text {
            get {
                return ResourceManager.GetString("AutomaticTaskCheck_Text", resourceCulture);
            }
        }
        
        internal static string AutoMode_Text {
            get {
                return ResourceManager.GetString("AutoMode_Text", resourceCulture);
            }
        }
        
        internal static string Autosetup_Restrictions_Text {
            get {
                return ResourceManager.GetString("Autosetup_Restrictions_Text", resourceCulture);
            }
        }
        
        internal static string AutoSetup_Text {
            get {
                return ResourceManager.GetString("AutoSetup_Text", resourceCulture);
            }
        }
        
        internal static string AutosetupLink_Text {
            get {
                return ResourceManager.GetString("AutosetupLink_Text", resourceCulture);
            }
        }
        
        internal static string AutosetupParamtersGroup_Text {
            get {
                return ResourceManager.GetString("AutosetupParamtersGroup_Text", resourceCulture);
            }
        }
        
        internal static string AutosetupSettingsGroup_Text {
            get {
                return ResourceManager.GetString("AutosetupSettingsGroup_Text", resourceCulture);
            }
        }
        
        internal static string AutosetupTitle_Text {
            get {
                return ResourceManager.GetString("AutosetupTitle_Text", resourceCulture);
            }
        }
        
        internal static string AutoTuneQuestion_Caption {
            get {
                return ResourceManager.GetString("AutoTuneQuestion_Caption", resourceCulture);
            }
        }
        
        internal static string AutoTuneQuestion_Text {
            get {
                return ResourceManager.GetString("AutoTuneQuestion_Text", resourceCulture);
            }
        }
        
        internal static string AxisXGroup_Text {
            get {
                return ResourceManager.GetString("AxisXGroup_Text", resourceCulture);
            }
        }
        
        internal static string AxisYGroupLabel_Text {
            get {
                return ResourceManager.GetString("AxisYGroupLabel_Text", resourceCulture);
            }
        }
        
        internal static string BiasCheck_Text {
            get {
                return ResourceManager.GetString("BiasCheck_Text", resourceCulture);
            }
        }
        
        internal static string BiasLabel_Text {
            get {
                return ResourceManager.GetString("BiasLabel_Text", resourceCulture);
            }
        }
        
        internal static string BuildingError_Notification {
            get {
                return ResourceManager.GetString("BuildingError_Notification", resourceCulture);
            }
        }
        
        internal static string ButtonsShiftContext_Text {
            get {
                return ResourceManager.GetString("ButtonsShiftContext_Text", resourceCulture);
            }
        }
        
        internal static string Cancel_Text {
            get {
                return ResourceManager.GetString("Cancel_Text", resourceCulture);
            }
        }
        
        internal static string CancelButton_Text {
            get {
                return ResourceManager.GetString("CancelButton_Text", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap chart_line {
            get {
                object obj = ResourceManager.GetObject("chart_line", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string ChartConfigTitleForm_Text {
            get {
                return ResourceManager.GetString("ChartConfigTitleForm_Text", resourceCulture);
            }
        }
        
        internal static string ChartDetailsGroup_Text {
            get {
                return ResourceManager.GetString("ChartDetailsGroup_Text", resourceCulture);
            }
        }
        
        internal static string ChartFile_Text {
            get {
                return ResourceManager.GetString("ChartFile_Text", resourceCulture);
            }
        }
        
        internal static string ChartGroup_Text {
            get {
                return ResourceManager.GetString("ChartGroup_Text", resourceCulture);
            }
        }
        
        internal static string ClearContext_Text {
            get {
                return ResourceManager.GetString("ClearContext_Text", resourceCulture);
            }
        }
        
        internal static string ConfigChartButton_Text {
            get {
                return ResourceManager.GetString("ConfigChartButton_Text", resourceCulture);
            }
        }
        
        internal static string Control_Text {
            get {
                return ResourceManager.GetString("Control_Text", resourceCulture);
            }
        }
        
        internal static string ControlDirectionLabel_Text {
            get {
                return ResourceManager.GetString("ControlDirectionLabel_Text", resourceCulture);
            }
        }
        
        internal static string ControlDirectItem_Text {
            get {
                return ResourceManager.GetString("ControlDirectItem_Text", resourceCulture);
            }
        }
        
        internal static string ControlLabel_Text {
            get {
                return ResourceManager.GetString("ControlLabel_Text", resourceCulture);
            }
        }
        
        internal static string ControlReverseItem_Text {
            get {
                return ResourceManager.GetString("ControlReverseItem_Text", resourceCulture);
            }
        }
        
        internal static string ControlSettingsGroup_Text {
            get {
                return ResourceManager.GetString("ControlSettingsGroup_Text", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap cycle_32 {
            get {
                object obj = ResourceManager.GetObject("cycle-32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string Cycle_Text {
            get {
                return ResourceManager.GetString("Cycle_Text", resourceCulture);
            }
        }
        
        internal static string DeadBandCheck_Text {
            get {
                return ResourceManager.GetString("DeadBandCheck_Text", resourceCulture);
            }
        }
        
        internal static string DeadBandLabel_Text {
            get {
                return ResourceManager.GetString("DeadBandLabel_Text", resourceCulture);
            }
        }
        
        internal static string DeadBandUnit_Text {
            get {
                return ResourceManager.GetString("DeadBandUnit_Text", resourceCulture);
            }
        }
        
        internal static string DefaultButton_Text {
            get {
                return ResourceManager.GetString("DefaultButton_Text", resourceCulture);
            }
        }
        
        internal static string Delete_Text {
            get {
                return ResourceManager.GetString("Delete_Text", resourceCulture);
            }
        }
        
        internal static string derivPvCheck_Text {
            get {
                return ResourceManager.GetString("derivPvCheck_Text", resourceCulture);
            }
        }
        
        internal static string Direct_Text {
            get {
                return ResourceManager.GetString("Direct_Text", resourceCulture);
            }
        }
        
        internal static string DisableMVContext_Text {
            get {
                return ResourceManager.GetString("DisableMVContext_Text", resourceCulture);
            }
        }
        
        internal static string DisablePVContext_Text {
            get {
                return ResourceManager.GetString("DisablePVContext_Text", resourceCulture);
            }
        }
        
        internal static string DisableSPContext_Text {
            get {
                return ResourceManager.GetString("DisableSPContext_Text", resourceCulture);
            }
        }
        
        internal static string DisplayMode_Text {
            get {
                return ResourceManager.GetString("DisplayMode_Text", resourceCulture);
            }
        }
        
        internal static string DissociateTaskWarning_Text {
            get {
                return ResourceManager.GetString("DissociateTaskWarning_Text", resourceCulture);
            }
        }
        
        internal static string dlgFilter_Text {
            get {
                return ResourceManager.GetString("dlgFilter_Text", resourceCulture);
            }
        }
        
        internal static string EnableDerivativeActionCheck_Text {
            get {
                return ResourceManager.GetString("EnableDerivativeActionCheck_Text", resourceCulture);
            }
        }
        
        internal static string EnableDerivativeActionOnPVCheck_Text {
            get {
                return ResourceManager.GetString("EnableDerivativeActionOnPVCheck_Text", resourceCulture);
            }
        }
        
        internal static string EnableIntegralActionCheck_Text {
            get {
                return ResourceManager.GetString("EnableIntegralActionCheck_Text", resourceCulture);
            }
        }
        
        internal static string EnableMVContext_Text {
            get {
                return ResourceManager.GetString("EnableMVContext_Text", resourceCulture);
            }
        }
        
        internal static string EnablePoportionalActionCheck_Text {
            get {
                return ResourceManager.GetString("EnablePoportionalActionCheck_Text", resourceCulture);
            }
        }
        
        internal static string EnablePVContext_Text {
            get {
                return ResourceManager.GetString("EnablePVContext_Text", resourceCulture);
            }
        }
        
        internal static string EnableSPContext_Text {
            get {
                return ResourceManager.GetString("EnableSPContext_Text", resourceCulture);
            }
        }
        
        internal static string Error_Text {
            get {
                return ResourceManager.GetString("Error_Text", resourceCulture);
            }
        }
        
        internal static string ExecutionCycle_Text {
            get {
                return ResourceManager.GetString("ExecutionCycle_Text", resourceCulture);
            }
        }
        
        internal static string FieldEmptyError_Text {
            get {
                return ResourceManager.GetString("FieldEmptyError_Text", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap filesaveas_32 {
            get {
                object obj = ResourceManager.GetObject("filesaveas-32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string Finish_Text {
            get {
                return ResourceManager.GetString("Finish_Text", resourceCulture);
            }
        }
        
        internal static string FinishButton_Text {
            get {
                return ResourceManager.GetString("FinishButton_Text", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap folder_open {
            get {
                object obj = ResourceManager.GetObject("folder_open", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Folder_Open_icon {
            get {
                object obj = ResourceManager.GetObject("Folder-Open-icon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Gnome_Edit_Clear_32 {
            get {
                object obj = ResourceManager.GetObject("Gnome-Edit-Clear-32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Gnome_Zoom_In_32 {
            get {
                object obj = ResourceManager.GetObject("Gnome-Zoom-In-32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string GPCheck_Text {
            get {
                return ResourceManager.GetString("GPCheck_Text", resourceCulture);
            }
        }
        
        internal static string GPLabel_Text {
            get {
                return ResourceManager.GetString("GPLabel_Text", resourceCulture);
            }
        }
        
        internal static string GsLabel_Text {
            get {
                return ResourceManager.GetString("GsLabel_Text", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap icon_PLC {
            get {
                object obj = ResourceManager.GetObject("icon_PLC", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap icon175x175 {
            get {
                object obj = ResourceManager.GetObject("icon175x175", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string InputOutputGroup_Text {
            get {
                return ResourceManager.GetString("InputOutputGroup_Text", resourceCulture);
            }
        }
        
        internal static string InvalidExpressionError_Text {
            get {
                return ResourceManager.GetString("InvalidExpressionError_Text", resourceCulture);
            }
        }
        
        internal static string InvalidFileError_Text {
            get {
                return ResourceManager.GetString("InvalidFileError_Text", resourceCulture);
            }
        }
        
        internal static string InvalidNumberError_Text {
            get {
                return ResourceManager.GetString("InvalidNumberError_Text", resourceCulture);
            }
        }
        
        internal static string InvalidTypeVariableError_Text {
            get {
                return ResourceManager.GetString("InvalidTypeVariableError_Text", resourceCulture);
            }
        }
        
        internal static string KB_Text {
            get {
                return ResourceManager.GetString("KB_Text", resourceCulture);
            }
        }
        
        internal static string KeyNotFoundException_Text {
            get {
                return ResourceManager.GetString("KeyNotFoundException_Text", resourceCulture);
            }
        }
        
        internal static string LeftButton_TooltipText {
            get {
                return ResourceManager.GetString("LeftButton_TooltipText", resourceCulture);
            }
        }
        
        internal static string LibNotFoundError_Text {
            get {
                return ResourceManager.GetString("LibNotFoundError_Text", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap Linha {
            get {
                object obj = ResourceManager.GetObject("Linha", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap load {
            get {
                object obj = ResourceManager.GetObject("load", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string Load_Text {
            get {
                return ResourceManager.GetString("Load_Text", resourceCulture);
            }
        }
        
        internal static string LoadLink_Text {
            get {
                return ResourceManager.GetString("LoadLink_Text", resourceCulture);
            }
        }
        
        internal static string LoadParametersTitleForm_Text {
            get {
                return ResourceManager.GetString("LoadParametersTitleForm_Text", resourceCulture);
            }
        }
        
        internal static string Log {
            get {
                return ResourceManager.GetString("Log", resourceCulture);
            }
        }
        
        internal static string logCreateFile_Text {
            get {
                return ResourceManager.GetString("logCreateFile_Text", resourceCulture);
            }
        }
        
        internal static string LogDeclaration {
            get {
                return ResourceManager.GetString("LogDeclaration", resourceCulture);
            }
        }
        
        internal static string LogDeclarationRetain {
            get {
                return ResourceManager.GetString("LogDeclarationRetain", resourceCulture);
            }
        }
        
        internal static string LogDescriptionGroupBox_Text {
            get {
                return ResourceManager.GetString("LogDescriptionGroupBox_Text", resourceCulture);
            }
        }
        
        internal static string LogEnableCheckBox_Text {
            get {
                return ResourceManager.GetString("LogEnableCheckBox_Text", resourceCulture);
            }
        }
        
        internal static string LogEnabledLabel_Text {
            get {
                return ResourceManager.GetString("LogEnabledLabel_Text", resourceCulture);
            }
        }
        
        internal static string LogFileSizeLabel_Text {
            get {
                return ResourceManager.GetString("LogFileSizeLabel_Text", resourceCulture);
            }
        }
        
        internal static string LogImplementation {
            get {
                return ResourceManager.GetString("LogImplementation", resourceCulture);
            }
        }
        
        internal static string LogMaxSizeLabel_Text {
            get {
                return ResourceManager.GetString("LogMaxSizeLabel_Text", resourceCulture);
            }
        }
        
        internal static string LogRecordTimeLabel_Text {
            get {
                return ResourceManager.GetString("LogRecordTimeLabel_Text", resourceCulture);
            }
        }
        
        internal static string LogSampleLabel_Text {
            get {
                return ResourceManager.GetString("LogSampleLabel_Text", resourceCulture);
            }
        }
        
        internal static string logStop_Text {
            get {
                return ResourceManager.GetString("logStop_Text", resourceCulture);
            }
        }
        
        internal static string Manual_Text {
            get {
                return ResourceManager.GetString("Manual_Text", resourceCulture);
            }
        }
        
        internal static string ManualMV_Text {
            get {
                return ResourceManager.GetString("ManualMV_Text", resourceCulture);
            }
        }
        
        internal static string ManualMVCheck_Text {
            get {
                return ResourceManager.GetString("ManualMVCheck_Text", resourceCulture);
            }
        }
        
        internal static System.Drawing.Icon MasterToolIECXE {
            get {
                object obj = ResourceManager.GetObject("MasterToolIECXE", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static string MatrixDeterminentZeroException_Text {
            get {
                return ResourceManager.GetString("MatrixDeterminentZeroException_Text", resourceCulture);
            }
        }
        
        internal static string MatrixDimensionException_Text {
            get {
                return ResourceManager.GetString("MatrixDimensionException_Text", resourceCulture);
            }
        }
        
        internal static string MatrixNotSquareException_Text {
            get {
                return ResourceManager.GetString("MatrixNotSquareException_Text", resourceCulture);
            }
        }
        
        internal static string MatrixNullException_Text {
            get {
                return ResourceManager.GetString("MatrixNullException_Text", resourceCulture);
            }
        }
        
        internal static string MatrixSingularException_Text {
            get {
                return ResourceManager.GetString("MatrixSingularException_Text", resourceCulture);
            }
        }
        
        internal static string Maximum_MV_Text {
            get {
                return ResourceManager.GetString("Maximum_MV_Text", resourceCulture);
            }
        }
        
        internal static string Maximum_PV_Text {
            get {
                return ResourceManager.GetString("Maximum_PV_Text", resourceCulture);
            }
        }
        
        internal static string Maximum_Text {
            get {
                return ResourceManager.GetString("Maximum_Text", resourceCulture);
            }
        }
        
        internal static string MaximumLabel_Text {
            get {
                return ResourceManager.GetString("MaximumLabel_Text", resourceCulture);
            }
        }
        
        internal static string MaxVarMVCheck_Text {
            get {
                return ResourceManager.GetString("MaxVarMVCheck_Text", resourceCulture);
            }
        }
        
        internal static string MaxVarMVLabel_Text {
            get {
                return ResourceManager.GetString("MaxVarMVLabel_Text", resourceCulture);
            }
        }
        
        internal static string MethodLabel_Text {
            get {
                return ResourceManager.GetString("MethodLabel_Text", resourceCulture);
            }
        }
        
        internal static string Milliseconds_Text {
            get {
                return ResourceManager.GetString("Milliseconds_Text", resourceCulture);
            }
        }
        
        internal static string Minimum_Text {
            get {
                return ResourceManager.GetString("Minimum_Text", resourceCulture);
            }
        }
        
        internal static string MinimumLabel_Text {
            get {
                return ResourceManager.GetString("MinimumLabel_Text", resourceCulture);
            }
        }
        
        internal static string Minimun_MV_Text {
            get {
                return ResourceManager.GetString("Minimun_MV_Text", resourceCulture);
            }
        }
        
        internal static string Minimun_PV_Text {
            get {
                return ResourceManager.GetString("Minimun_PV_Text", resourceCulture);
            }
        }
        
        internal static string ModeLabel_Text {
            get {
                return ResourceManager.GetString("ModeLabel_Text", resourceCulture);
            }
        }
        
        internal static string MouseShiftContext_Text {
            get {
                return ResourceManager.GetString("MouseShiftContext_Text", resourceCulture);
            }
        }
        
        internal static string MVLabel_Text {
            get {
                return ResourceManager.GetString("MVLabel_Text", resourceCulture);
            }
        }
        
        internal static string MVProgressLabel_Text {
            get {
                return ResourceManager.GetString("MVProgressLabel_Text", resourceCulture);
            }
        }
        
        internal static string MVRawLabel_Text {
            get {
                return ResourceManager.GetString("MVRawLabel_Text", resourceCulture);
            }
        }
        
        internal static string mvRawMaximumTextValueError_Text {
            get {
                return ResourceManager.GetString("mvRawMaximumTextValueError_Text", resourceCulture);
            }
        }
        
        internal static string mvRawMinimumValueError_Text {
            get {
                return ResourceManager.GetString("mvRawMinimumValueError_Text", resourceCulture);
            }
        }
        
        internal static string MVValueLimits_Text {
            get {
                return ResourceManager.GetString("MVValueLimits_Text", resourceCulture);
            }
        }
        
        internal static string MVValuePercentualLimits_Text {
            get {
                return ResourceManager.GetString("MVValuePercentualLimits_Text", resourceCulture);
            }
        }
        
        internal static string Name_Text {
            get {
                return ResourceManager.GetString("Name_Text", resourceCulture);
            }
        }
        
        internal static string NameLabel_Text {
            get {
                return ResourceManager.GetString("NameLabel_Text", resourceCulture);
            }
        }
        
        internal static string NormalDisplayItem_Text {
            get {
                return ResourceManager.GetString("NormalDisplayItem_Text", resourceCulture);
            }
        }
        
        internal static string NormalPositionButton_TooltipText {
            get {
                return ResourceManager.GetString("NormalPositionButton_TooltipText", resourceCulture);
            }
        }
        
        internal static string NotAllowedExpressionError_Text {
            get {
                return ResourceManager.GetString("NotAllowedExpressionError_Text", resourceCulture);
            }
        }
        
        internal static string NotDeclaredVariableError_Text {
            get {
                return ResourceManager.GetString("NotDeclaredVariableError_Text", resourceCulture);
            }
        }
        
        internal static string NotGoodTFValueError_Text {
            get {
                return ResourceManager.GetString("NotGoodTFValueError_Text", resourceCulture);
            }
        }
        
        internal static string ObjectDoesNotBelongToMetaException_Text {
            get {
                return ResourceManager.GetString("ObjectDoesNotBelongToMetaException_Text", resourceCulture);
            }
        }
        
        internal static string Offline_Text {
            get {
                return ResourceManager.GetString("Offline_Text", resourceCulture);
            }
        }
        
        internal static string Ok_Text {
            get {
                return ResourceManager.GetString("Ok_Text", resourceCulture);
            }
        }
        
        internal static string OkButton_Text {
            get {
                return ResourceManager.GetString("OkButton_Text", resourceCulture);
            }
        }
        
        internal static string Online_Text {
            get {
                return ResourceManager.GetString("Online_Text", resourceCulture);
            }
        }
        
        internal static string OnLineLabel_Text {
            get {
                return ResourceManager.GetString("OnLineLabel_Text", resourceCulture);
            }
        }
        
        internal static string OnlineSettingsGroup_Text {
            get {
                return ResourceManager.GetString("OnlineSettingsGroup_Text", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap Open_folder_full_32 {
            get {
                object obj = ResourceManager.GetObject("Open-folder-full-32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Open_Folder_Full_icon {
            get {
                object obj = ResourceManager.GetObject("Open-Folder-Full-icon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string OpenContext_Text {
            get {
                return ResourceManager.GetString("OpenContext_Text", resourceCulture);
            }
        }
        
        internal static string OpenLogCommand_Description {
            get {
                return ResourceManager.GetString("OpenLogCommand_Description", resourceCulture);
            }
        }
        
        internal static string OpenLogCommand_Name {
            get {
                return ResourceManager.GetString("OpenLogCommand_Name", resourceCulture);
            }
        }
        
        internal static string OpenLogCommand_ToolTipText {
            get {
                return ResourceManager.GetString("OpenLogCommand_ToolTipText", resourceCulture);
            }
        }
        
        internal static string ParameterEngineeringRangeError_Text {
            get {
                return ResourceManager.GetString("ParameterEngineeringRangeError_Text", resourceCulture);
            }
        }
        
        internal static string ParameterGreaterOrEqualToError_Text {
            get {
                return ResourceManager.GetString("ParameterGreaterOrEqualToError_Text", resourceCulture);
            }
        }
        
        internal static string ParameterOutOfEngineeringRangeError_Text {
            get {
                return ResourceManager.GetString("ParameterOutOfEngineeringRangeError_Text", resourceCulture);
            }
        }
        
        internal static string ParameterOutOfPercentageRangeError_Text {
            get {
                return ResourceManager.GetString("ParameterOutOfPercentageRangeError_Text", resourceCulture);
            }
        }
        
        internal static string ParameterOutOfRawRangeError_Text {
            get {
                return ResourceManager.GetString("ParameterOutOfRawRangeError_Text", resourceCulture);
            }
        }
        
        internal static string ParameterRangeError_Text {
            get {
                return ResourceManager.GetString("ParameterRangeError_Text", resourceCulture);
            }
        }
        
        internal static string ParameterRawRangeError_Text {
            get {
                return ResourceManager.GetString("ParameterRawRangeError_Text", resourceCulture);
            }
        }
        
        internal static string PersonalizedItem_Text {
            get {
                return ResourceManager.GetString("PersonalizedItem_Text", resourceCulture);
            }
        }
        
        internal static string PIDChart_Text {
            get {
                return ResourceManager.GetString("PIDChart_Text", resourceCulture);
            }
        }
        
        internal static System.Drawing.Icon PidControl {
            get {
                object obj = ResourceManager.GetObject("PidControl", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static string PIDControlEditorControl_ErrorCode00 {
            get {
                return ResourceManager.GetString("PIDControlEditorControl_ErrorCode00", resourceCulture);
            }
        }
        
        internal static string PIDControlEditorControl_ErrorCode01 {
            get {
                return ResourceManager.GetString("PIDControlEditorControl_ErrorCode01", resourceCulture);
            }
        }
        
        internal static string PIDControlEditorControl_ErrorCode02 {
            get {
                return ResourceManager.GetString("PIDControlEditorControl_ErrorCode02", resourceCulture);
            }
        }
        
        internal static string PIDControlEditorControl_ErrorCode03_04 {
            get {
                return ResourceManager.GetString("PIDControlEditorControl_ErrorCode03_04", resourceCulture);
            }
        }
        
        internal static string PIDControlEditorControl_ErrorCode05 {
            get {
                return ResourceManager.GetString("PIDControlEditorControl_ErrorCode05", resourceCulture);
            }
        }
        
        internal static string PIDControlEditorControl_ErrorCode06 {
            get {
                return ResourceManager.GetString("PIDControlEditorControl_ErrorCode06", resourceCulture);
            }
        }
        
        internal static string PIDControlEditorControl_ErrorCode07 {
            get {
                return ResourceManager.GetString("PIDControlEditorControl_ErrorCode07", resourceCulture);
            }
        }
        
        internal static string PIDControlEditorControl_ErrorCode08 {
            get {
                return ResourceManager.GetString("PIDControlEditorControl_ErrorCode08", resourceCulture);
            }
        }
        
        internal static string PIDControlEditorControl_ErrorCode09 {
            get {
                return ResourceManager.GetString("PIDControlEditorControl_ErrorCode09", resourceCulture);
            }
        }
        
        internal static string PIDControlEditorControl_ErrorCode10 {
            get {
                return ResourceManager.GetString("PIDControlEditorControl_ErrorCode10", resourceCulture);
            }
        }
        
        internal static string PIDControlEditorControl_ErrorCodeUnknow {
            get {
                return ResourceManager.GetString("PIDControlEditorControl_ErrorCodeUnknow", resourceCulture);
            }
        }
        
        internal static string PIDControlEditorControl_StatusError {
            get {
                return ResourceManager.GetString("PIDControlEditorControl_StatusError", resourceCulture);
            }
        }
        
        internal static string PIDControlEditorControl_StatusOffline {
            get {
                return ResourceManager.GetString("PIDControlEditorControl_StatusOffline", resourceCulture);
            }
        }
        
        internal static string PIDControlEditorControl_StatusRun {
            get {
                return ResourceManager.GetString("PIDControlEditorControl_StatusRun", resourceCulture);
            }
        }
        
        internal static string PIDControlEditorControl_StatusStopped {
            get {
                return ResourceManager.GetString("PIDControlEditorControl_StatusStopped", resourceCulture);
            }
        }
        
        internal static string PIDControlEditorFactory_Description {
            get {
                return ResourceManager.GetString("PIDControlEditorFactory_Description", resourceCulture);
            }
        }
        
        internal static string PIDControlEditorView_Text {
            get {
                return ResourceManager.GetString("PIDControlEditorView_Text", resourceCulture);
            }
        }
        
        internal static string PIDControlObjectFactory_Description {
            get {
                return ResourceManager.GetString("PIDControlObjectFactory_Description", resourceCulture);
            }
        }
        
        internal static string PIDControlObjectFactory_Name {
            get {
                return ResourceManager.GetString("PIDControlObjectFactory_Name", resourceCulture);
            }
        }
        
        internal static string PIDLogView_Caption {
            get {
                return ResourceManager.GetString("PIDLogView_Caption", resourceCulture);
            }
        }
        
        internal static string PIDLogView_Description {
            get {
                return ResourceManager.GetString("PIDLogView_Description", resourceCulture);
            }
        }
        
        internal static string PIDParametersGroup_Text {
            get {
                return ResourceManager.GetString("PIDParametersGroup_Text", resourceCulture);
            }
        }
        
        internal static string PIDParametersTab_Text {
            get {
                return ResourceManager.GetString("PIDParametersTab_Text", resourceCulture);
            }
        }
        
        internal static string PidRetainDeclaration {
            get {
                return ResourceManager.GetString("PidRetainDeclaration", resourceCulture);
            }
        }
        
        internal static string PidRetainDeclarationArray {
            get {
                return ResourceManager.GetString("PidRetainDeclarationArray", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap player_time_32 {
            get {
                object obj = ResourceManager.GetObject("player_time-32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string PointsOnChartLabel_Text {
            get {
                return ResourceManager.GetString("PointsOnChartLabel_Text", resourceCulture);
            }
        }
        
        internal static string PreventModificationObject_Modify {
            get {
                return ResourceManager.GetString("PreventModificationObject_Modify", resourceCulture);
            }
        }
        
        internal static string PreventModificationObject_Remove {
            get {
                return ResourceManager.GetString("PreventModificationObject_Remove", resourceCulture);
            }
        }
        
        internal static string PreventModificationObject_Rename {
            get {
                return ResourceManager.GetString("PreventModificationObject_Rename", resourceCulture);
            }
        }
        
        internal static string ProcedureNotAllowedInformation_Text {
            get {
                return ResourceManager.GetString("ProcedureNotAllowedInformation_Text", resourceCulture);
            }
        }
        
        internal static string ProcessTab_Text {
            get {
                return ResourceManager.GetString("ProcessTab_Text", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap profiles {
            get {
                object obj = ResourceManager.GetObject("profiles", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string ProgramDeclaration {
            get {
                return ResourceManager.GetString("ProgramDeclaration", resourceCulture);
            }
        }
        
        internal static string ProgramImplementation {
            get {
                return ResourceManager.GetString("ProgramImplementation", resourceCulture);
            }
        }
        
        internal static string ProgramImprementationArray {
            get {
                return ResourceManager.GetString("ProgramImprementationArray", resourceCulture);
            }
        }
        
        internal static string Progress_Text {
            get {
                return ResourceManager.GetString("Progress_Text", resourceCulture);
            }
        }
        
        internal static string ProjectNotRunningMessage_Caption {
            get {
                return ResourceManager.GetString("ProjectNotRunningMessage_Caption", resourceCulture);
            }
        }
        
        internal static string ProjectNotRunningMessage_Text {
            get {
                return ResourceManager.GetString("ProjectNotRunningMessage_Text", resourceCulture);
            }
        }
        
        internal static string projectSettingsGroup_Text {
            get {
                return ResourceManager.GetString("projectSettingsGroup_Text", resourceCulture);
            }
        }
        
        internal static string PVEngineeringLabel_Text {
            get {
                return ResourceManager.GetString("PVEngineeringLabel_Text", resourceCulture);
            }
        }
        
        internal static string pvEngMaximumValueError_Text {
            get {
                return ResourceManager.GetString("pvEngMaximumValueError_Text", resourceCulture);
            }
        }
        
        internal static string pvEngMinimumValueError_Text {
            get {
                return ResourceManager.GetString("pvEngMinimumValueError_Text", resourceCulture);
            }
        }
        
        internal static string PvInDangerMessage_Caption {
            get {
                return ResourceManager.GetString("PvInDangerMessage_Caption", resourceCulture);
            }
        }
        
        internal static string PvInDangerMessage_Text {
            get {
                return ResourceManager.GetString("PvInDangerMessage_Text", resourceCulture);
            }
        }
        
        internal static string PVLabel_Text {
            get {
                return ResourceManager.GetString("PVLabel_Text", resourceCulture);
            }
        }
        
        internal static string PVProgressLabel_Text {
            get {
                return ResourceManager.GetString("PVProgressLabel_Text", resourceCulture);
            }
        }
        
        internal static string PVRawLabel_Text {
            get {
                return ResourceManager.GetString("PVRawLabel_Text", resourceCulture);
            }
        }
        
        internal static string pvRawMaximumValueError_Text {
            get {
                return ResourceManager.GetString("pvRawMaximumValueError_Text", resourceCulture);
            }
        }
        
        internal static string pvRawMinimumValueError_Text {
            get {
                return ResourceManager.GetString("pvRawMinimumValueError_Text", resourceCulture);
            }
        }
        
        internal static string PVUnit_Text {
            get {
                return ResourceManager.GetString("PVUnit_Text", resourceCulture);
            }
        }
        
        internal static string Read_Text {
            get {
                return ResourceManager.GetString("Read_Text", resourceCulture);
            }
        }
        
        internal static string RestartLabel_Text {
            get {
                return ResourceManager.GetString("RestartLabel_Text", resourceCulture);
            }
        }
        
        internal static string RestartLink_Text {
            get {
                return ResourceManager.GetString("RestartLink_Text", resourceCulture);
            }
        }
        
        internal static string Resume_Text {
            get {
                return ResourceManager.GetString("Resume_Text", resourceCulture);
            }
        }
        
        internal static string ReturnAutofitButton_TooltipText {
            get {
                return ResourceManager.GetString("ReturnAutofitButton_TooltipText", resourceCulture);
            }
        }
        
        internal static string Reverse_Text {
            get {
                return ResourceManager.GetString("Reverse_Text", resourceCulture);
            }
        }
        
        internal static string RightButton_TooltipText {
            get {
                return ResourceManager.GetString("RightButton_TooltipText", resourceCulture);
            }
        }
        
        internal static string RunButton_Text {
            get {
                return ResourceManager.GetString("RunButton_Text", resourceCulture);
            }
        }
        
        internal static string Sample_Text {
            get {
                return ResourceManager.GetString("Sample_Text", resourceCulture);
            }
        }
        
        internal static string SampleTimeAdjustmentError_Text {
            get {
                return ResourceManager.GetString("SampleTimeAdjustmentError_Text", resourceCulture);
            }
        }
        
        internal static string SampleTimeChartLabel_Text {
            get {
                return ResourceManager.GetString("SampleTimeChartLabel_Text", resourceCulture);
            }
        }
        
        internal static string SampleTimeLabel_Text {
            get {
                return ResourceManager.GetString("SampleTimeLabel_Text", resourceCulture);
            }
        }
        
        internal static string SampleTimePoorControlError_Text {
            get {
                return ResourceManager.GetString("SampleTimePoorControlError_Text", resourceCulture);
            }
        }
        
        internal static string Save_Text {
            get {
                return ResourceManager.GetString("Save_Text", resourceCulture);
            }
        }
        
        internal static string SaveContext_Text {
            get {
                return ResourceManager.GetString("SaveContext_Text", resourceCulture);
            }
        }
        
        internal static string SaveLink_Text {
            get {
                return ResourceManager.GetString("SaveLink_Text", resourceCulture);
            }
        }
        
        internal static string saveLogFile_Filter {
            get {
                return ResourceManager.GetString("saveLogFile_Filter", resourceCulture);
            }
        }
        
        internal static string saveLogFile_Title {
            get {
                return ResourceManager.GetString("saveLogFile_Title", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap scroll_leftright2_32 {
            get {
                object obj = ResourceManager.GetObject("scroll_leftright2-32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string SettingsChartTab_Text {
            get {
                return ResourceManager.GetString("SettingsChartTab_Text", resourceCulture);
            }
        }
        
        internal static string SPCheck_Text {
            get {
                return ResourceManager.GetString("SPCheck_Text", resourceCulture);
            }
        }
        
        internal static string SPEngineeringLabel_Text {
            get {
                return ResourceManager.GetString("SPEngineeringLabel_Text", resourceCulture);
            }
        }
        
        internal static string SPLabel_Text {
            get {
                return ResourceManager.GetString("SPLabel_Text", resourceCulture);
            }
        }
        
        internal static string SPProgressLabel_Text {
            get {
                return ResourceManager.GetString("SPProgressLabel_Text", resourceCulture);
            }
        }
        
        internal static string SPRawLabel_Text {
            get {
                return ResourceManager.GetString("SPRawLabel_Text", resourceCulture);
            }
        }
        
        internal static string SPUnit_Text {
            get {
                return ResourceManager.GetString("SPUnit_Text", resourceCulture);
            }
        }
        
        internal static string Start_Text {
            get {
                return ResourceManager.GetString("Start_Text", resourceCulture);
            }
        }
        
        internal static string StartButton_Text {
            get {
                return ResourceManager.GetString("StartButton_Text", resourceCulture);
            }
        }
        
        internal static string StartExperimentButton_Text {
            get {
                return ResourceManager.GetString("StartExperimentButton_Text", resourceCulture);
            }
        }
        
        internal static string Status_Text {
            get {
                return ResourceManager.GetString("Status_Text", resourceCulture);
            }
        }
        
        internal static string Step_Text {
            get {
                return ResourceManager.GetString("Step_Text", resourceCulture);
            }
        }
        
        internal static string StepLabel_Text {
            get {
                return ResourceManager.GetString("StepLabel_Text", resourceCulture);
            }
        }
        
        internal static string Stop_Text {
            get {
                return ResourceManager.GetString("Stop_Text", resourceCulture);
            }
        }
        
        internal static string StopExperimentButton_Text {
            get {
                return ResourceManager.GetString("StopExperimentButton_Text", resourceCulture);
            }
        }
        
        internal static string StoredPointsLabel_Text {
            get {
                return ResourceManager.GetString("StoredPointsLabel_Text", resourceCulture);
            }
        }
        
        internal static string TcLabel_Text {
            get {
                return ResourceManager.GetString("TcLabel_Text", resourceCulture);
            }
        }
        
        internal static string TDCheck_Text {
            get {
                return ResourceManager.GetString("TDCheck_Text", resourceCulture);
            }
        }
        
        internal static string TdeLabel_Text {
            get {
                return ResourceManager.GetString("TdeLabel_Text", resourceCulture);
            }
        }
        
        internal static string TDLabel_Text {
            get {
                return ResourceManager.GetString("TDLabel_Text", resourceCulture);
            }
        }
        
        internal static string TDUnit_Text {
            get {
                return ResourceManager.GetString("TDUnit_Text", resourceCulture);
            }
        }
        
        internal static string TF_Text {
            get {
                return ResourceManager.GetString("TF_Text", resourceCulture);
            }
        }
        
        internal static string TFOutOfRangeError_Text {
            get {
                return ResourceManager.GetString("TFOutOfRangeError_Text", resourceCulture);
            }
        }
        
        internal static string TFSampleTimeMultipleError_Text {
            get {
                return ResourceManager.GetString("TFSampleTimeMultipleError_Text", resourceCulture);
            }
        }
        
        internal static string TFUnit_Text {
            get {
                return ResourceManager.GetString("TFUnit_Text", resourceCulture);
            }
        }
        
        internal static string TICheck_Text {
            get {
                return ResourceManager.GetString("TICheck_Text", resourceCulture);
            }
        }
        
        internal static string TILabel_Text {
            get {
                return ResourceManager.GetString("TILabel_Text", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap Time_32 {
            get {
                object obj = ResourceManager.GetObject("Time-32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string Time_Text {
            get {
                return ResourceManager.GetString("Time_Text", resourceCulture);
            }
        }
        
        internal static string TIUnit_Text {
            get {
                return ResourceManager.GetString("TIUnit_Text", resourceCulture);
            }
        }
        
        internal static string TrendLinesContext_Text {
            get {
                return ResourceManager.GetString("TrendLinesContext_Text", resourceCulture);
            }
        }
        
        internal static string TunningForm_Text {
            get {
                return ResourceManager.GetString("TunningForm_Text", resourceCulture);
            }
        }
        
        internal static string UnassociatedTaskControllerAlert_Text {
            get {
                return ResourceManager.GetString("UnassociatedTaskControllerAlert_Text", resourceCulture);
            }
        }
        
        internal static string UnassociatedTaskControllerAlert_Title {
            get {
                return ResourceManager.GetString("UnassociatedTaskControllerAlert_Title", resourceCulture);
            }
        }
        
        internal static string Unit_Text {
            get {
                return ResourceManager.GetString("Unit_Text", resourceCulture);
            }
        }
        
        internal static string UnitLabel_Text {
            get {
                return ResourceManager.GetString("UnitLabel_Text", resourceCulture);
            }
        }
        
        internal static string Value_Text {
            get {
                return ResourceManager.GetString("Value_Text", resourceCulture);
            }
        }
        
        internal static string Variable_Text {
            get {
                return ResourceManager.GetString("Variable_Text", resourceCulture);
            }
        }
        
        internal static string VariableLabel_Text {
            get {
                return ResourceManager.GetString("VariableLabel_Text", resourceCulture);
            }
        }
        
        internal static string VectorDimensionException_Text {
            get {
                return ResourceManager.GetString("VectorDimensionException_Text", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap viewmag__32 {
            get {
                object obj = ResourceManager.GetObject("viewmag+-32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string ViewOptionsEngineeringItem_Text {
            get {
                return ResourceManager.GetString("ViewOptionsEngineeringItem_Text", resourceCulture);
            }
        }
        
        internal static string ViewOptionsLabel_Text {
            get {
                return ResourceManager.GetString("ViewOptionsLabel_Text", resourceCulture);
            }
        }
        
        internal static string ViewOptionsPercentItem_Text {
            get {
                return ResourceManager.GetString("ViewOptionsPercentItem_Text", resourceCulture);
            }
        }
        
        internal static string ViewOptionsRawItem_Text {
            get {
                return ResourceManager.GetString("ViewOptionsRawItem_Text", resourceCulture);
            }
        }
        
        internal static string Warning_Text {
            get {
                return ResourceManager.GetString("Warning_Text", resourceCulture);
            }
        }
        
        internal static string Write_Text {
            get {
                return ResourceManager.GetString("Write_Text", resourceCulture);
            }
        }
        
        internal static string WriteLabel_Text {
            get {
                return ResourceManager.GetString("WriteLabel_Text", resourceCulture);
            }
        }
        
        internal static string XAxisCycle_Text {
            get {
                return ResourceManager.GetString("XAxisCycle_Text", resourceCulture);
            }
        }
        
        internal static string XAxisCycleContext_Text {
            get {
                return ResourceManager.GetString("XAxisCycleContext_Text", resourceCulture);
            }
        }
        
        internal static string XAxisTime_Text {
            get {
                return ResourceManager.GetString("XAxisTime_Text", resourceCulture);
            }
        }
        
        internal static string XAxisTimeContext_Text {
            get {
                return ResourceManager.GetString("XAxisTimeContext_Text", resourceCulture);
            }
        }
        
        internal static string XDisplacementLabel_Text {
            get {
                return ResourceManager.GetString("XDisplacementLabel_Text", resourceCulture);
            }
        }
        
        internal static string YAxis_Text {
            get {
                return ResourceManager.GetString("YAxis_Text", resourceCulture);
            }
        }
        
        internal static string YMaxLabel_Text {
            get {
                return ResourceManager.GetString("YMaxLabel_Text", resourceCulture);
            }
        }
        
        internal static string YminLabel_Text {
            get {
                return ResourceManager.GetString("YminLabel_Text", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap Zoom_in_32 {
            get {
                object obj = ResourceManager.GetObject("Zoom-in-32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap zoom_out {
            get {
                object obj = ResourceManager.GetObject("zoom_out", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string ZoomReturnContext_Text {
            get {
                return ResourceManager.GetString("ZoomReturnContext_Text", resourceCulture);
            }
        }
    }
}
