namespace Evsatro.Devices.ModuleBindings.CPUs
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.DeviceObject;
    using Evsatro.Devices.Configurations;

    /// <summary>
    ///     The aim of this class is to facilitate IO Management in CodeSys.
    ///     It is divided in two classes:
    ///     - Constants: defines all constants used in the IO Management.
    ///     - IoConnectorHelper: contains all complex commands, and generic commands.
    ///     This is a common class for several device plug-in projects.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1202:ElementsMustBeOrderedByAccess", Justification = "TODO: Fix and remove this when possible.")]
    [SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1203:ConstantsMustAppearBeforeFields", Justification = "TODO: Fix and remove this when possible.")]
    public static class IoConnectorCommon
    {
        /// <summary>
        /// String representation of the GUID with the file type identifier that identifies an integrated IO GlobalVariableList declaration Pou.
        /// </summary>
        public const string IntegratedIoGvlReservedIdentifier = "EA27ED6E-0E95-4C67-BD8E-E88B80CAFA09";

        /// <summary>
        /// String representation of the GUID with the file type identifier that identifies a CPU special variables declaration Gvl.
        /// </summary>
        public const string SpecialVariablesGvlReservedIdentifier = "23D87E5E-B4C2-4ED9-A926-1ED3D1ECFB66";

        /// <summary>
        /// String representation of the GUID with the file type identifier that identifies a CPU special variables declaration Gvl of a CPU with redundancy.
        /// </summary>
        public const string SpecialVariablesGvlCpuRedundancyReservedIdentifier = "F07145CB-35FE-4278-8CEB-C38AD7667003";

        /// <summary>
        /// String representation of the GUID with the file type identifier that identifies a CPU special variables declaration Pou.
        /// </summary>
        public const string SpecialVariablesPouReservedIdentifier = "CC5CD125-2F89-40F7-B519-3618DBD866ED";

        /// <summary>
        /// String representation of the GUID with the file type identifier that identifies a CPU special variables declaration Pou of a CPU with redundancy.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1606:ElementDocumentationMustHaveSummaryText", Justification = "TODO: Fix and remove this when possible.")]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1644:DocumentationHeadersMustNotContainBlankLines", Justification = "TODO: Fix and remove this when possible.")]
        public const string SpecialVariablesPouCpuRedundancyReservedIdentifier = "4AF25513-8CF2-48C7-97C4-B3B57BA0F01A";

        #region Parameter ID's

        /// <summary>
        /// Parameter identification for mapping variable - variable for input map. Read Only.
        /// </summary>
        public const long DigitalInputsMappingVariableParameterId = 0x80000000;

        /// <summary>
        /// Parameter identification for input filter time constant. Unit: Ms.
        /// </summary>
        public const long DigitalInputsFilterTimeConstantParameterId = 0x80000001;

        /// <summary>
        /// Gets first parameter identification for input filter time constant enable/disable. Common of all higher order filter enable parameters. See offsets below.
        /// </summary>
        public const long InputFilterEnableFirstParameterId = 0x80000002;

        /// <summary>
        /// Offset from higher order first parameter ID, for getting input filter time constant enable/disable of input 00.
        /// </summary>
        public const long Input00FilterEnableOffset = 0;

        /// <summary>
        /// Offset from higher order first parameter ID, for getting input filter time constant enable/disable of input 01.
        /// </summary>
        public const long Input01FilterEnableOffset = 1;

        /// <summary>
        /// Offset from higher order first parameter ID, for getting input filter time constant enable/disable of input 02.
        /// </summary>
        public const long Input02FilterEnableOffset = 2;

        /// <summary>
        /// Offset from higher order first parameter ID, for getting input filter time constant enable/disable of input 03.
        /// </summary>
        public const long Input03FilterEnableOffset = 3;

        /// <summary>
        /// Offset from higher order first parameter ID, for getting input filter time constant enable/disable of input 04.
        /// </summary>
        public const long Input04FilterEnableOffset = 4;

        /// <summary>
        /// Offset from higher order first parameter ID, for getting input filter time constant enable/disable of input 05.
        /// </summary>
        public const long Input05FilterEnableOffset = 5;

        /// <summary>
        /// Offset from higher order first parameter ID, for getting input filter time constant enable/disable of input 06.
        /// </summary>
        public const long Input06FilterEnableOffset = 6;

        /// <summary>
        /// Offset from higher order first parameter ID, for getting input filter time constant enable/disable of input 07.
        /// </summary>
        public const long Input07FilterEnableOffset = 7;

        /// <summary>
        /// Offset from higher order first parameter ID, for getting input filter time constant enable/disable of input 08.
        /// </summary>
        public const long Input08FilterEnableOffset = 8;

        /// <summary>
        /// Offset from higher order first parameter ID, for getting input filter time constant enable/disable of input 09.
        /// </summary>
        public const long Input09FilterEnableOffset = 9;

        /// <summary>
        /// Gets first parameter identification for fast input filter time constant enable/disable. Common of all higher order filter enable parameters. See offsets below.
        /// </summary>
        public const long FastInputFilterEnableFirstParameterId = 0x8000000C;

        #endregion Input Parameter ID's

        #region Output Parameter ID's

        /// <summary>
        ///     Parameter identification for mapping variable - variable for output map. Read Only.
        /// </summary>
        public const long DigitalOutputsMappingVariableParameterId = 0x80000100;

        /// <summary>
        ///     Name of the property holding the standard outputs mapping variable.
        /// </summary>
        public const string DigitalOutputsMappingVariablePropertyName = "StandardOutputsVariableName";

        #endregion

        #region FastInputs Parameter ID's

        /// <summary>
        /// Parameter identification for mapping variable - variable for Fast Input 0 map. Read Only.
        /// </summary>
        public const long FastInputsMappingVariableParameterId = 0x80000200;

        /// <summary>
        /// Offset relative to the first Fast Input parameter ID for Fast Input 00. Common of all Fast Input higher order parameters. See offsets below.
        /// </summary>
        public const long FastInputsConfigurationDefaultOffset = 0x00000004;

        /// <summary>
        ///     Gets first parameter identification for fast input configuration. Common of all higher order parameters. See offset
        ///     below.
        /// </summary>
        public const long FastInputConfigurationFirstParameterId = FastInputsMappingVariableParameterId + 1;

        /// <summary>
        /// Offset from fast input first higher order parameter ID , for getting general configuration of the input.
        /// </summary>
        public const long FastInputConfigurationOffset = 0;

        /// <summary>
        ///     Offset from fast input first higher order parameter ID, for getting fast input comparer specific configuration.
        /// </summary>
        public const long FastInputComparerConfigurationOffset = 0x00000003;

        /// <summary>
        /// Fast Input 0.0 General configuration offset.
        /// </summary>
        public const long FI00GeneralOffset = 0x00000000;

        /// <summary>
        /// Fast Input 0.1 General configuration offset.
        /// </summary>
        public const long FI01GeneralOffset = 0x00000001;

        /// <summary>
        /// Fast Input 0.2 General configuration offset.
        /// </summary>
        public const long FI02GeneralOffset = 0x00000002;

        /// <summary>
        /// Fast Input 0.3 General configuration offset.
        /// </summary>
        public const long FI03GeneralOffset = 0x00000003;

        /// <summary>
        /// Parameter identification for mapping variable - variable for Fast Output 0 map. Read Only.
        /// </summary>
        public const long FastOutputsMappingVariableParameterId = 0x80000300;

        /// <summary>
        ///     Gets first parameter identification for fast output configuration. Common of all higher order parameters. See offset below.
        /// </summary>
        public const long FastOutputConfigurationFirstParameterId = FastOutputsMappingVariableParameterId + 1;

        /// <summary>
        /// Fast Output 0.0 General configuration offset.
        /// </summary>
        public const long FO00GeneralOffset = 0x00000000;

        /// <summary>
        /// Fast Output 0.1 General configuration offset.
        /// </summary>
        public const long FO01GeneralOffset = 0x00000001;

        /// <summary>
        /// Fast Output 0.2 General configuration offset.
        /// </summary>
        public const long FO02GeneralOffset = 0x00000002;

        /// <summary>
        /// Fast Output 0.3 General configuration offset.
        /// </summary>
        public const long FO03GeneralOffset = 0x00000003;

        #endregion FastInputs Parameter ID's

        #region AnalogInputs Parameter ID's

        /// <summary>
        /// Parameter identification for mapping variable - variable for Analog Input 00 map. Read Only.
        /// </summary>
        public const long AnalogInputsMappingVariableParameterId = 0x80000400;

        /// <summary>
        /// Parameter identification for first Analog Input. Common of all higher order Analog Input parameters. See offsets below.
        /// </summary>
        public const long AnalogInputFirstParameterId = AnalogInputsMappingVariableParameterId + 1;

        #endregion

        #region RtdInputs Parameter ID's

        /// <summary>
        /// Parameter identification for mapping variable - variable for RTD Input 00 map. Read Only.
        /// </summary>
        public const long RtdInputsMappingVariableParameterId = 0x80000600;

        /// <summary>
        /// Parameter identification for temperature unit
        /// </summary>
        public const long TemperatureUnitParameterId = RtdInputsMappingVariableParameterId + 1;

        /// <summary>
        /// Parameter identification for first RTD Input. Common of all higher order RTD Input parameters. See offsets below.
        /// </summary>
        public const long RtdInputFirstParameterId = RtdInputsMappingVariableParameterId + 2;

        #endregion

        #region AnalogOutputs Parameter ID's

        /// <summary>
        /// Parameter identification for mapping variable - variable for Analog Output 00 map. Read Only.
        /// </summary>
        public const long AnalogOutputsMappingVariableParameterId = 0x80000500;

        /// <summary>
        /// Parameter identification for first Analog Output. Common of all higher order Analog Output parameters. See offsets below.
        /// </summary>
        public const long AnalogOutputFirstParameterId = AnalogOutputsMappingVariableParameterId + 1;

        #endregion

        #region Mapping Settings Parameter ID's

        /// <summary>
        /// Parameter identification for Digital Inputs Mapping Settings.
        /// </summary>
        public const long MappingsDigitalInputsParameterId = 0x80000700;

        /// <summary>
        /// Parameter identification for Digital Outputs Mapping Settings.
        /// </summary>
        public const long MappingsDigitalOutputsParameterId = 0x80000780;

        /// <summary>
        /// Parameter identification for Analog Inputs Mapping Settings.
        /// </summary>
        public const long MappingsAnalogInputsParameterId = 0x80000800;

        /// <summary>
        /// Parameter identification for Analog Outputs Mapping Settings.
        /// </summary>
        public const long MappingsAnalogOutputsParameterId = 0x80000880;

        /// <summary>
        /// Parameter identification for RDT Inputs Mapping Settings.
        /// </summary>
        public const long MappingsRTDInputsParameterId = 0x80000900;

        #endregion

        #region Mapping Elements Strings ID's

        /// <summary>
        ///     Element identification for getting address element within a mapping parameter.
        /// </summary>
        public const string MappingAddressElement = "Address";

        /// <summary>
        ///     Element identification for getting the size in bits of a given mapping element within a mapping parameter.
        /// </summary>
        public const string MappingSizeInBitsElement = "SizeInBits";

        /// <summary>
        ///     Element identification for getting the total size in bits of a given mapping element within a mapping parameter.
        /// </summary>
        public const string MappingTotalSizeInBitsElement = "TotalSizeInBits";

        /// <summary>
        ///     Element identification for getting the base type of a given mapping element within a mapping parameter.
        /// </summary>
        public const string MappingBaseTypeElement = "BaseType";

        /// <summary>
        ///     Element identification for getting the bit offset of a given mapping element within a mapping parameter.
        /// </summary>
        public const string MappingBitOffsetElement = "BitOffset";

        /// <summary>
        ///     Element identification for getting the spare state of a given mapping element within a mapping parameter.
        /// </summary>
        public const string MappingSpareElement = "Spare";

        #endregion

        /// <summary>
        /// GUID with the file type identifier that identifies an integrated IO GlobalVariableList declaration Pou.
        /// </summary>
        public static readonly Guid IntegratedIoGvlGuid = new Guid(IntegratedIoGvlReservedIdentifier);

        /// <summary>
        /// GUID with the file type identifier that identifies a CPU special variables declaration Gvl.
        /// </summary>
        public static readonly Guid SpecialVariablesGvlGuid = new Guid(SpecialVariablesGvlReservedIdentifier);

        /// <summary>
        /// GUID with the file type identifier that identifies a CPU special variables declaration Gvl of a CPU with redundancy.
        /// </summary>
        public static readonly Guid SpecialVariablesGvlCpuRedundancyGuid = new Guid(SpecialVariablesGvlCpuRedundancyReservedIdentifier);

        /// <summary>
        /// GUID with the file type identifier that identifies a CPU special variables declaration Pou.
        /// </summary>
        public static readonly Guid SpecialVariablesPouGuid = new Guid(SpecialVariablesPouReservedIdentifier);

        /// <summary>
        /// GUID with the file type identifier that identifies a CPU special variables declaration Pou of a CPU with redundancy.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1606:ElementDocumentationMustHaveSummaryText", Justification = "TODO: Fix and remove this when possible.")]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1644:DocumentationHeadersMustNotContainBlankLines", Justification = "TODO: Fix and remove this when possible.")]
        public static readonly Guid SpecialVariablesPouCpuRedundancyGuid = new Guid(SpecialVariablesPouCpuRedundancyReservedIdentifier);
    }

    /// <summary>
    ///     The aim of this class is to facilitate IO Management in CodeSys.
    ///     This is a common class for several device plug-in projects.
    /// </summary>
    public static class IoConnectorHelper
    {
        /// <summary>
        /// Determines whether [has io connector] [the specified project handle].
        /// </summary>
        /// <param name="projectHandle">The project handle.</param>
        /// <returns>True if found a Nexto.IO connector; otherwise false.</returns>
        public static bool HasIoConnector(int projectHandle)
        {
            // Without a CPU device the project is treated as having no such connector.
            IDeviceObject cpu = CoDeSysDeviceHelper.GetCpuDevice(projectHandle);
            if (cpu != null)
            {
                foreach (IConnector connectorTemp in cpu.Connectors)
                {
                    // The method returns on the first connector whose module type matches. The
                    // remaining connectors are not visited.
                    if (connectorTemp.ModuleType == 60005)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Gets variable name from parameter.
        /// </summary>
        /// <param name="parameterId">The parameter identifier.</param>
        /// <param name="connector">Connector to get variable name</param>
        /// <returns>
        /// Name of variable
        /// </returns>
        public static string GetVariableName(long parameterId, IConnector connector)
        {
            // The cast assumes the parameter found is an IParameter10. Any other type makes the
            // cast throw.
            IParameter10 parameter = (IParameter10)Configurations.Helpers.ParameterHelper.GetConnectorParameter(parameterId, connector);
            // The position is that of the first '.', so only the text after that first dot is
            // kept. If there is no dot, IndexOf returns -1 and the whole string is kept.
            int pointPos = parameter.SubElements["Address"].Value.IndexOf(".", StringComparison.OrdinalIgnoreCase);
            // Every ')' is removed, wherever it appears. For example, an Address of "A(B.C)" gives
            // "C".
            return parameter.SubElements["Address"].Value.Substring(pointPos + 1).Replace(")", string.Empty);
        }

        /// <summary>
        /// Gets variable name from the parameter
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <returns>Variable name from the parameter.</returns>
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "The IParameter type is correct here")]
        public static string GetVariableName(IParameter parameter)
        {
            // Here the part after the last '.' of the extracted expression is returned. This
            // differs from the overload above, which splits at the first dot.
            return CodeBase.Mappings.MappingVariableAccessProviderAttribute.ExtractExpression(parameter.SubElements["Address"].Value).Split('.').LastOrDefault();
        }

        /// <summary>
        /// Gets variable type from the parameter.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <returns>Variable type from the parameter.</returns>
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "The IParameter type is correct here")]
        public static string GetVariableType(IParameter parameter)
        {
            // Only the first custom item named "StructVarType" counts, and the name is matched
            // without regard to case. Its index is passed on so the type name can be read from
            // that item.
            for (int i = 0; i < parameter.CustomItems.Count; i++)
            {
                if (parameter.CustomItems[i].Name.Equals("StructVarType", StringComparison.OrdinalIgnoreCase))
                {
                    return CoDeSysDeviceHelper.GetVarTypeName(parameter, i).ToString(System.Globalization.CultureInfo.InvariantCulture);
                }
            }

            // When no such item exists, the result is an empty string rather than null.
            return string.Empty;
        }

        /// <summary>
        ///     Gets the Fast Input parameter values.
        /// </summary>
        /// <param name="connector">Connector.</param>
        /// <returns>Fast Input parameter values.</returns>
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "The IExplicitConnector here is an indication that this should only be used with Explicit Connectors objects")]
        public static System.Collections.Generic.IEnumerable<FastInputConfiguration> GetFastInputsParameterValues(IExplicitConnector connector)
        {
            yield break;
        }

        /// <summary>
        ///     Gets the Fast Output parameter values.
        /// </summary>
        /// <param name="connector">Connector.</param>
        /// <returns>Fast Output parameter values.</returns>
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "The IExplicitConnector here is an indication that this should only be used with Explicit Connectors objects")]
        public static System.Collections.Generic.IList<FastOutputConfiguration> GetFastOutputsParameterValues(IExplicitConnector connector)
        {
            // The four output IDs are the consecutive values 0x80000301 to 0x80000304, read in the
            // order FO0 to FO3.
            ulong fastOutput00Configuration = (ulong)(IoConnectorCommon.FastOutputConfigurationFirstParameterId + IoConnectorCommon.FO00GeneralOffset);
            long fastOutput01Configuration = IoConnectorCommon.FastOutputConfigurationFirstParameterId + IoConnectorCommon.FO01GeneralOffset;
            long fastOutput02Configuration = IoConnectorCommon.FastOutputConfigurationFirstParameterId + IoConnectorCommon.FO02GeneralOffset;
            long fastOutput03Configuration = IoConnectorCommon.FastOutputConfigurationFirstParameterId + IoConnectorCommon.FO03GeneralOffset;

            var parameter = (IParameter10)Configurations.Helpers.ParameterHelper.GetConnectorParameter((long)fastOutput00Configuration, connector);
            var fastOutput01ConfigurationValue = (IParameter10)Configurations.Helpers.ParameterHelper.GetConnectorParameter(fastOutput01Configuration, connector);
            var fastOutput02ConfigurationValue = (IParameter10)Configurations.Helpers.ParameterHelper.GetConnectorParameter(fastOutput02Configuration, connector);
            var fastOutput03ConfigurationValue = (IParameter10)Configurations.Helpers.ParameterHelper.GetConnectorParameter(fastOutput03Configuration, connector);
            // Enum.Parse accepts either an enum name or a numeric string. A value that is neither
            // throws ArgumentException. The list order matches the output index.
            return new System.Collections.Generic.List<FastOutputConfiguration> { (FastOutputConfiguration)Enum.Parse(typeof(FastOutputConfiguration), parameter.Value.ToString()), (FastOutputConfiguration)Enum.Parse(typeof(FastOutputConfiguration), fastOutput01ConfigurationValue.Value.ToString()), (FastOutputConfiguration)Enum.Parse(typeof(FastOutputConfiguration), fastOutput02ConfigurationValue.Value.ToString()), (FastOutputConfiguration)Enum.Parse(typeof(FastOutputConfiguration), fastOutput03ConfigurationValue.Value.ToString()) };
        }

        /// <summary>
        ///     Gets the number of Fast Inputs required for a Fast Input configuration.
        /// </summary>
        /// <param name="fastInputConfiguration">Fast input configuration.</param>
        /// <returns>The number of required Fast Inputs.</returns>
        public static int NumberOfInputsRequired(FastInputConfiguration fastInputConfiguration)
        {
            // Configurations not listed in the switch keep this 0, meaning they need no inputs.
            int numberOfInputsRequired = 0;

            switch (fastInputConfiguration)
            {
                // Counter modes with a zero pulse use three inputs.
                case FastInputConfiguration.CounterUpDownTwoPhaseWithZero:
                case FastInputConfiguration.CounterUpDownSinglePhaseWithZero:
                case FastInputConfiguration.CounterQuadrature2xWithZero:
                case FastInputConfiguration.CounterQuadrature4xWithZero:
                    numberOfInputsRequired = 3;
                    break;
                // Two-signal counter modes without a zero pulse use two inputs.
                case FastInputConfiguration.CounterUpDownTwoPhase:
                case FastInputConfiguration.CounterUpDownSinglePhase:
                case FastInputConfiguration.CounterQuadrature2x:
                case FastInputConfiguration.CounterQuadrature4x:
                    numberOfInputsRequired = 2;
                    break;
                // Single-signal modes and plain digital input use one input each.
                case FastInputConfiguration.DigitalInput:
                case FastInputConfiguration.CounterUp:
                case FastInputConfiguration.CounterDown:
                case FastInputConfiguration.Interruption:
                    numberOfInputsRequired = 1;
                    break;
            }

            return numberOfInputsRequired;
        }
    }
}
