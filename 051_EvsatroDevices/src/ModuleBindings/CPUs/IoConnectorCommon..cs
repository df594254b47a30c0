using System;
using System.Diagnostics.CodeAnalysis;

using Evsatro.Devices.ModuleBindings.CPUs.IOsConnector.Verifiers;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
	//////////////////////////////////////////////////////////////////////////
	//////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// Common constants and variables for the IO connector.
	/// </summary>
	[SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1202:ElementsMustBeOrderedByAccess", Justification = "TODO: Fix and remove this when possible.")]
	[SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1203:ConstantsMustAppearBeforeFields", Justification = "TODO: Fix and remove this when possible.")]
	public static class IoConnectorCommon
	{
		#region Constants

		#region Integrated IO

		// 1. Integrated IO
		//////////////////
		/// <summary>
		/// Gets the object identifier of the Integrated IO Gvl.
		/// reserved for internal usage
		/// </summary>
		public const string IntegratedIoGvlReservedIdentifier = "EA27ED6E-0E95-4C67-BD8E-E88B80CAFA09";


		/// <summary>
		/// Gets the object identifier of the Integrated IO Gvl.
		/// reserved for internal usage
		/// </summary>
		public static readonly Guid IntegratedIoGvlGuid = new Guid("EA27ED6E-0E95-4C67-BD8E-E88B80CAFA09");


		/// <summary>
		/// Gets the object identifier of the special variables GVL.
		/// reserved for internal usage
		/// </summary>
		public const string SpecialVariablesGvlReservedIdentifier = "23D87E5E-B4C2-4ED9-A926-1ED3D1ECFB66";


		/// <summary>
		/// Gets the object identifier of the special variables GVL.
		/// reserved for internal usage
		/// </summary>
		public static readonly Guid SpecialVariablesGvlGuid = new Guid("23D87E5E-B4C2-4ED9-A926-1ED3D1ECFB66");

		/// <summary>
		/// Gets the object identifier of the special variables GVL for CPU redundancy.
		/// </summary>
		public const string SpecialVariablesGvlCpuRedundancyReservedIdentifier = "F07145CB-35FE-4278-8CEB-C38AD7667003";

		/// <summary>
		/// Gets the object identifier of the special variables GVL for CPU redundancy.
		/// </summary>
		public static readonly Guid SpecialVariablesGvlCpuRedundancyGuid = new Guid(SpecialVariablesGvlCpuRedundancyReservedIdentifier);


		/// <summary>
		/// Gets the object identifier of the special variables POU.
		/// reserved for internal usage
		/// </summary>
		public const string SpecialVariablesPouReservedIdentifier = "CC5CD125-2F89-40F7-B519-3618DBD866ED";


		/// <summary>
		/// Gets the object identifier of the special variables POU.
		/// reserved for internal usage
		/// </summary>
		public static readonly Guid SpecialVariablesPouGuid = new Guid("CC5CD125-2F89-40F7-B519-3618DBD866ED");

		/// <summary>
		/// Gets the object identifier of the special variables POU for CPU redundancy.
		/// </summary>
		public const string SpecialVariablesPouCpuRedundancyReservedIdentifier = "4AF25513-8CF2-48C7-97C4-B3B57BA0F01A";

		/// <summary>
		/// Gets the object identifier of the special variables POU for CPU redundancy.
		/// </summary>
		public static readonly Guid SpecialVariablesPouCpuRedundancyGuid = new Guid(SpecialVariablesPouCpuRedundancyReservedIdentifier);


		/// <summary>
		/// The digital inputs subelements parameter id.
		/// </summary>
		/// <remarks>
		/// Information from parameters.xml: PROF.Device.Parameter.ParameterListHeader 
		///		MappingsDigitalInputs
		///	        2147485440     0x80000700
		/// </remarks>
		public const long MappingsDigitalInputsParameterId = 0x80000700;


		/// <summary>
		/// The digital outputs subelements parameter id.
		/// </summary>
		/// <remarks>
		/// Information from parameters.xml: PROF.Device.Parameter.ParameterListHeader 
		///    MappingsDigitalOutputs
		///        2147485568     0x80000780
		/// </remarks>
		public const long MappingsDigitalOutputsParameterId = 0x80000780;


		/// <summary>
		/// The analog inputs subelements parameter id.
		/// </summary>
		/// <remarks>
		/// Information from parameters.xml: PROF.Device.Parameter.ParameterListHeader 
		///    MappingsAnalogInputs
		///        2147485696     0x80000800
		/// </remarks>
		public const long MappingsAnalogInputsParameterId = 0x80000800;


		/// <summary>
		/// The analog outputs subelements parameter id.
		/// </summary>
		/// <remarks>
		/// Information from parameters.xml: PROF.Device.Parameter.ParameterListHeader 
		///    MappingsAnalogOutputs
		///        2147485824     0x80000880
		/// </remarks>
		public const long MappingsAnalogOutputsParameterId = 0x80000880;


		/// <summary>
		/// The rtd inputs subelements parameter id. 
		/// </summary>
		/// <remarks>
		/// Information from parameters.xml: PROF.Device.Parameter.ParameterListHeader 
		///    MappingsRTDInputs
		///            2147485952     0x80000900
		/// </remarks>
		public const long MappingsRTDInputsParameterId = 0x80000900;

		#endregion // Integrated IO


		#region Fast Input Configuration Comparer

		// 2.1. Fast Input Configuration
		/////////////////////////////////////
		/// <summary>
		/// The digital inputs mapping variable name.
		/// </summary>
		/// <remarks>
		/// Information from parameters.xml: PROF.Device.Parameter.Parameter
		///            Name="StandardInputsVariableName"
		///         TypeId="{37F02867-CD88-11D1-82EF-0000C02FC000}"
		///        Default="InputsIO" (in the SPS is IOInputs)
		/// </remarks>
		public const long DigitalInputsMappingVariableParameterId = 0x80000000;


		/// <summary>
		/// The inputs filter time constant for all inputs parameter id.
		/// </summary>
		/// <remarks>
		/// Information from parameters.xml: PROF.Device.Parameter.Parameter
		///            Name="FilterTimeConstant"
		///            TypeID="{CD6C8E2C-E772-4d35-99B7-BAD778F052FD}"
		///           Default="0" (ms, Unit="-"
		///            Min="0"
		///            Max="2147483647"
		///            BitGroup="2621440"
		///            Mask="OR"
		///            IOProperty_IoFilterTime="0"
		///            IOProperty_CoeffA="1"
		///            IOProperty_CoeffB="1"
		///            IOProperty_InterpolationMode="3"
		/// </remarks>
		public const long DigitalInputsFilterTimeConstantParameterId = 0x80000001;


		/// <summary>
		/// The first input filter enable parameter id. Available for all the inputs.
		/// </summary>
		/// <remarks>
		/// Information from parameters.xml: PROF.Device.Parameter.Parameter
		///            Name="InputFilterEnable00"
		///            TypeID="{6DCE2E90-5F4E-403F-814F-32CB73707B20}"
		///           Default="Disable" 
		///            Unit="-"
		///            Min="None"
		///            Max="None"
		///         BitGroup="1"
		///            Mask="OR"
		///            IOProperty_IoFilterTime="0"
		///            IOProperty_CoeffA="1"
		///            IOProperty_CoeffB="1"
		///            IOProperty_InterpolationMode="3"
		/// </remarks>
		public const long InputFilterEnableFirstParameterId = 0x80000002;


		/// <summary>
		/// The input 0 filter enable parameter id offset.
		/// </summary>
		public const long Input00FilterEnableOffset = 0;


		/// <summary>
		/// The input 1 filter enable parameter id offset.
		/// </summary>
		public const long Input01FilterEnableOffset = Input00FilterEnableOffset + 1;


		/// <summary>
		/// The input 2 filter enable parameter id offset.
		/// </summary>
		public const long Input02FilterEnableOffset = Input01FilterEnableOffset + 1;


		/// <summary>
		/// The input 3 filter enable parameter id offset.
		/// </summary>
		public const long Input03FilterEnableOffset = Input02FilterEnableOffset + 1;


		/// <summary>
		/// The input 4 filter enable parameter id offset.
		/// </summary>
		public const long Input04FilterEnableOffset = Input03FilterEnableOffset + 1;


		/// <summary>
		/// The input 5 filter enable parameter id offset.
		/// </summary>
		public const long Input05FilterEnableOffset = Input04FilterEnableOffset + 1;


		/// <summary>
		/// The input 6 filter enable parameter id offset.
		/// </summary>
		public const long Input06FilterEnableOffset = Input05FilterEnableOffset + 1;


		/// <summary>
		/// The input 7 filter enable parameter id offset.
		/// </summary>
		public const long Input07FilterEnableOffset = Input06FilterEnableOffset + 1;


		/// <summary>
		/// The input 8 filter enable parameter id offset.
		/// </summary>
		public const long Input08FilterEnableOffset = Input07FilterEnableOffset + 1;


		/// <summary>
		/// The input 9 filter enable parameter id offset.
		/// </summary>
		public const long Input09FilterEnableOffset = Input08FilterEnableOffset + 1;


		/// <summary>
		/// The first fast input filter enable parameter id.
		/// </summary>
		public const long FastInputFilterEnableFirstParameterId = InputFilterEnableFirstParameterId + Input09FilterEnableOffset + 1;


		/// <summary>
		/// The digital outputs mapping variable name parameter id.
		/// </summary>
		public const long DigitalOutputsMappingVariableParameterId = 0x80000100;


		/// <summary>
		/// The name of the digital outputs mapping variable property.
		/// </summary>
		public const string DigitalOutputsMappingVariablePropertyName = "StandardOutputsVariableName";
		#endregion // Fast Input Configuration Comparer

		#region Fast Input Configuration

		// 2.1. Fast Input Configuration
		/////////////////////////////////////
		/// <summary>
		/// The fast inputs mapping variable name.
		/// </summary>
		/// <remarks>
		/// Information from parameters.xml: PROF.Device.Parameter.Parameter
		///            Name="FastInputsVariableName"
		///            TypeID="{37F02867-CD88-11D1-82EF-0000C02FC000}"
		///           Default="FIstruct" 
		///            Unit="-"
		///            Min="None"
		///            Max="None"
		///         BitGroup="2621440"
		///            Mask="OR"
		///            IOProperty_IoFilterTime="0"
		///            IOProperty_CoeffA="1"
		///            IOProperty_CoeffB="1"
		///            IOProperty_InterpolationMode="3"
		/// </remarks>
		public const long FastInputsMappingVariableParameterId = 0x80000200;


		/// <summary>
		/// Gets the fast inputs configuration default offset.
		/// </summary>
		public const long FastInputsConfigurationDefaultOffset = FI03GeneralOffset + 1;


		/// <summary>
		/// The first fast input configuration parameter id.
		/// </summary>
		///  <remarks>
		/// Information from parameters.xml: PROF.Device.Parameter.Parameter
		///            Name="FI00Configuration"
		///            TypeID="{58D7B21D-50BC-40fd-A7FA-9EE73EE46EE6}"
		///           Default="Disable"
		///            Unit="-"
		///            Min="None"
		///            Max="None"
		///            BitGroup="393216"
		///            Mask="OR"
		///            IOProperty_IoFilterTime="0"
		///            IOProperty_CoeffA="1"
		///            IOProperty_CoeffB="1"
		///            IOProperty_InterpolationMode="3"
		/// </remarks>
		public const long FastInputConfigurationFirstParameterId = FastInputsMappingVariableParameterId + 1;


		/// <summary>
		/// Gets the fast input configuration offset.
		/// </summary>
		public const long FastInputConfigurationOffset = 0;


		/// <summary>
		/// Gets the fast input comparer configuration offset.
		/// </summary>
		public const long FastInputComparerConfigurationOffset = 3;


		/// <summary>
		/// The FI0 general offset.
		/// </summary>
		public const long FI00GeneralOffset = 0;


		/// <summary>
		/// The FI1 general offset.
		/// </summary>
		public const long FI01GeneralOffset = FI00GeneralOffset + 1;


		/// <summary>
		/// The FI2 general offset.
		/// </summary>
		public const long FI02GeneralOffset = FI01GeneralOffset + 1;


		/// <summary>
		/// The FI3 general offset.
		/// </summary>
		public const long FI03GeneralOffset = FI02GeneralOffset + 1;


		/// <summary>
		/// The FI4 general offset.
		/// </summary>
		public const long FI04GeneralOffset = FI03GeneralOffset + 1;


		/// <summary>
		/// The FI5 general offset.
		/// </summary>
		public const long FI05GeneralOffset = FI04GeneralOffset + 1;


		/// <summary>
		/// The FI6 general offset.
		/// </summary>
		public const long FI06GeneralOffset = FI05GeneralOffset + 1;


		/// <summary>
		/// The FI7 general offset.
		/// </summary>
		public const long FI07GeneralOffset = FI06GeneralOffset + 1;


		/// <summary>
		/// The FI8 general offset.
		/// </summary>
		public const long FI08GeneralOffset = FI07GeneralOffset + 1;


		#endregion // Fast Input Configuration.

		#region Fast Outputs Configuration

		// 2.2 Fast Output Configuration
		/////////////////////////////////////
		/// <summary>
		/// The fast outputs mapping variable name.
		/// </summary>
		/// <remarks>
		/// Information from parameters.xml: PROF.Device.Parameter.Parameter
		///            Name="FastOutputsVariableName"
		///            TypeID="{37F02867-CD88-11D1-82EF-0000C02FC000}"
		///           Default="FOstruct" 
		///            Unit="-"
		///            Min="None"
		///            Max="None"
		///         BitGroup="2621440"
		///            Mask="OR"
		///            IOProperty_IoFilterTime="0"
		///            IOProperty_CoeffA="1"
		///            IOProperty_CoeffB="1"
		///            IOProperty_InterpolationMode="3"
		/// </remarks>
		public const long FastOutputsMappingVariableParameterId = 0x80000300;


		/// <summary>
		/// The first fast output configuration parameter id.
		/// </summary>
		/// <remarks>
		/// Information from parameters.xml: PROF.Device.Parameter.Parameter
		///            Name="FO00Configuration"
		///            TypeID="{4FAE8590-5E07-451d-9748-FC3E61BAA20B}"
		///           Default="Disable"
		///            Unit="-"
		///            Min="None"
		///            Max="None"
		///            BitGroup="458752"
		///            Mask="OR"
		///            IOProperty_IoFilterTime="0"
		///            IOProperty_CoeffA="1"
		///            IOProperty_CoeffB="1"
		///            IOProperty_InterpolationMode="3"
		/// </remarks>
		public const long FastOutputConfigurationFirstParameterId = FastOutputsMappingVariableParameterId + 1;


		/// <summary>
		/// The FO0 general offset.
		/// </summary>
		public const long FO00GeneralOffset = 0;


		/// <summary>
		/// The FO1 general offset.
		/// </summary>
		public const long FO01GeneralOffset = FO00GeneralOffset + 1;


		/// <summary>
		/// The FO2 general offset.
		/// </summary>
		public const long FO02GeneralOffset = FO01GeneralOffset + 1;


		/// <summary>
		/// The FO3 general offset.
		/// </summary>
		public const long FO03GeneralOffset = FO02GeneralOffset + 1;


		/// <summary>
		/// The FO4 general offset.
		/// </summary>
		public const long FO04GeneralOffset = FO03GeneralOffset + 1;


		/// <summary>
		/// The FO5 general offset.
		/// </summary>
		public const long FO05GeneralOffset = FO04GeneralOffset + 1;


		/// <summary>
		/// The FO6 general offset.
		/// </summary>
		public const long FO06GeneralOffset = FO05GeneralOffset + 1;


		/// <summary>
		/// The FO7 general offset.
		/// </summary>
		public const long FO07GeneralOffset = FO06GeneralOffset + 1;


		#endregion // Fast Outputs Configuration.

		#region Analog Inputs Configuration

		// 3. Analog Inputs
		/////////////////////////////////////
		/// <summary>
		/// The analog inputs mapping variable name.
		/// </summary>
		/// <remarks>
		/// Information from parameters.xml: PROF.Device.Parameter.Parameter
		///            Name="AnalogInputsVariableName"
		///            TypeID="{37F02867-CD88-11D1-82EF-0000C02FC000}"
		///           Default="AInstruct" 
		///            Unit="-"
		///            Min="None"
		///            Max="None"
		///         BitGroup="2097152"
		///            Mask="OR"
		///            IOProperty_IoFilterTime="0"
		///            IOProperty_CoeffA="1"
		///            IOProperty_CoeffB="1"
		///            IOProperty_InterpolationMode="3"
		/// </remarks>
		public const long AnalogInputsMappingVariableParameterId = 0x80000400;


		/// <summary>
		/// The first analog input parameter id.
		/// </summary>
		/// <remarks>
		/// Information from parameters.xml: PROF.Device.Parameter.Parameter
		///            Name="AI00Configuration"
		///            TypeID="{D586BC97-453B-49e1-BE2A-08C81A3604E1}"
		///           Default="Disable"
		///            Unit="-"
		///            Min="None"
		///            Max="None"
		///            BitGroup="524288"
		///            Mask="OR"
		///            IOProperty_IoFilterTime="0"
		///            IOProperty_CoeffA="1"
		///            IOProperty_CoeffB="1"
		///            IOProperty_InterpolationMode="3"
		/// </remarks>
		public const long AnalogInputFirstParameterId = AnalogInputsMappingVariableParameterId + 1;


		// Evsatro is using different solution, where everything is grouped.
		/// <summary>
		/// The first analog input parameter id.
		/// </summary>
		/// <remarks>
		/// Information from parameters.xml: PROF.Device.Parameter.Parameter
		///            Name="AI00Configuration"
		///            TypeID="{D586BC97-453B-49e1-BE2A-08C81A3604E1}"
		///           Default="Disable"
		///            Unit="-"
		///            Min="None"
		///            Max="None"
		///            BitGroup="524288"
		///            Mask="OR"
		///            IOProperty_IoFilterTime="0"
		///            IOProperty_CoeffA="1"
		///            IOProperty_CoeffB="1"
		///            IOProperty_InterpolationMode="3"
		/// </remarks>
		public const long AnalogInputFirstParameterId2 = AnalogInputsMappingVariableParameterId + 16;


		#endregion // Analog Inputs Configuration

		#region Analog Outputs Configuration

		// 4. Analog Outputs
		/////////////////////////////////////
		/// <summary>
		/// The analog outputs mapping variable name.
		/// </summary>
		/// <remarks>
		/// Information from parameters.xml: PROF.Device.Parameter.Parameter
		///            Name="AnalogOutputsVariableName"
		///            TypeID="{37F02867-CD88-11D1-82EF-0000C02FC000}"
		///           Default="AOstruct" 
		///            Unit="-"
		///            Min="None"
		///            Max="None"
		///         BitGroup="1572864"
		///            Mask="OR"
		///            IOProperty_IoFilterTime="0"
		///            IOProperty_CoeffA="1"
		///            IOProperty_CoeffB="1"
		///            IOProperty_InterpolationMode="3"
		/// </remarks>
		public const long AnalogOutputsMappingVariableParameterId = 0x80000500;


		/// <summary>
		/// The first analog output configuration parameter id.
		/// </summary>
		/// <remarks>
		/// Information from parameters.xml: PROF.Device.Parameter.Parameter
		///            Name="AO0Configuration"
		///            TypeID="{ADFFB3EB-F781-4304-B360-465886A40735}"
		///           Default="Disable"
		///            Unit="-"
		///            Min="None"
		///            Max="None"
		///            BitGroup="1310720"
		///            Mask="OR"
		///            IOProperty_IoFilterTime="0"
		///            IOProperty_CoeffA="1"
		///            IOProperty_CoeffB="1"
		///            IOProperty_InterpolationMode="3"
		/// </remarks>
		public const long AnalogOutputFirstParameterId = AnalogOutputsMappingVariableParameterId + 1;

		#endregion // Analog Outputs Configuration

		#region RTD Inputs Configuration

		// 5. RTD Inputs
		/////////////////////////////////////
		/// <summary>
		/// The inputs mapping variable name.
		/// </summary>
		/// <remarks>
		/// Information from parameters.xml: PROF.Device.Parameter.Parameter
		///            Name="RtdInputsVariableName"
		///            TypeID="{37F02867-CD88-11D1-82EF-0000C02FC000}"
		///           Default="RTDstruct" 
		///            Unit="-"
		///            Min="None"
		///            Max="None"
		///         BitGroup="12615680"
		///            Mask="OR"
		///            IOProperty_IoFilterTime="0"
		///            IOProperty_CoeffA="1"
		///            IOProperty_CoeffB="1"
		///            IOProperty_InterpolationMode="3"
		/// </remarks>
		public const long RtdInputsMappingVariableParameterId = 0x80000600;


		/// <summary>
		/// The temperature unit parameter id.
		/// </summary>
		/// <remarks>
		/// Information from parameters.xml: PROF.Device.Parameter.Parameter
		///            Name="TemperatureUnit"
		///            TypeID="{6C0E4BA6-51A7-4f67-A942-179F1F7CA16F}"
		///           Default="Celsius"
		///            Unit="-"
		///            Min="None"
		///            Max="None"
		///            BitGroup="12582912"
		///            Mask="OR"
		///            IOProperty_IoFilterTime="0"
		///            IOProperty_CoeffA="1"
		///            IOProperty_CoeffB="1"
		///            IOProperty_InterpolationMode="3"
		/// </remarks>
		public const long TemperatureUnitParameterId = RtdInputsMappingVariableParameterId + 1;


		/// <summary>
		/// The first RTD input configuration parameter id.
		/// </summary>
		/// <remarks>
		/// Information from parameters.xml: PROF.Device.Parameter.Parameter
		///            Name="RTD00Configuration"
		///            TypeID="{B8D948B4-0ACC-41c9-A94A-EA64917A8ED7}"
		///           Default="Disable"
		///            Unit="-"
		///            Min="None"
		///            Max="None"
		///            BitGroup="10485760"
		///            Mask="OR"
		///            IOProperty_IoFilterTime="0"
		///            IOProperty_CoeffA="1"
		///            IOProperty_CoeffB="1"
		///            IOProperty_InterpolationMode="3"
		/// </remarks>
		public const long RtdInputFirstParameterId = TemperatureUnitParameterId + 1;


		#endregion // RTD Inputs Configuration

		// 6. General
		/////////////////////////////////////
		/// <summary>
		/// The mapping address element, ie.. Address="%IW0.3.8000"
		/// </summary>
		public const string MappingAddressElement = "Address";


		/// <summary>
		/// The mapping address element, ie.. SizeInBits="8"
		/// </summary>
		public const string MappingSizeInBitsElement = "SizeInBits";


		/// <summary>
		/// The mapping total size in bits element, ie.. TotalSizeInBits="8"
		/// "TotalSizeInBits" is currently not supported - the spare "Spare" mapping item is handled as a BYTE.
		/// </summary>
		public const string MappingTotalSizeInBitsElement = "TotalSizeInBits";


		/// <summary>
		/// The mapping base type element, ie. BaseType="USINT"
		/// </summary>
		public const string MappingBaseTypeElement = "BaseType";


		/// <summary>
		/// The mapping bit offset element.
		/// </summary>
		public const string MappingBitOffsetElement = "BitOffset";


		/// <summary>
		/// The mapping spare element.
		/// </summary>
		public const string MappingSpareElement = "Spare";

		#endregion // Constants
	}
}
