namespace Modbus.Server
{
  /// <summary>
  /// Class with some data interchange constants used by Modbus device bindings.
  /// </summary>
  public static class ModbusCommon
  {
    /// <summary>
    /// Id of the General parameters group.
    /// </summary>
    public const int GeneralParametersGroupId = 0;

    /// <summary>
    /// Name of the section of the oem_custom.xml file
    /// that refers to this custom component.
    /// </summary>
    public const string OemCustomSectionName = "Modbus.Server";

    /// <summary>
    /// Property key name. This property indicates if the operation mode must be set with the Module diagnostic.
    /// </summary>
    public const string IsModuleDiagnosticPropertyKey = "IsModuleDiagnostic";

    /// <summary>
    /// Id of the Advanced parameters group.
    /// </summary>
    public const int AdvancedSettingsGroupId = 1;

    /// <summary>
    /// Id of the Filter parameters group.
    /// </summary>
    public const int FiltersGroupId = 2;

    /// <summary>
    /// Id of the "Modbus parameter" header.
    /// </summary>
    public const long ParameterListHeaderId = 10000;
    #region Mapping parameter

    /// <summary>
    /// ID of the first mapping parameter.
    /// </summary>
    public const long FirstMappingParameterId = 10002;

    /// <summary>
    /// "VariableName" subelement.
    /// </summary>
    public const string VariableNameSubelement = "VariableName";

    /// <summary>
    /// Offset that indicates the name of the mapping variable in the structure.
    /// </summary>
    public const short VariableNameOffset = 0;

    /// <summary>
    /// "DataType" subelement.
    /// </summary>
    public const string DataTypeSubelement = "DataType";

    /// <summary>
    /// Offset that indicates the modbus type in the structure.
    /// </summary>
    public const short DataTypeOffSet = 1;

    /// <summary>
    /// "StartAddress" subelement.
    /// </summary>
    public const string StartAddressSubelement = "StartAddress";

    /// <summary>
    /// Offset that indicates the start address in the structure.
    /// </summary>
    public const short StartAddressOffSet = 2;

    /// <summary>
    /// "Size" subelement.
    /// </summary>
    public const string SizeSubelement = "Size";

    /// <summary>
    /// Offset that indicates the number of registers in the structure.
    /// </summary>
    public const short SizeOffSet = 3;

    /// <summary>
    /// Offset that indicates the default size in the structure.
    /// </summary>
    public const short DefaultSizeOffSet = 5;

    /// <summary>
    /// The Range offset.
    /// </summary>
    public const short RangeOffSet = 4;
    #endregion
  }
}
