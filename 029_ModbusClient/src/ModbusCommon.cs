namespace Modbus.Client
{
    /// <summary>
    /// Class containing common values for accessing the Modbus Cpu information and configuring Cpu modules.
    /// </summary>
    public static class ModbusCommon
    {
        /// <summary>
        /// The Modbus Mappings parameters list header identifier.
        /// </summary>
        public const long MappingsParameterListHeaderId = 10000;

        /// <summary>
        /// The first Modbus Mappings parameter identifier.
        /// </summary>
        public const long FirstMappingParameterId = MappingsParameterListHeaderId + 2;

        /// <summary>
        /// The Modbus requests/responses parameters list header identifier.
        /// </summary>
        public const long RequestsParameterListHeaderId = 40000;

        /// <summary>
        /// The first Modbus requests/responses parameter identifier.
        /// </summary>
        public const long FirstRequestParameterId = RequestsParameterListHeaderId + 2;

        /// <summary>
        /// The mappings XML value's variable subelement name.
        /// </summary>
        public const string MappingsValueVariableSubelement = "VariableName";

        /// <summary>
        /// The offset of the value's variable name.
        /// </summary>
        public const short MappingsVariableNameOffSet = 1;

        /// <summary>
        /// The mappings XML value's data type subelement name.
        /// </summary>
        public const string MappingsDataTypeSubelement = "DataType";

        /// <summary>
        /// The offset of the value's data type.
        /// </summary>
        public const short MappingsDataTypeOffSet = 2;

        /// <summary>
        /// The mappings XML data's starting address subelement name.
        /// </summary>
        public const string MappingsDataStartAddressSubelement = "StartAddress";

        /// <summary>
        /// The offset of the value's starting address.
        /// </summary>
        public const short MappingsStartAddressOffSet = 3;

        /// <summary>
        /// The mapping XML data's size subelement name.
        /// </summary>
        public const string MappingsDataSizeSubelement = "Size";

        /// <summary>
        /// The offset of the value's size.
        /// </summary>
        public const short MappingsSizeOffSet = 4;

        /// <summary>
        /// The offset of the value's default size.
        /// </summary>
        public const short MappingsDefaultSizeOffSet = 6;

        /// <summary>
        /// The mappings XML value's quality variable name subelement name.
        /// </summary>
        public const string MappingsQualityVariableNameSubelement = "QualityVariableName";

        /// <summary>
        /// The offset of value's quality variable name.
        /// </summary>
        public const short MappingsQualityVariableNameOffSet = 5;

        /// <summary>
        /// The requests/responses XML data's modbus function XML subelement name.
        /// </summary>
        public const string RequestsFuncionSubelement = "ModbusFunction";

        /// <summary>
        /// The requests/responses XML data's polling subelement name.
        /// </summary>
        public const string RequestsPollingSubelement = "Polling";

        /// <summary>
        /// The requests/responses XML data's read data start address subelement name.
        /// </summary>
        public const string RequestsReadDataStartSubelement = "ReadDataStart";

        /// <summary>
        /// The requests/responses XML data's read data size subelement name.
        /// </summary>
        public const string RequestsReadDataSizeSubelement = "ReadDataSize";

        /// <summary>
        /// The requests/responses XML data's write data start address subelement name.
        /// </summary>
        public const string RequestsWriteDataStartSubelement = "WriteDataStart";

        /// <summary>
        /// The requests/responses XML data's write data size subelement name.
        /// </summary>
        public const string RequestsWriteDataSizeSubelement = "WriteDataSize";

        /// <summary>
        /// The requests/responses XML data's diagnostic variable name XML subelement name.
        /// </summary>
        public const string RequestsDiagnosticNameSubelement = "Diagnostic";

        /// <summary>
        /// The requests/responses XML data's disable variable name XML subelement name.
        /// </summary>
        public const string RequestsDisableVariableNameSubelement = "DisableVariableName";

        /// <summary>
        /// The offset of the request's modbus function number.
        /// </summary>
        public const int RequestsFuncionOffSet = 1;

        /// <summary>
        /// The offset of the request's polling rate.
        /// </summary>
        public const int RequestsPollingOffSet = 2;

        /// <summary>
        /// The offset of the request's start read address.
        /// </summary>
        public const int RequestsReadDataStartOffSet = 3;

        /// <summary>
        /// The offset of the request's read size.
        /// </summary>
        public const int RequestsReadDataSizeOffSet = 4;

        /// <summary>
        /// The offset of the request's start read range.
        /// </summary>
        public const int RequestsReadDataRangeOffSet = 5;

        /// <summary>
        /// The offset of the request's start write address.
        /// </summary>
        public const int RequestsWriteDataStartOffSet = 6;

        /// <summary>
        /// The offset of the request's write size.
        /// </summary>
        public const int RequestsWriteDataSizeOffSet = 7;

        /// <summary>
        /// The offset of the request's start write range.
        /// </summary>
        public const int RequestsWriteDataRangeOffSet = 8;

        /// <summary>
        /// The offset of the request's diagnostic variable name.
        /// </summary>
        public const int RequestsDiagnosticOffSet = 9;

        /// <summary>
        /// The offset of the request's disable variable name.
        /// </summary>
        public const short RequestsDisableOffSet = 10;

        /// <summary>
        /// The Task cycle parameter's Id in the reference bus.
        /// </summary>
        public const long TaskCycleParameterId = 1;

        /// <summary>
        /// The Communication timeout parameter's Id in the reference bus.
        /// </summary>
        public const long CommunicationTimeOutParameterId = 1;

        /// <summary>
        /// The General Parameter's group id.
        /// </summary>
        public const int GeneralParametersGroupId = 0;

        /// <summary>
        /// The Advanced settings Parameter group id.
        /// </summary>
        public const int AdvancedSettingsGroupId = 1;

        /// <summary>
        /// The Ignore quality property section.
        /// </summary>
        public const string IgnoreQualityPropertySection = "Modbus";

        /// <summary>
        /// The Ignore quality property key.
        /// </summary>
        public const string IgnoreQualityPropertyKey = "IsIgnoreQualityProperty";
    }
}
