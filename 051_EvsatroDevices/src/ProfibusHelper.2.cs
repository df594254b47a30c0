namespace Evsatro.Devices
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Xml;
    using CodeBase.Customization;
    using CodeBase.Enuns;
    using CodeBase.Extensions;
    using CodeBase.Messages;
    using CodeBase.Utilities;
    using Configurations.Helpers;
    using DeviceData;
    using DeviceData.DevicesBase;
    using DeviceData.Racks;
    using Resources;
    using ShapeControllers.DevicesBase;
    using ShapeControllers.Modules;
    using ShapeControllers.Panels;
    using ShapeControllers.Racks;
    using SystemInterfaces;
    using Utilities;
    using Utilities.IecVar;
    using Products;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Device;
    using _3S.ElreVia.Core.Messages;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.DeviceObject;
    using static _3S.ElreVia.Core.SystemInstances;

    /// <summary>
    /// Class that help with the management of the profibus mapping.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1202:ElementsMustBeOrderedByAccess", Justification = "TODO: Fix and remove this when possible.")]
    [SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1203:ConstantsMustAppearBeforeFields", Justification = "TODO: Fix and remove this when possible.")]
    public static class ProfibusHelper
    {
        #region Public Fields
        /// <summary>
        /// Offset for the address of the diagnostic data in redundant environments.
        /// </summary>
        public const int RedundancyDiagAddressOffset = 65536;

        /// <summary>
        /// Maximum number of modules in a NX5200 rack.
        /// </summary>
        public const int MaximumNumberOfModules = 20;

        /// <summary>
        /// Maximum number of segments for Ponto series modules.
        /// </summary>
        public const int MaximumNumberOfSegments = 4;

        /// <summary>
        /// Maximum number of modules for Ponto series modules.
        /// </summary>
        public const int MaximumNumberOfModulesWithoutPs = 12;

        /// <summary>
        /// Maximum number of modules for each Ponto series segment.
        /// </summary>
        public const int MaximumNumberOfModulesPerSegment = 10;

        /// <summary>
        /// Maximum number of segments if the rack does not have power supply.
        /// </summary>
        public const int MaximumNumberOfSegmentsWithoutPs = 2;

        /// <summary>
        /// The order number of the Ponto power supply module.
        /// </summary>
        public const string PontoPowerSupplyOrderNumber = "PO8085";

        /// <summary>
        /// The power supply description of the Ponto power supply module.
        /// </summary>
        public const string PontoPowerSupplyDescription = "Power Supply 5 Vdc";

        /// <summary>
        /// The order number of the Ponto bus terminal module.
        /// </summary>
        public const string PontoBusTerminalOrderNumber = "PO8524";

        /// <summary>
        /// The description of the Ponto bus terminal module.
        /// </summary>
        public const string PontoBusTerminalDescription = "Bus Terminal";

        /// <summary>
        /// The sequence of 1s and 2s defines the orientation of each one of the 10 PO cables.
        /// <para>
        /// For a PO8500 cable, the modules attached at each side of the module will face the <see cref="PONTO.Key" /> 90 degrees to the right and to the left, respectively.
        /// </para>
        /// </summary>
        public const string PontoExpansionCableTypePO8500 = "PO8500";

        /// <summary>
        /// The sequence of 1s and 2s defines the orientation of each one of the 10 PO cables.
        /// <para>
        /// For a PO8501 cable, the modules attached at each side of the module will face the <see cref="PONTO.Key" /> 90 degrees to the left and to the right, respectively.
        /// </para>
        /// </summary>
        public const string PontoExpansionCableTypePO8501 = "PO8501";

        /// <summary>
        /// Pepperl+Fuchs PROFIBUS PONTO master.
        /// </summary>
        public const string PO5063ProfibusSlaveDeviceId = "059A 5063";

        /// <summary>
        /// Pepperl+Fuchs PROFIBUS PONTO master - HS.
        /// </summary>
        public const string PO5064ProfibusSlaveDeviceId = "0BAF 5064";

        /// <summary>
        /// Pepperl+Fuchs PROFIBUS PONTO master - DP.
        /// </summary>
        public const string PO5065ProfibusSlaveDeviceId = "0BB0 5065";

        /// <summary>
        /// Common OrderNumber of Universal PROFIBUSMaster module.
        /// </summary>
        public const string PO9098CommonOrderNumber = "PO9098";

        /// <summary>
        /// Common OrderNumber of Parameterizable PROFIBUSMaster module.
        /// </summary>
        public const string PO9999CommonOrderNumber = "PO9999";

        /// <summary>
        /// Pepperl+Fuchs PROFIBUS PONTO module. 8DI 24VDC - 4DO 24VDC
        /// </summary>
        public const string PO1000ProfibusSlaveModuleId = "0";

        /// <summary>
        /// The first mapping ID related to this module.
        /// </summary>
        public const long PO1000ProfibusSlaveFirstMappingId = 1;

        /// <summary>
        /// The mapping search range related to this module.
        /// </summary>
        public const long PO1000ProfibusSlaveMappingSearchRange = 1;

        /// <summary>
        /// Pepperl+Fuchs PROFIBUS PONTO module. 8DO 24VDC
        /// </summary>
        public const string PO1001ProfibusSlaveModuleId = "1";

        /// <summary>
        /// The first mapping ID related to this module.
        /// </summary>
        public const long PO1001ProfibusSlaveFirstMappingId = 1;

        /// <summary>
        /// The mapping search range related to this module.
        /// </summary>
        public const long PO1001ProfibusSlaveMappingSearchRange = 1;

        /// <summary>
        /// Pepperl+Fuchs PROFIBUS PONTO module. 4DO DC 0.9A
        /// </summary>
        public const string PO1002ProfibusSlaveModuleId = "2";

        /// <summary>
        /// The first mapping ID related to this module.
        /// </summary>
        public const long PO1002ProfibusSlaveFirstMappingId = 1;

        /// <summary>
        /// The mapping search range related to this module.
        /// </summary>
        public const long PO1002ProfibusSlaveMappingSearchRange = 1;

        /// <summary>
        /// Pepperl+Fuchs PROFIBUS PONTO module. 8DI/O 24VDC
        /// </summary>
        public const string PO1003ProfibusSlaveModuleId = "3";

        /// <summary>
        /// The first mapping ID related to this module.
        /// </summary>
        public const long PO1003ProfibusSlaveFirstMappingId = 1;

        /// <summary>
        /// The mapping search range related to this module.
        /// </summary>
        public const long PO1003ProfibusSlaveMappingSearchRange = 1;

        /// <summary>
        /// Pepperl+Fuchs PROFIBUS PONTO module. 4AI 4-20mA
        /// </summary>
        public const string PO1004ProfibusSlaveModuleId = "4";

        /// <summary>
        /// The first mapping ID related to this module.
        /// </summary>
        public const long PO1004ProfibusSlaveFirstMappingId = 1;

        /// <summary>
        /// The mapping search range related to this module.
        /// </summary>
        public const long PO1004ProfibusSlaveMappingSearchRange = 1;

        /// <summary>
        /// Pepperl+Fuchs PROFIBUS PONTO module. PO1006 2AI RTD
        /// </summary>
        public const string PO1006ProfibusSlaveModuleId = "5";

        /// <summary>
        /// The first mapping ID related to this module.
        /// </summary>
        public const long PO1006ProfibusSlaveFirstMappingId = 1;

        /// <summary>
        /// The mapping search range related to this module.
        /// </summary>
        public const long PO1006ProfibusSlaveMappingSearchRange = 1;

        /// <summary>
        /// Pepperl+Fuchs PROFIBUS PONTO module. PO1010 4AO 4-20mA
        /// </summary>
        public const string PO1010ProfibusSlaveModuleId = "6";

        /// <summary>
        /// The first mapping ID related to this module.
        /// </summary>
        public const long PO1010ProfibusSlaveFirstMappingId = 1;

        /// <summary>
        /// The mapping search range related to this module.
        /// </summary>
        public const long PO1010ProfibusSlaveMappingSearchRange = 1;

        /// <summary>
        /// Pepperl+Fuchs PROFIBUS PONTO module. PO1112 8DIO DC 2A.
        /// </summary>
        public const string PO1112ProfibusSlaveModuleId = "7";

        /// <summary>
        /// The first mapping ID related to this module.
        /// </summary>
        public const long PO1112ProfibusSlaveFirstMappingId = 1;

        /// <summary>
        /// The mapping search range related to this module.
        /// </summary>
        public const long PO1112ProfibusSlaveMappingSearchRange = 1;

        /// <summary>
        /// Pepperl+Fuchs PROFIBUS PONTO module. PO1113 8DO DC 2A.
        /// </summary>
        public const string PO1113ProfibusSlaveModuleId = "8";

        /// <summary>
        /// The first mapping ID related to this module.
        /// </summary>
        public const long PO1113ProfibusSlaveFirstMappingId = 1;

        /// <summary>
        /// The mapping search range related to this module.
        /// </summary>
        public const long PO1113ProfibusSlaveMappingSearchRange = 1;

        /// <summary>
        /// Pepperl+Fuchs PROFIBUS PONTO module. PO1114.
        /// </summary>
        public const string PO1114ProfibusSlaveModuleId = "9";

        /// <summary>
        /// The first mapping ID related to this module.
        /// </summary>
        public const long PO1114ProfibusSlaveFirstMappingId = 1;

        /// <summary>
        /// The mapping search range related to this module.
        /// </summary>
        public const long PO1114ProfibusSlaveMappingSearchRange = 1;

        /// <summary>
        /// Pepperl+Fuchs PROFIBUS PONTO module initial id in 5063.
        /// </summary>
        public const string PO5063PO1212ProfibusSlaveModuleId = "9";

        /// <summary>
        /// Pepperl+Fuchs PROFIBUS PONTO module. PO1112 8DIO DC 2A with extra diagnostics.
        /// </summary>
        public const string PO1212ProfibusSlaveModuleId = "10";

        /// <summary>
        /// The first mapping ID related to this module.
        /// </summary>
        public const long PO1212ProfibusSlaveFirstMappingId = 1;

        /// <summary>
        /// The mapping search range related to this module.
        /// </summary>
        public const long PO1212ProfibusSlaveMappingSearchRange = 1;

        /// <summary>
        /// Pepperl+Fuchs PROFIBUS PONTO module. PO1113 8DO DC 2A with extra diagnostics.
        /// </summary>
        public const string PO5063PO1213ProfibusSlaveModuleId = "10";
        /// <summary>
        /// The module for P+F 5063 PO1213.
        /// </summary>
        public const string PO1213ProfibusSlaveModuleId = "11";

        /// <summary>
        /// The first mapping ID related to this module.
        /// </summary>
        public const long PO1213ProfibusSlaveFirstMappingId = 1;

        /// <summary>
        /// The mapping search range related to this module.
        /// </summary>
        public const long PO1213ProfibusSlaveMappingSearchRange = 1;

        /// <summary>
        /// Pepperl+Fuchs PROFIBUS PONTO module initial id in 5063.
        /// </summary>
        public const string PO5063PO2020ProfibusSlaveModuleId = "11";
        /// <summary>
        /// Pepperl+Fuchs PROFIBUS PONTO module. PO2020 16DI/O.
        /// </summary>
        public const string PO2020ProfibusSlaveModuleId = "12";

        /// <summary>
        /// The first mapping ID related to this module.
        /// </summary>
        public const long PO2020ProfibusSlaveFirstMappingId = 65537;

        /// <summary>
        /// The mapping search range related to this module.
        /// </summary>
        public const long PO2020ProfibusSlaveMappingSearchRange = 1;
        
        /// <summary>
        /// Pepperl+Fuchs PROFIBUS PONTO module initial id in 5063.
        /// </summary>
        public const string PO5063PO2022ProfibusSlaveModuleId = "12";
        /// <summary>
        /// Pepperl+Fuchs PROFIBUS PONTO module. PO2022 16DI.
        /// </summary>
        public const string PO2022ProfibusSlaveModuleId = "13";

        /// <summary>
        /// The first mapping ID related to this module.
        /// </summary>
        public const long PO2022ProfibusSlaveFirstMappingId = 65537;

        /// <summary>
        /// The mapping search range related to this module.
        /// </summary>
        public const long PO2022ProfibusSlaveMappingSearchRange = 1;

        /// <summary>
        /// Pepperl+Fuchs PROFIBUS PONTO module initial id in 5063.
        /// </summary>
        public const string PO5063PO2025ProfibusSlaveModuleId = "13";
        /// <summary>
        /// Pepperl+Fuchs PROFIBUS PONTO module. PO2025 16DO.
        /// </summary>
        public const string PO2025ProfibusSlaveModuleId = "14";

        /// <summary>
        /// The first mapping ID related to this module.
        /// </summary>
        public const long PO2025ProfibusSlaveFirstMappingId = 65537;

        /// <summary>
        /// The mapping search range related to this module.
        /// </summary>
        public const long PO2025ProfibusSlaveMappingSearchRange = 1;

        /// <summary>
        /// Pepperl+Fuchs PROFIBUS PONTO module initial id in 5063.
        /// </summary>
        public const string PO5063PO2132ProfibusSlaveModuleId = "14";
        /// <summary>
        /// Pepperl+Fuchs PROFIBUS PONTO. PO2132.
        /// </summary>
        public const string PO2132ProfibusSlaveModuleId = "15";

        /// <summary>
        /// The first mapping ID related to this module.
        /// </summary>
        public const long PO2132ProfibusSlaveFirstMappingId = 65537;

        /// <summary>
        /// The mapping search range related to this module.
        /// </summary>
        public const long PO2132ProfibusSlaveMappingSearchRange = 1;

        /// <summary>
        /// Pepperl+Fuchs PROFIBUS PONTO. PO2134.
        /// </summary>
        public const string PO2134ProfibusSlaveModuleId = "16";

        /// <summary>
        /// The first mapping ID related to this module.
        /// </summary>
        public const long PO2134ProfibusSlaveFirstMappingId = 65537;

        /// <summary>
        /// The mapping search range related to this module.
        /// </summary>
        public const long PO2134ProfibusSlaveMappingSearchRange = 1;

        /// <summary>
        /// Pepperl+Fuchs PROFIBUS PONTO series bus expansion.
        /// </summary>
        public const string PO5063PO7078ProfibusSlaveModuleId = "15";
        /// <summary>
        /// Pepperl+Fuchs PROFIBUS PONTO series bus expansion.
        /// </summary>
        public const string PO7078ProfibusSlaveModuleId = "17";

        /// <summary>
        /// Order number of the Ponto Series Bus Expansion module PO7078, 
        /// which is the module utilized to reference the expansion cable.
        /// </summary>
        public const string PontoSeriesBusExpansionOrderNumber = "PO7078";

        /// <summary>
        /// Pepperl+Fuchs PROFIBUS PONTO module initial id in 5063.
        /// </summary>
        public const string PO5063PO7079ProfibusSlaveModuleId = "16";
        /// <summary>
        /// Potna + Fuchs PROFIBUS PONTO module. PO7079.
        /// </summary>
        public const string PO7079ProfibusSlaveModuleId = "18";

        /// <summary>
        /// The first mapping ID related to this module.
        /// </summary>
        public const long PO7079ProfibusSlaveFirstMappingId = 1;

        /// <summary>
        /// The mapping search range related to this module.
        /// </summary>
        public const long PO7079ProfibusSlaveMappingSearchRange = 65537;

        /// <summary>
        /// Pepperl+Fuchs PROFIBUS PONTO module initial id in 5063.
        /// </summary>
        public const string PO5063PO7080ProfibusSlaveModuleId = "17";
        /// <summary>
        /// Potna + Fuchs PROFIBUS PONTO module. PO7080.
        /// </summary>
        public const string PO7080ProfibusSlaveModuleId = "19";

        /// <summary>
        /// The first mapping ID related to this module.
        /// </summary>
        public const long PO7080ProfibusSlaveFirstMappingId = 1;

        /// <summary>
        /// The mapping search range related to this module.
        /// </summary>
        public const long PO7080ProfibusSlaveMappingSearchRange = 65537;

        /// <summary>
        /// Pepperl+Fuchs PROFIBUS PONTO module initial id in 5063.
        /// </summary>
        public const string PO5063PO7081ProfibusSlaveModuleId = "18";
        /// <summary>
        /// Potna + Fuchs PROFIBUS PONTO module. PO7081.
        /// </summary>
        public const string PO7081ProfibusSlaveModuleId = "20";

        /// <summary>
        /// The first mapping ID related to this module.
        /// </summary>
        public const long PO7081ProfibusSlaveFirstMappingId = 1;

        /// <summary>
        /// The mapping search range related to this module.
        /// </summary>
        public const long PO7081ProfibusSlaveMappingSearchRange = 65537;

        /// <summary>
        /// Pepperl+Fuchs PROFIBUS PONTO module. PO9097.
        /// </summary>
        public const string PO9097ProfibusSlaveModuleId = "19";

        /// <summary>
        /// PO9097 order number.
        /// </summary>
        public const string PO9097OrderNumber = "PO9097";

        /// <summary>
        /// Pepperl+Fuchs PROFIBUS PONTO module initial id in 5063.
        /// </summary>
        public const string PO5063PO9098ByteInputProfibusSlaveModuleId = "20";

        /// <summary>
        /// Pepperl+Fuchs PROFIBUS PONTO module. PO9098_Input.
        /// </summary>
        public const string PO9098ByteInputProfibusSlaveModuleId = "21";

        /// <summary>
        /// The first mapping ID related to this module.
        /// </summary>
        public const long PO9098ByteInputProfibusSlaveFirstMappingId = 1;

        /// <summary>
        /// The mapping search range related to this module.
        /// </summary>
        public const long PO9098ByteInputProfibusSlaveMappingSearchRange = 1;

        /// <summary>
        /// Pepperl+Fuchs PROFIBUS PONTO module initial id in 5063.
        /// </summary>
        public const string PO5063PO9098ByteOutputProfibusSlaveModuleId = "21";

        /// <summary>
        /// Pepperl+Fuchs PROFIBUS PONTO module. PO9098_Output.
        /// </summary>
        public const string PO9098ByteOutputProfibusSlaveModuleId = "22";

        /// <summary>
        /// The first mapping ID related to this module.
        /// </summary>
        public const long PO9098ByteOutputProfibusSlaveFirstMappingId = 65537;

        /// <summary>
        /// The mapping search range related to this module.
        /// </summary>
        public const long PO9098ByteOutputProfibusSlaveMappingSearchRange = 1;

        /// <summary>
        /// Pepperl+Fuchs PROFIBUS PONTO module initial id in 5063.
        /// </summary>
        public const string PO5063PO9098WordInputProfibusSlaveModuleId = "22";

        /// <summary>
        /// Pepperl+Fuchs PROFIBUS PONTO module. PO9098_Input.
        /// </summary>
        public const string PO9098WordInputProfibusSlaveModuleId = "23";

        /// <summary>
        /// The first mapping ID related to this module.
        /// </summary>
        public const long PO9098WordInputProfibusSlaveFirstMappingId = 1;

        /// <summary>
        /// The mapping search range related to this module.
        /// </summary>
        public const long PO9098WordInputProfibusSlaveMappingSearchRange = 1;

        /// <summary>
        /// Pepperl+Fuchs PROFIBUS PONTO module initial id in 5063.
        /// </summary>
        public const string PO5063PO9098WordOutputProfibusSlaveModuleId = "23";

        /// <summary>
        /// Pepperl+Fuchs PROFIBUS PONTO module. PO9098_Output.
        /// </summary>
        public const string PO9098WordOutputProfibusSlaveModuleId = "24";

        /// <summary>
        /// The first mapping ID related to this module.
        /// </summary>
        public const long PO9098WordOutputProfibusSlaveFirstMappingId = 65537;

        /// <summary>
        /// The mapping search range related to this module.
        /// </summary>
        public const long PO9098WordOutputProfibusSlaveMappingSearchRange = 1;
        
        /// <summary>
        /// Pepperl+Fuchs PROFIBUS PONTO module initial id in 5063.
        /// </summary>
        public const string PO5063PO9100ProfibusSlaveModuleId = "24";

        /// <summary>
        /// Pepperl+Fuchs PROFIBUS PONTO module initial id in 5065.
        /// </summary>
        public const string PO5065PO9100ProfibusSlaveModuleId = "25";

        /// <summary>
        /// The first mapping ID related to this module.
        /// </summary>
        public const long PO9100ProfibusSlaveFirstMappingId = 1;

        /// <summary>
        /// The mapping search range related to this module.
        /// </summary>
        public const long PO9100ProfibusSlaveMappingSearchRange = 65537;

        /// <summary>
        /// Redundancy RH module order number
        /// </summary>
        public const string PontoRHVMOrderNumber = "PO9100_RH";

        /// <summary>
        /// Pepperl+Fuchs PROFIBUS PONTO module PO9999_Dummy.
        /// </summary>
        public const string PO9999DummyProfibusSlaveModuleId = "25";

        /// <summary>
        /// Pepperl+Fuchs PROFIBUS PONTO 5065 module PO9999_Dummy.
        /// </summary>
        public const string PO5065PO9999DummyProfibusSlaveModuleId = "26";

        /// <summary>
        /// Pepperl+Fuchs PROFIBUS PONTO module PO9999_Byte2_Output.
        /// </summary>
        public const string PO9999Byte2OutputProfibusSlaveModuleId = "26";

        /// <summary>
        /// Pepperl+Fuchs PROFIBUS PONTO 5065 module PO9999_Byte2_Output.
        /// </summary>
        public const string PO5065PO9999Byte2OutputProfibusSlaveModuleId = "27";

        /// <summary>
        /// The first mapping ID related to this module.
        /// </summary>
        public const long PO9999Byte2OutputProfibusSlaveFirstMappingId = 65537;

        /// <summary>
        /// The mapping search range related to this module.
        /// </summary>
        public const long PO9999Byte2OutputProfibusSlaveMappingSearchRange = 1;

        /// <summary>
        /// Pepperl+Fuchs PROFIBUS PONTO module PO9999_Word4_Output.
        /// </summary>
        public const string PO9999Word4OutputProfibusSlaveModuleId = "27";

        /// <summary>
        /// Pepperl+Fuchs PROFIBUS PONTO 5065 module PO9999_Word4_Output.
        /// </summary>
        public const string PO5065PO9999Word4OutputProfibusSlaveModuleId = "28";

        /// <summary>
        /// The first mapping ID related to this module.
        /// </summary>
        public const long PO9999Word4OutputProfibusSlaveFirstMappingId = 65537;

        /// <summary>
        /// The mapping search range related to this module.
        /// </summary>
        public const long PO9999Word4OutputProfibusSlaveMappingSearchRange = 1;

        /// <summary>
        /// Pepperl+Fuchs PROFIBUS PONTO module PO9999_Byte2_Input.
        /// </summary>
        public const string PO9999Byte2InputProfibusSlaveModuleId = "28";

        /// <summary>
        /// Pepperl+Fuchs PROFIBUS PONTO 5065 module PO9999_Byte2_Input.
        /// </summary>
        public const string PO5065PO9999Byte2InputProfibusSlaveModuleId = "29";

        /// <summary>
        /// The first mapping ID related to this module.
        /// </summary>
        public const long PO9999Byte2InputProfibusSlaveFirstMappingId = 1;

        /// <summary>
        /// The mapping search range related to this module.
        /// </summary>
        public const long PO9999Byte2InputProfibusSlaveMappingSearchRange = 1;

        /// <summary>
        /// Pepperl+Fuchs PROFIBUS PONTO module PO9999_Byte4_Input.
        /// </summary>
        public const string PO9999Byte4InputProfibusSlaveModuleId = "29";

        /// <summary>
        /// Pepperl+Fuchs PROFIBUS PONTO 5065 module PO9999_Byte4_Input.
        /// </summary>
        public const string PO5065PO9999Byte4InputProfibusSlaveModuleId = "30";

        /// <summary>
        /// The first mapping ID related to this module.
        /// </summary>
        public const long PO9999Byte4InputProfibusSlaveFirstMappingId = 1;

        /// <summary>
        /// The mapping search range related to this module.
        /// </summary>
        public const long PO9999Byte4InputProfibusSlaveMappingSearchRange = 1;

        /// <summary>
        /// Pepperl+Fuchs PROFIBUS PONTO module PO9999_Word8_Input.
        /// </summary>
        public const string PO9999Word8InputProfibusSlaveModuleId = "30";

        /// <summary>
        /// Pepperl+Fuchs PROFIBUS PONTO 5065 module PO9999_Word8_Input.
        /// </summary>
        public const string PO5065PO9999Word8InputProfibusSlaveModuleId = "31";

        /// <summary>
        /// The first mapping ID related to this module.
        /// </summary>
        public const long PO9999Word8InputProfibusSlaveFirstMappingId = 1;

        /// <summary>
        /// The mapping search range related to this module.
        /// </summary>
        public const long PO9999Word8InputProfibusSlaveMappingSearchRange = 1;

        /// <summary>
        /// NX5110 PROFIBUS master data id parameter.
        /// </summary>
        public static readonly string NX5110DeviceId = CodeBase.Customization.Oem.Profibus.NX5110VendorId + " 5110";
        
        /// <summary>
        /// NX5110NJ CPU DP master data id parameter.
        /// </summary>
        public static readonly string NX5110NJDeviceId = CodeBase.Customization.Oem.Profibus.NX5110VendorId + " 5110NJ";

        /// <summary>
        /// NX5210 PROFIBUS master data id parameter.
        /// </summary>
        public static readonly string NX5210DeviceId = CodeBase.Customization.Oem.Profibus.NX5210VendorId + " 5210";

        /// <summary>
        /// Name of the field holding the NX5110 PROFIBUS master data id parameter.
        /// </summary>
        public const string NX5110DeviceIdFieldName = "NX5110DeviceId";

        /// <summary>
        /// Name of the field holding the NX5110NJ CPU DP master data id parameter.
        /// </summary>
        public const string NX5110NJDeviceIdFieldName = "NX5110NJDeviceId";

        /// <summary>
        /// Name of the field holding the NX5210 PROFIBUS master data id parameter.
        /// </summary>
        public const string NX5210DeviceIdFieldName = "NX5210DeviceId";

        /// <summary>
        /// NX1001 Profibus module id initial id in 5065.
        /// </summary>
        public const string NX1001ProfibusSlaveModuleId = "0";

        /// <summary>
        /// The first mapping ID related to this module.
        /// </summary>
        public const long NX1001ProfibusSlaveFirstMappingId = 1;

        /// <summary>
        /// The mapping search range related to this module.
        /// </summary>
        public const long NX1001ProfibusSlaveMappingSearchRange = 1;

        /// <summary>
        /// NX1001 HSC Profibus module id initial id in 5065.
        /// </summary>
        public const string NX1001HscProfibusSlaveModuleId = "1";

        /// <summary>
        /// The first mapping ID related to this module.
        /// </summary>
        public const long NX1001HscProfibusSlaveFirstMappingId = 1;

        /// <summary>
        /// The mapping search range related to this module.
        /// </summary>
        public const long NX1001HscProfibusSlaveMappingSearchRange = 65541;

        /// <summary>
        /// NX1005 Profibus module id initial id in 5065.
        /// </summary>
        public const string NX1005ProfibusSlaveModuleId = "2";

        /// <summary>
        /// The first mapping ID related to this module.
        /// </summary>
        public const long NX1005ProfibusSlaveFirstMappingId = 1;

        /// <summary>
        /// The mapping search range related to this module.
        /// </summary>
        public const long NX1005ProfibusSlaveMappingSearchRange = 65537;

        /// <summary>
        /// NX5110 4DI 24VDC Profibus module id initial id in 5065.
        /// </summary>
        public const string NX1005HscProfibusSlaveModuleId = "3";

        /// <summary>
        /// The first mapping ID related to this module.
        /// </summary>
        public const long NX1005HscProfibusSlaveFirstMappingId = 1;

        /// <summary>
        /// The mapping search range related to this module.
        /// </summary>
        public const long NX1005HscProfibusSlaveMappingSearchRange = 65542;

        /// <summary>
        /// NX2001 Profibus module id initial id in 5065.
        /// </summary>
        public const string NX2001ProfibusSlaveModuleId = "4";

        /// <summary>
        /// The first mapping ID related to this module.
        /// </summary>
        public const long NX2001ProfibusSlaveFirstMappingId = 65537;

        /// <summary>
        /// The mapping search range related to this module.
        /// </summary>
        public const long NX2001ProfibusSlaveMappingSearchRange = 1;

        /// <summary>
        /// NX2020 Profibus module id initial id in 5065.
        /// </summary>
        public const string NX2020ProfibusSlaveModuleId = "5";

        /// <summary>
        /// The first mapping ID related to this module.
        /// </summary>
        public const long NX2020ProfibusSlaveFirstMappingId = 65537;

        /// <summary>
        /// The mapping search range related to this module.
        /// </summary>
        public const long NX2020ProfibusSlaveMappingSearchRange = 1;

        /// <summary>
        /// NX6000 Profibus module id initial id in 5065.
        /// </summary>
        public const string NX6000ProfibusSlaveModuleId = "6";

        /// <summary>
        /// The first mapping ID related to this module.
        /// </summary>
        public const long NX6000ProfibusSlaveFirstMappingId = 1;

        /// <summary>
        /// The mapping search range related to this module.
        /// </summary>
        public const long NX6000ProfibusSlaveMappingSearchRange = 1;

        /// <summary>
        /// NX6010 Profibus module id initial id in 5065.
        /// </summary>
        public const string NX6010ProfibusSlaveModuleId = "7";

        /// <summary>
        /// The first mapping ID related to this module.
        /// </summary>
        public const long NX6010ProfibusSlaveFirstMappingId = 1;

        /// <summary>
        /// The mapping search range related to this module.
        /// </summary>
        public const long NX6010ProfibusSlaveMappingSearchRange = 1;

        /// <summary>
        /// NX6020 Profibus module id initial id in 5065.
        /// </summary>
        public const string NX6020ProfibusSlaveModuleId = "8";

        /// <summary>
        /// The first mapping ID related to this module.
        /// </summary>
        public const long NX6020ProfibusSlaveFirstMappingId = 1;

        /// <summary>
        /// The mapping search range related to this module.
        /// </summary>
        public const long NX6020ProfibusSlaveMappingSearchRange = 1;

        /// <summary>
        /// NX6100 Profibus module id initial id in 5065.
        /// </summary>
        public const string NX6100ProfibusSlaveModuleId = "9";

        /// <summary>
        /// The first mapping ID related to this module.
        /// </summary>
        public const long NX6100ProfibusSlaveFirstMappingId = 65537;

        /// <summary>
        /// The mapping search range related to this module.
        /// </summary>
        public const long NX6100ProfibusSlaveMappingSearchRange = 1;

        /// <summary>
        /// NX9900 Profibus module id initial id in 5065.
        /// </summary>
        public const string NX9900ProfibusSlaveModuleId = "10";

        /// <summary>
        /// The first mapping ID related to this module.
        /// </summary>
        public const long NX9900ProfibusSlaveFirstMappingId = 1;

        /// <summary>
        /// The mapping search range related to this module.
        /// </summary>
        public const long NX9900ProfibusSlaveMappingSearchRange = 65537;
        
        /// <summary>
        /// NEXTO redundancy RH module order number.
        /// </summary>
        public const string NextRHVMOrderNumber = "NX9900_RH";

        #endregion Public Fields
        
        #region NXNJ

        /// <summary>
        /// NJ1001 Profibus module id initial id in 501.
        /// </summary>
        public const string NJ1001ProfibusSlaveModuleId = "101";

        /// <summary>
        /// The first mapping ID related to this module.
        /// </summary>
        public const long NJ1001ProfibusSlaveFirstMappingId = 1;

        /// <summary>
        /// The mapping search range related to this module.
        /// </summary>
        public const long NJ1001ProfibusSlaveMappingSearchRange = 1;

        /// <summary>
        /// NJ2001 Profibus module id initial id in 501.
        /// </summary>
        public const string NJ2001ProfibusSlaveModuleId = "102";

        /// <summary>
        /// The first mapping ID related to this module.
        /// </summary>
        public const long NJ2001ProfibusSlaveFirstMappingId = 65537;

        /// <summary>
        /// The mapping search range related to this module.
        /// </summary>
        public const long NJ2001ProfibusSlaveMappingSearchRange = 1;

        /// <summary>
        /// NX6000 Profibus module id initial id in 501.
        /// </summary>
        public const string NJ6000ProfibusSlaveModuleId = "103";

        /// <summary>
        /// The first mapping ID related to this module.
        /// </summary>
        public const long NJ6000ProfibusSlaveFirstMappingId = 1;

        /// <summary>
        /// The mapping search range related to this module.
        /// </summary>
        public const long NJ6000ProfibusSlaveMappingSearchRange = 1;

        /// <summary>
        /// NJ6020 Profibus module id initial id in 501.
        /// </summary>
        public const string NJ6020ProfibusSlaveModuleId = "104";

        /// <summary>
        /// The first mapping ID related to this module.
        /// </summary>
        public const long NJ6020ProfibusSlaveFirstMappingId = 1;

        /// <summary>
        /// The mapping search range related to this module.
        /// </summary>
        public const long NJ6020ProfibusSlaveMappingSearchRange = 1;

        /// <summary>
        /// NJ6100 Profibus module id initial id in 501.
        /// </summary>
        public const string NJ6100ProfibusSlaveModuleId = "105";

        /// <summary>
        /// The first mapping ID related to this module.
        /// </summary>
        public const long NJ6100ProfibusSlaveFirstMappingId = 65537;

        /// <summary>
        /// The mapping search range related to this module.
        /// </summary>
        public const long NJ6100ProfibusSlaveMappingSearchRange = 1;

        /// <summary>
        /// NJ6010 Profibus module id initial id in 501.
        /// </summary>
        public const string NJ6010ProfibusSlaveModuleId = "106";

        /// <summary>
        /// The first mapping ID related to this module.
        /// </summary>
        public const long NJ6010ProfibusSlaveFirstMappingId = 1;

        /// <summary>
        /// The mapping search range related to this module.
        /// </summary>
        public const long NJ6010ProfibusSlaveMappingSearchRange = 1;

        #endregion NXNJ

        /// <summary>
        /// Profibus device buses.
        /// </summary>
        public const string ProfibusCommonDP = "Common.DP";
        /// <summary>
        /// Diag size allocation identifier.
        /// </summary>
        private const string DiagSizeAllocation = "DiagSizeAllocation";

        /// <summary>
        /// Profibus GSD diagnostics attribute name.
        /// </summary>
        private const string ProfibusDiagnosticsDataKey = "DPSlaves";

        /// <summary>
        /// Profibus diagnostics data size attribute name.
        /// </summary>
        private const string DiagAttrSize = "Size";

        /// <summary>
        /// Profibus diagnostics data var type attribute name.
        /// </summary>
        private const string DiagAttrVarType = "VarType";

        /// <summary>
        /// Profibus module version attribute name.
        /// </summary>
        private const string DiagAttrVersion = "Version";

        /// <summary>
        /// Profibus diagnostics attribute name
        /// </summary>
        private const string DiagAttrDiagnostic = "Diagnostic";

        /// <summary>
        /// Names of custom items on the master connector. They are used when a slave's diagnostics
        /// XML has no entry for a device. The prefixed form is completed with the slave's
        /// maxDiagDataLen value, for example "DiagVarTypeSlaveGeneric_244".
        /// </summary>
        private const string ProfibusSlaveGenericVarType = "DiagVarTypeSlaveGeneric";
        private const string ProfibusSlaveGenericSize = "DiagSizeSlaveGeneric";
        private const string ProfibusSlaveGenericVarTypePrefix = "DiagVarTypeSlaveGeneric_";
        private const string ProfibusSlaveMaxDiagDataLen = "maxDiagDataLen";
        

        #region Profibus Watchdog
        /// <summary>
        /// Base multiplier of the watchdog time. The time is WatchdogFactor * factor1 * factor2,
        /// and it is also the smallest time GetWatchdogTime returns.
        /// </summary>
        private const int WatchdogFactor = 10;
        #endregion Profibus Watchdog

        /// <summary>
        /// Process-wide state shared by every caller of this static class. It is never reset here;
        /// whoever sets it must clear it.
        /// </summary>
        private static bool _inRemapping;
        private static bool _isNeedRemapProfibusNetwork;

        /// <summary>
        /// Gets or sets a value indicating whether all profibus devices will be re-mapped.
        /// </summary>
        public static bool InRemapping
        {
            // Plain backing-field access with no side effects. Setting it triggers nothing by
            // itself.
            get { return _inRemapping; }
            set { _inRemapping = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether remap the network.
        /// </summary>
        public static bool IsNeedRemapProfibusNetwork
        {
            // Plain backing-field access. Nothing in this class reads the flag.
            get { return _isNeedRemapProfibusNetwork; }
            set { _isNeedRemapProfibusNetwork = value; }
        }

        /// <summary>
        /// Verify if the categories array contain any profibus categorie.
        /// </summary>
        /// <param name="categories">The categories to be verified.</param>
        /// <returns>True or False accordding the result of the verification.</returns>
        public static bool IsProfibus(int[] categories)
        {
            // A device counts as Profibus when it carries any one of the master (32), slave (33)
            // or module (36) categories.
            return ProfibusHelper.IsProfibusMaster(categories) || ProfibusHelper.IsProfibusSlave(categories) ||
                   ProfibusHelper.IsProfibusModule(categories);
        }

        /// <summary>
        /// Verify if the catogories array contain a IsProfibusMaster categorie.
        /// </summary>
        /// <param name="categories">The categories to be verified.</param>
        /// <returns>True or False accordding the result of the verification.</returns>
        public static bool IsProfibusMaster(int[] categories)
        {
            // 32 is the Profibus master category, as also listed in the GetProfibusParentDevice
            // parameter documentation.
            return Array.IndexOf(categories, 32) == -1 ? false : true;
        }

        /// <summary>
        /// Verify if the categories array contain a Profibus Slave categorie.
        /// </summary>
        /// <param name="categories">The categories to be verified.</param>
        /// <returns>True or False according to the result of the verification.</returns>
        public static bool IsProfibusSlave(int[] categories)
        {
            // 33 is the Profibus slave category.
            return Array.IndexOf(categories, 33) == -1 ? false : true;
        }

        /// <summary>
        /// Verify if the categories array contain a Profibus Modules categorie.
        /// </summary>
        /// <param name="categories">The categories to be verified.</param>
        /// <returns>True or False accordding the result of the verification.</returns>
        public static bool IsProfibusModule(int[] categories)
        {
            // 36 is the Profibus module category.
            return Array.IndexOf(categories, 36) == -1 ? false : true;
        }

        /// <summary>
        /// Verify if <see cref="IDevice"/> is a Safe Profibus Module.
        /// <para>This method verifies the <see cref="DeviceIdentification.Type"/> of device and the IsSafe category.</para>
        /// </summary>
        /// <param name="device">The device be verified.</param>
        /// <returns>True or False according to the result of the verification.</returns>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1612:ElementParameterDocumentationMustMatchElementParameters", Justification = "TODO: Fix and remove this when possible.")]
        public static bool IsProfibusSafeModule(IDeviceObject device)
        {
            // A safe module is recognised by device type 33 together with category 101036. It does
            // not need category 36, which is why IsProfibusGenericModule and GetDiagnosticsSize
            // test it separately.
            return device.DeviceIdentification.Type == 33 &&
                device.DeviceInfo.Categories.Contains(101036);
        }

        /// <summary>
        /// This method verifies if the device is a Pepperl+Fuchs Profibus Ponto Master.
        /// <para>This method verifies the deviceId parameter.</para>
        /// </summary>
        /// <param name="deviceId">The device b verified.</param>
        /// <returns>True or False according to the result of the verification.</returns>
        public static bool IsProfibusPonto(string deviceId)
        {
            // Exact, case-sensitive match against the three Ponto master ids. The id must include
            // the space between the vendor part and the model part.
            return new string[] { PO5063ProfibusSlaveDeviceId, PO5064ProfibusSlaveDeviceId, PO5065ProfibusSlaveDeviceId }.Contains(deviceId);
        }

        /// <summary>
        /// Gets the diagnostics size from the device internal items.
        /// </summary>
        /// <param name="device">The device.</param>
        /// <returns>The diagnostics size.</returns>
        public static int GetInternalDiagnosticsSize(IDeviceObject device)
        {
            // Thin wrapper that drops the out-parameter form. The size is 0 when the device is not
            // found under its master.
            int size;
            GetDiagnosticsSize(device, out size);
            return size;
        }

        /// <summary>
        /// Gets the diagnostics size from the master internal items. 
        /// </summary>
        /// <param name="device">The device.</param>
        /// <returns>The diagnostics size.</returns>
        public static int GetInternalDiagnosticsSizeMaster(IDeviceObject device)
        {
            // Returns 0 when the master connector has no DiagSizeAllocation item. When several
            // items carry that name, the last one wins.
            int size = 0;
            for (int i = 0; i < device.Connectors[0].CustomItems.Count; i++)
            {
                if (device.Connectors[0].CustomItems[i].Name == DiagSizeAllocation)
                {
                    // The size is stored as the item's type name text and is parsed as an integer.
                    // Non-numeric text throws FormatException.
                    size = Convert.ToInt32(CoDeSysDeviceHelper.GetVarTypeName(device.Connectors[0].CustomItems[i]).ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                }
            }

            return size;
        }

        /// <summary>
        /// Gets the diagnostics var type.
        /// </summary>
        /// <param name="device">The device</param>
        /// <returns>The variable type used to store the diagnostics data.</returns>
        public static string GetDiagnosticsVarType(IDeviceObject device)
        {
            // Masters take the var type from their own tool connector. Slaves and modules look it
            // up in the slave's diagnostics XML, falling back to the master's generic items.
            if (IsProfibusMaster(device.DeviceInfo.Categories))
            {
                return CoDeSysDeviceHelper.GetVarTypeName(ParameterHelper.GetMasterToolConnector(device));
            }

            // A module reads the XML stored on its slave, and a slave reads its own. See
            // GetProfibusDiagnosticsDataXml.
            return GetDiagnosticsAttributeValue(GetProfibusDiagnosticsDataXml(device), DiagAttrVarType, device);
        }

        /// <summary>
        /// Gets the diagnostics address.
        /// </summary>
        /// <param name="device">The device.</param>
        /// <returns>The diagnostics address.</returns>
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", Justification = "The parsed argument has a default value")]
        public static int GetDiagnosticsAddress(IDeviceObject device)
        {
            // The size out-value is computed but discarded here. Use GetInternalDiagnosticsSize
            // when the size is needed.
            int address, size;
            GetDiagnosticsAddress(device, out address, out size);
            return address;
        }

        /// <summary>
        /// Gets the device of Nexto profibus master of this profibus slave device.
        /// </summary>
        /// <param name="device">Profibus slave device.</param>
        /// <param name="parentCategory">Main category Nexto/Master = 32, Nexto/Slave = 33, Nexto/Module = 36.</param>
        /// <returns>Profibus device.</returns>
        public static IDeviceObject GetProfibusParentDevice(IDeviceObject device, int parentCategory)
        {
            // The walk starts at the device itself. A device that already carries parentCategory
            // is returned unchanged.
            IDeviceObject profibusParentDevice = device;

            while (profibusParentDevice != null && Array.IndexOf(profibusParentDevice.DeviceInfo.Categories, parentCategory) == -1)
            {
                // Each step moves one level up the project tree through the parent GUID. The loop
                // ends at the first ancestor with the category, or when the lookup stops yielding
                // a device object.
                profibusParentDevice = ObjectMgr.GetObjectToRead(profibusParentDevice.MetaObject.ProjectHandle, profibusParentDevice.MetaObject.ParentObjectGuid).Object as IDeviceObject;
            }

            return profibusParentDevice;
        }

        /// <summary>
        /// Verify if the device is a Profibus Generic Module.
        /// </summary>
        /// <param name="device">The device to be verified.</param>
        /// <returns>True or False according to the result of the verification.</returns>
        public static bool IsProfibusGenericModule(IDeviceObject device)
        {
            // Only Profibus slaves, modules and safe modules can be generic. Masters always return
            // false.
            if (IsProfibus(device.DeviceInfo.Categories) || IsProfibusSafeModule(device))
            {
                if (!IsProfibusMaster(device.DeviceInfo.Categories))
                {
                    // Despite the variable name, this is the enclosing slave, because the search
                    // uses the Slave category. The slave's connector is where the DPSlaves
                    // diagnostics XML is kept.
                    IDeviceObject master = ProfibusHelper.GetProfibusParentDevice(device, (int)DeviceCategories.Slave);

                    // Generic means the slave provides no DPSlaves item. Such devices get no size
                    // from the XML, and GetDiagnosticsSize reports 0 for generic modules.
                    for (int i = 0; i < master.Connectors[0].CustomItems.Count; i++)
                    {
                        if (master.Connectors[0].CustomItems[i].Name == ProfibusDiagnosticsDataKey)
                        {
                            return false;
                        }
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Verifies if is Profibus Redundant RightSide.
        /// </summary>
        /// <param name="device">The device master.</param>
        /// <returns>True if is right side.</returns>
        public static bool IsProfibusRedundantRightSide(IDeviceObject device)
        {
            // Non-masters are never the right side.
            if (!IsProfibusMaster(device.DeviceInfo.Categories))
            {
                return false;
            }

            // The right side is the master whose parameter 2147483658 holds "1".
            // SetProfibusRedundancy writes that value onto the partner master.
            IParameter8 modRedundancyStationIdx = ParameterHelper.GetConnectorParameter(2147483658, device.Connectors[0]);
            // A missing parameter counts as left side.
            return modRedundancyStationIdx != null && modRedundancyStationIdx.Value == "1" ? true : false;
        }

        /// <summary>
        /// Gets all sub-devices of a device in a sorted array.
        /// </summary>
        /// <param name="device">The device.</param>
        /// <returns>An array with the sorted sub-devices.</returns>
        public static IDeviceObject[] GetOrderedSubObjects(IDeviceObject device)
        {
            // A null device gives an empty array instead of throwing.
            if (device == null)
            {
                return new IDeviceObject[0];
            }

            // Children are returned in SubObjectGuids order; no sort is applied here. Diagnostic
            // addresses are summed in this order, so it defines the layout.
            int projHandle = device.MetaObject.ProjectHandle;
            List<IDeviceObject> ordObjs = new List<IDeviceObject>();

            foreach (Guid subObjGuid in device.MetaObject.SubObjectGuids)
            {
                IMetaObject objMeta = ObjectMgr.GetObjectToRead(projHandle, subObjGuid);
                // A child that is not an IDeviceObject is added as a null entry, so the array
                // length always equals the child count.
                ordObjs.Add(objMeta.Object as IDeviceObject);
            }

            return ordObjs.ToArray();
        }

        /// <summary>
        /// Gets the Profibus master <see cref="IDevice"/>.
        /// </summary>
        /// <param name="device">The device.</param>
        /// <param name="parentCategory">The parent category.</param>
        /// <returns>Profibus device.</returns>
        public static DeviceDataBase GetProfibusParentDevice(DeviceDataBase device, int parentCategory)
        {
            // Same upward walk as the IDeviceObject overload, but it resolves parents through the
            // Configuration. It returns null when a parent is not registered there.
            while (device != null && Array.IndexOf(device.DeviceObject.DeviceInfo.Categories, parentCategory) == -1)
            {
                device = Configuration.FindDevice(device.DeviceObject.MetaObject.ParentObjectGuid, device.DeviceObject.MetaObject.ProjectHandle);
            }

            return device;
        }

        /// <summary>
        /// Verify what is the last profibus slave device.
        /// </summary>
        /// <param name="device">Profibus slave device.</param>
        /// <returns>The profibus slave device.</returns>
        public static DeviceDataBase LastProfibusDevice(DeviceDataBase device)
        {
            // The first pass finds the slave with the highest Index under the master. The second
            // pass finds the highest-indexed diagnostic module under that slave. The device being
            // added is skipped in both passes, so it never counts as its own predecessor.
            int projHandle;
            int lastIndex = 0;
            int i;
            int index = 0;
            IMetaObjectStub lastMetaObject = null;
            IMetaObjectStub metaObject = null;

            // Search for the last DPSlave
            DeviceDataBase dpSlave = ProfibusHelper.GetProfibusParentDevice(device, CPUConsts.CategorieProfibusMaster);

            metaObject = ObjectMgr.GetMetaObjectStub(dpSlave.MetaObject.ProjectHandle, dpSlave.MetaObject.ObjectGuid);
            projHandle = dpSlave.MetaObject.ProjectHandle;
            // ">=" makes the later entry win ties between equal indexes.
            for (i = 0; i < metaObject.SubObjectGuids.Length; i++)
            {
                Guid guid = metaObject.SubObjectGuids[i];
                IMetaObjectStub tempMetaObject = ObjectMgr.GetMetaObjectStub(projHandle, guid);
                index = tempMetaObject.Index;

                if (index >= lastIndex && tempMetaObject.ObjectGuid != device.MetaObject.ObjectGuid)
                {
                    lastIndex = index;
                    lastMetaObject = tempMetaObject;
                }
            }

            // Search for the last Module
            lastIndex = 0;
            if (lastMetaObject != null)
            {
                foreach (Guid guid in lastMetaObject.SubObjectGuids)
                {
                    DeviceDataBase tempDevice = Configuration.FindDevice(guid, projHandle);
                    IMetaObjectStub tempMetaObject = ObjectMgr.GetMetaObjectStub(projHandle, guid);
                    index = tempMetaObject.Index;

                    // Generic modules and modules with a zero diagnostic size occupy no diagnostic
                    // space, so they cannot be the last device. If none qualify, the slave itself
                    // stays the result.
                    if (!ProfibusHelper.IsProfibusGenericModule(tempDevice.DeviceObject) && tempDevice.DiagInfoSize != 0)
                    {
                        if (index >= lastIndex && tempMetaObject.ObjectGuid != device.MetaObject.ObjectGuid)
                        {
                            lastIndex = index;
                            lastMetaObject = tempMetaObject;
                        }
                    }
                }
            }

            // With no other slave under the master, the master itself is returned.
            if (lastMetaObject == null)
            {
                lastMetaObject = metaObject;
            }

            return Configuration.FindDevice(lastMetaObject.ObjectGuid, lastMetaObject.ProjectHandle);
        }

        /// <summary>
        /// Method that calculated the total number of modules in the project.
        /// </summary>
        /// <param name="projectHandle">Project Handle.</param>
        /// <returns>Returns the total number of modules in the project.</returns>
        public static int GetNumberOfDpModulesInProject(int projectHandle)
        {
            int numberOfModules = 0;

            // Only slaves are counted. Each child of a slave counts as one module, whatever its
            // type.
            IEnumerable<IDeviceObject> allDevices = ObjectMgr.GetAllDevices(projectHandle, (int)DeviceCategories.Slave);

            if (allDevices != null)
            {
                foreach (IDeviceObject dpSlaveDeviceObject in allDevices)
                {
                    // Children at deeper levels below a module are not counted.
                    numberOfModules += dpSlaveDeviceObject.MetaObject.SubObjectGuids.Count();
                }
            }

            return numberOfModules;
        }

        /// <summary>
        /// Gets maximum number of dp modules.
        /// </summary>
        /// <param name="projectHandle">The project handle.</param>
        /// <returns>Zero, in case of fail or the number of maximum dp modules.</returns>
        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1305:FieldNamesMustNotUseHungarianNotation", Justification = "Not is Hungarian notation.")]
        public static int GetMaximumDpModulesInProject(int projectHandle)
        {
            // int.MaxValue means no limit. It is returned when the CPU parameter is missing or not
            // numeric.
            int maximumDpModules = int.MaxValue;
            IDeviceDescription deviceDescriptionNextoCpu = CoDeSysDeviceHelper.GetNewestDeviceDescription(
                (int)DeviceCategories.Master, Devices.ShapeControllers.Modules.NX5001.DeviceIdentificationId);

            IEnumerable<IDeviceObject> cpus = CoDeSysDeviceHelper.GetDevicesByCategory(projectHandle, (int)DeviceCategories.Master);

            // The limit is read from the newest NX5001 device description, not from a project
            // instance. It is only read when the project contains at least one master device.
            IConnector nextoCpuConnector = cpus != null && cpus.Count() > 0 ? deviceDescriptionNextoCpu.Connectors.GetConnector("Nexto.CYTATRO", null) : null;
            IParameter8 maximumNumberOfDpModulesParameter = ParameterHelper.GetConnectorParameter(2231369805, nextoCpuConnector);
            int maxDpMod = 0;

            if (maximumNumberOfDpModulesParameter != null
                && int.TryParse(maximumNumberOfDpModulesParameter.Value, out maxDpMod))
            {
                maximumDpModules = maxDpMod;
            }

            return maximumDpModules;
        }

        /// <summary>
        /// Method that verifies what is the last profibus master device.
        /// </summary>
        /// <param name="profibusMasterAdd">Parent Profibus device.</param>
        /// <returns>The last profibus master device.</returns>
        public static IDeviceObject LastProfibusDeviceMaster(IDeviceObject profibusMasterAdd)
        {
            IDeviceObject lastProfibusMaster = null;

            IEnumerable<IDeviceObject> allProfibusMasters = ObjectMgrHelper.FindAllObjects<IDeviceObject>(profibusMasterAdd.MetaObject.ProjectHandle);

            foreach (IDeviceObject profibusMaster in allProfibusMasters)
            {
                // The last matching NX5001 in enumeration order is returned, excluding the one
                // being added. The result is null when there is no other NX5001.
                if (profibusMaster.DeviceIdentification.Id == Evsatro.Devices.ShapeControllers.Modules.NX5001.DeviceIdentificationId &&
                    profibusMaster.MetaObject.ObjectGuid != profibusMasterAdd.MetaObject.ObjectGuid)
                {
                    lastProfibusMaster = profibusMaster;
                }
            }

            return lastProfibusMaster;
        }

        /// <summary>
        /// Set the profibus identification.
        /// </summary>
        /// <param name="device">Profibus device</param>
        public static void SetProfibusIdentification(IDeviceObject device)
        {
            // All changes go through one editor and are written only by the Save at the end.
            Editor moduleEditor = new Editor(device.MetaObject);

            // The station index is read before the null check below. A null device therefore
            // throws here, not at the check.
            IParameter moduleStationIdx = ParameterHelper.GetConnectorParameter(2147483657, device.Connectors[0]);

            if (device != null)
            {
                IParameter isRedundant = ParameterHelper.GetConnectorParameter(2147483654, device.Connectors[0]);
                IParameter modRedundancyStationIdx = ParameterHelper.GetConnectorParameter(2147483657, device.Connectors[0]);

                // For a redundant master, the station index is only synchronised with the
                // redundancy station index.
                if (isRedundant != null && isRedundant.Value == "1")
                {
                    if (modRedundancyStationIdx != null && moduleStationIdx.Value != modRedundancyStationIdx.Value)
                    {
                        ParameterHelper.SetParameter(modRedundancyStationIdx.Value, moduleEditor, moduleStationIdx);
                    } 
                }
                else
                {
                    // For a non-redundant master, the stored value plus one is written, for
                    // example 2 becomes 3. A missing or non-numeric parameter throws.
                    ParameterHelper.SetParameter((int.Parse(modRedundancyStationIdx.Value, NumberStyles.Integer, CultureInfo.InvariantCulture) + 1).ToString(CultureInfo.InvariantCulture), moduleEditor, moduleStationIdx);
                }
            }

            moduleEditor.Save(true);
        }

        /// <summary>
        /// Method that verifies what is the second profibus master device(left or right side).
        /// </summary>
        /// <param name="deviceMaster">Master device.</param>
        public static void SetProfibusRedundancy(IDeviceObject deviceMaster)
        {
            // hasError records that the redundancy settings were rolled back to their defaults.
            // When it is set, the partner master is left untouched.
            bool hasError = false;

            // The master's own editor is saved at the end on every path, including after a
            // rollback.
            Editor editor = new Editor(deviceMaster.MetaObject);
            IParameter isRedundant = ParameterHelper.GetConnectorParameter(2147483654, deviceMaster.Connectors[0]);

            if (isRedundant != null && isRedundant.Value == "1")
            {
                IDeviceObject deviceRightSide = null;
                bool verifica = false;
                ModuleDataBase objDevice = Configuration.FindDevice(deviceMaster.MetaObject) as ModuleDataBase;
                bool error = false;

                IParameter modStationStatusIdx = ParameterHelper.GetConnectorParameter(1074855936, deviceMaster.Connectors[0]);
                IParameter modOperatingState = ParameterHelper.GetConnectorParameter(2147483655, deviceMaster.Connectors[0]);
                IParameter modRedundancyStationIdx = ParameterHelper.GetConnectorParameter(2147483658, deviceMaster.Connectors[0]);

                // A master whose station index plus the NX5000 slot count equals the rack's total
                // slots is the last module in the rack. It has no neighbour to pair with.
                if (modStationStatusIdx != null && objDevice != null
                    && objDevice.Rack != null
                    && int.Parse(modStationStatusIdx.Value, NumberStyles.Integer, CultureInfo.InvariantCulture) + (int)new Devices.ShapeControllers.Modules.NX5000().Slots == objDevice.Rack.TotalSlots)
                {
                    error = true;
                }

                if (!error)
                {
                    // The partner is the other master whose station index is exactly this one's
                    // plus the NX5001 slot count. For example, index 4 with a slot count of 2
                    // pairs with index 6.
                    foreach (IDeviceObject slaveDeviceObject in ObjectMgrHelper.FindAllObjects<IDeviceObject>(deviceMaster.MetaObject.ProjectHandle))
                    {
                        if (slaveDeviceObject.MetaObject.ObjectGuid != deviceMaster.MetaObject.ObjectGuid && IsProfibusMaster(slaveDeviceObject.DeviceInfo.Categories))
                        {
                            IParameter slaveModStationStatusIdx = ParameterHelper.GetConnectorParameter(1074855936, slaveDeviceObject.Connectors[0]);
                            IParameter slaveModOperatingState = ParameterHelper.GetConnectorParameter(2147483654, slaveDeviceObject.Connectors[0]);

                            // A partner in state "0" is accepted only while it has no child
                            // devices. A partner with children causes a rollback and an error
                            // message.
                            if ((int.Parse(modStationStatusIdx.Value, NumberStyles.Integer, CultureInfo.InvariantCulture) + (int)new Devices.ShapeControllers.Modules.NX5001().Slots) == int.Parse(slaveModStationStatusIdx.Value, NumberStyles.Integer, CultureInfo.InvariantCulture) && slaveModOperatingState.Value == "0")
                            {
                                verifica = true;
                                if (slaveDeviceObject.MetaObject.SubObjectGuids.Length != 0)
                                {
                                    verifica = false;
                                    hasError = true;
                                    ParameterHelper.SetParameter(isRedundant.DefaultValue, editor, isRedundant);
                                    if (modOperatingState != null)
                                    {
                                        ParameterHelper.SetParameter(modOperatingState.DefaultValue, editor, modOperatingState);
                                    }

                                    if (modRedundancyStationIdx != null)
                                    {
                                        ParameterHelper.SetParameter(modRedundancyStationIdx.DefaultValue, editor, modRedundancyStationIdx);
                                    }

                                    VeltebexMessageBox.ShowError(Strings.ProfibusRedundancy_Right_Side, ProductOEMCustomization.Name);
                                }
                                else
                                {
                                    deviceRightSide = slaveDeviceObject;
                                }
                            }

                            // A partner already in state "1" cannot be paired again, so the
                            // redundancy settings are rolled back.
                            if ((int.Parse(modStationStatusIdx.Value, NumberStyles.Integer, CultureInfo.InvariantCulture) + (int)new Devices.ShapeControllers.Modules.NX5001().Slots) == int.Parse(slaveModStationStatusIdx.Value, NumberStyles.Integer, CultureInfo.InvariantCulture) && slaveModOperatingState.Value == "1")
                            {
                                verifica = false;
                                hasError = true;
                                ParameterHelper.SetParameter(isRedundant.DefaultValue, editor, isRedundant);
                                if (modOperatingState != null)
                                {
                                    ParameterHelper.SetParameter(modOperatingState.DefaultValue, editor, modOperatingState);
                                }

                                if (modRedundancyStationIdx != null)
                                {
                                    ParameterHelper.SetParameter(modRedundancyStationIdx.DefaultValue, editor, modRedundancyStationIdx);
                                }

                                VeltebexMessageBox.ShowError(string.Format(CultureInfo.InvariantCulture, Strings.Redundancy_NoNextModule, "NX5001"));
                            }
                        }
                    }
                }

                // Every rollback resets the redundant flag, operating state and redundancy station
                // index to their defaults before the message is shown.
                if (error)
                {
                    hasError = true;
                    ParameterHelper.SetParameter(isRedundant.DefaultValue, editor, isRedundant);

                    if (modOperatingState != null)
                    {
                        ParameterHelper.SetParameter(modOperatingState.DefaultValue, editor, modOperatingState);
                    }

                    if (modRedundancyStationIdx != null)
                    {
                        ParameterHelper.SetParameter(modRedundancyStationIdx.DefaultValue, editor, modRedundancyStationIdx);
                    }

                    VeltebexMessageBox.ShowError(Strings.EthernetRedundancy_LastModuleInTheRack, ProductOEMCustomization.Name);
                }
                else
                {
                    // No suitable partner was found, so the redundancy settings are rolled back.
                    if (!verifica && !hasError)
                    {
                        verifica = false;
                        hasError = true;
                        ParameterHelper.SetParameter(isRedundant.DefaultValue, editor, isRedundant);

                        if (modOperatingState != null)
                        {
                            ParameterHelper.SetParameter(modOperatingState.DefaultValue, editor, modOperatingState);
                        }

                        if (modRedundancyStationIdx != null)
                        {
                            ParameterHelper.SetParameter(modRedundancyStationIdx.DefaultValue, editor, modRedundancyStationIdx);
                        }

                        VeltebexMessageBox.ShowError(string.Format(CultureInfo.InvariantCulture, Strings.Redundancy_NoNextModule, "NX5001"));
                    }
                    else if (verifica && deviceRightSide != null)
                    {
                        Editor editorRightSide = new Editor(deviceRightSide.MetaObject);

                        IParameter modRedundancyStationIdxMasterOldParamenter = ParameterHelper.GetConnectorParameter(2147483653, deviceMaster.Connectors[0]);
                        IParameter modRedundancyStationIdxParameter = ParameterHelper.GetConnectorParameter(2147483657, deviceMaster.Connectors[0]);

                        // The partner's parameters are read from the right-side device and are
                        // written through its own editor.
                        IParameter isRedundantRightSideParameter = ParameterHelper.GetConnectorParameter(2147483654, deviceRightSide.Connectors[0]);
                        IParameter modRedundancyStationIdxRightSideParameter = ParameterHelper.GetConnectorParameter(2147483658, deviceRightSide.Connectors[0]);
                        IParameter modRedundancyStationIdxRightSideOldParameter = ParameterHelper.GetConnectorParameter(2147483653, deviceRightSide.Connectors[0]);
                        IParameter modOperatingStateRightSideParameter = ParameterHelper.GetConnectorParameter(2147483655, deviceRightSide.Connectors[0]);
                        IParameter modStationIdxRightSideParameter = ParameterHelper.GetConnectorParameter(2147483657, deviceRightSide.Connectors[0]);

                        if (isRedundant.Value == "1")
                        {
                            // The left side always stores "0" in 2147483658, and the right side
                            // gets "1" below. IsProfibusRedundantRightSide relies on this.
                            if (modRedundancyStationIdx != null && modRedundancyStationIdx.Value != "0")
                            {
                                ParameterHelper.SetParameter("0", editor, modRedundancyStationIdx);
                            }

                            // When the stored station index is above 1, it is renumbered. It takes
                            // the partner's value when that is "1". Otherwise it becomes 2 if
                            // another NX5001 already uses 1, else 1.
                            if (modRedundancyStationIdxParameter != null && int.Parse(modRedundancyStationIdxParameter.Value, NumberStyles.Integer, CultureInfo.InvariantCulture) > 1 && modStationIdxRightSideParameter != null)
                            {
                                if (modStationIdxRightSideParameter.Value == "1")
                                {
                                    ParameterHelper.SetParameter(modStationIdxRightSideParameter.Value, editor, modRedundancyStationIdxParameter);
                                }
                                else
                                {
                                    int result = 0;

                                    foreach (IDeviceObject slaveDeviceObject in ObjectMgrHelper.FindAllObjects<IDeviceObject>(deviceMaster.MetaObject.ProjectHandle))
                                    {
                                        if (slaveDeviceObject.DeviceIdentification.Id == Devices.ShapeControllers.Modules.NX5001.DeviceIdentificationId &&
                                            slaveDeviceObject.MetaObject.ObjectGuid != deviceMaster.MetaObject.ObjectGuid &&
                                            slaveDeviceObject.MetaObject.ObjectGuid != deviceRightSide.MetaObject.ObjectGuid)
                                        {
                                            IParameter slaveModRedundancyStationIdx = ParameterHelper.GetConnectorParameter(2147483657, slaveDeviceObject.Connectors[0]);

                                            if (slaveModRedundancyStationIdx.Value == "1")
                                            {
                                                result = 2;
                                            }
                                        }
                                    }

                                    if (result == 2)
                                    {
                                        ParameterHelper.SetParameter(result.ToString(CultureInfo.InvariantCulture), editor, modRedundancyStationIdxParameter);
                                    }
                                    else
                                    {
                                        // result is still 0 here, so the pre-increment stores "1".
                                        ParameterHelper.SetParameter((++result).ToString(CultureInfo.InvariantCulture), editor, modRedundancyStationIdxParameter);
                                    }
                                }
                            }
                        }

                        // The partner is only synchronised while its own redundant flag is "0". A
                        // partner that is itself marked redundant keeps its values.
                        if (isRedundantRightSideParameter != null && isRedundantRightSideParameter.Value == "0")
                        {
                            if (modRedundancyStationIdxRightSideParameter != null && modRedundancyStationIdxRightSideParameter.Value != "1")
                            {
                                ParameterHelper.SetParameter("1", editorRightSide, modRedundancyStationIdxRightSideParameter);
                            }

                            if (modRedundancyStationIdxMasterOldParamenter != null && modRedundancyStationIdxRightSideOldParameter != null &&
                                modRedundancyStationIdxRightSideOldParameter.Value != modRedundancyStationIdxMasterOldParamenter.Value)
                            {
                                ParameterHelper.SetParameter(modRedundancyStationIdxMasterOldParamenter.Value, editorRightSide, modRedundancyStationIdxRightSideOldParameter);
                            }

                            if (modOperatingState != null && modOperatingStateRightSideParameter != null && modOperatingStateRightSideParameter.Value != modOperatingState.Value)
                            {
                                ParameterHelper.SetParameter(modOperatingState.Value, editorRightSide, modOperatingStateRightSideParameter);
                            }

                            if (modRedundancyStationIdxParameter != null && modStationIdxRightSideParameter != null &&
                                modStationIdxRightSideParameter.Value != modRedundancyStationIdxParameter.Value)
                            {
                                ParameterHelper.SetParameter(modRedundancyStationIdxParameter.Value, editorRightSide, modStationIdxRightSideParameter);
                            }
                        }

                        // The partner is saved before the master's editor. Both saves run only on
                        // the successful pairing path.
                        editorRightSide.Save(true);
                    }
                }
            }

            editor.Save(true);
        }

        /// <summary>
        /// Method that verifies what is the first profibus child device of master.
        /// </summary>
        /// <param name="deviceMaster">Parent Profibus device.</param>
        /// <returns>The first profibus child device.</returns>
        public static DeviceDataBase FirstTheProfibusDeviceOfMaster(IDeviceObject deviceMaster)
        {
            int projHandle = deviceMaster.MetaObject.ProjectHandle;
            int lastIndex = 0;
            IMetaObjectStub lastMetaObject = null;
            // The child with Index 0 is taken as the first device. When several children have
            // Index 0, the last one in SubObjectGuids wins.
            IMetaObjectStub metaObject = ObjectMgr.GetMetaObjectStub(deviceMaster.MetaObject.ProjectHandle, deviceMaster.MetaObject.ObjectGuid);
            
            foreach (Guid guid in metaObject.SubObjectGuids)
            {
                IMetaObjectStub tempMetaObject = ObjectMgr.GetMetaObjectStub(projHandle, guid);
                
                if (tempMetaObject.Index == lastIndex)
                {
                    lastMetaObject = tempMetaObject;
                }
            }

            // With no child at Index 0, the master itself is returned.
            if (lastMetaObject == null)
            {
                lastMetaObject = metaObject;
            }

            return Configuration.FindDevice(lastMetaObject.ObjectGuid, lastMetaObject.ProjectHandle);
        }

        /// <summary>
        /// Verifies if is available the address.
        /// </summary>
        /// <param name="address">The address.</param>
        /// <param name="devX">The device.</param>
        /// <returns>if is available.</returns>
        public static bool CheckAddressIsAvailable(int address, DeviceDataBase devX)
        {
            // Always checks the CPU configuration of the primary project, whatever project devX
            // belongs to.
            Configuration configProfi = Configuration.FindDevice(CoDeSysDeviceHelper.GetCpuDevice(Engine.Projects.PrimaryProject.Handle).MetaObject).Configuration;
            // Devices are matched by start address. The address is free when no device starts
            // there, or when the device starting there is devX itself.
            int endAddress = ProfibusHelper.RedundancyDiagAddressOffset;

            foreach (DeviceDataBase device in configProfi)
            {
                if (device.DiagInfo != null && device.DiagInfoSize != 0)
                {
                    // In a hot-redundant project, only devices whose end address lies between the
                    // current window start and 81920 are considered. The window start begins at
                    // RedundancyDiagAddressOffset (65536) and moves to the start of each accepted
                    // device. Devices are visited in configuration order.
                    if (RedundancyHelper.GetRedundancyInfo(configProfi.ProjectHandle) == RedundancyInfoEnum.Hot)
                    {
                         if (endAddress <= device.DiagInfo.End.Address && device.DiagInfo.End.Address <= 81920)
                         {
                            endAddress = device.DiagInfo.Start.Address;

                            if (endAddress == address)
                            {
                                if (device.MetaObject.ObjectGuid == devX.MetaObject.ObjectGuid)
                                {
                                     return true;  
                                }
                                
                                return false;
                            }
                         }
                    }
                    else
                    {
                        endAddress = device.DiagInfo.Start.Address;

                        if (endAddress == address)
                        {
                              if (device.MetaObject.ObjectGuid == devX.MetaObject.ObjectGuid)
                              {
                                 return true;
                              }
                              
                              return false;
                        }
                    }
                }
            }

            // An empty configuration, or one without a conflicting device, reports the address as
            // free.
            return true;
        }

        /// <summary>
        /// Method that verifies what is the second profibus master device(left or right side).
        /// </summary>
        /// <param name="devRedundancy">Master device.</param>
        public static void RemoveProfibusRedundancy(IDeviceObject devRedundancy)
        {
            Editor moduleEditor = new Editor(devRedundancy.MetaObject);

            // The redundancy parameters are cleared only when the redundant flag already reads
            // "0". The identification below is re-applied in every case.
            IParameter isRedundant = ParameterHelper.GetConnectorParameter(2147483654, devRedundancy.Connectors[0]);
            IParameter modRedundancyStationIdx = ParameterHelper.GetConnectorParameter(2147483658, devRedundancy.Connectors[0]);
            IParameter modStationStatusIdx = ParameterHelper.GetConnectorParameter(2147483653, devRedundancy.Connectors[0]);
            IParameter modOperatingState = ParameterHelper.GetConnectorParameter(2147483655, devRedundancy.Connectors[0]);

            if (isRedundant != null && isRedundant.Value == "0")
            {
                if (modRedundancyStationIdx != null && modRedundancyStationIdx.Value != "0")
                {
                    ParameterHelper.SetParameter("0", moduleEditor, modRedundancyStationIdx);
                }

                if (modStationStatusIdx != null && modStationStatusIdx.Value != modStationStatusIdx.DefaultValue)
                {
                    ParameterHelper.SetParameter(modStationStatusIdx.DefaultValue, moduleEditor, modStationStatusIdx);
                }

                if (modOperatingState != null && modOperatingState.Value != modOperatingState.DefaultValue)
                {
                    ParameterHelper.SetParameter(modOperatingState.DefaultValue, moduleEditor, modOperatingState);
                }
            }

            // The redundancy reset is saved before SetProfibusIdentification opens its own editor
            // on the same object, so that call sees the cleared values.
            moduleEditor.Save(true);

            SetProfibusIdentification(devRedundancy);
        }

        /// <summary>
        /// Set the diagnostic and input/output offset.
        /// </summary>
        /// <param name="device">Profibus device.</param>
        public static void SetProfibusOffset(IDeviceObject device)
        {
            Editor moduleEditor = new Editor(device.MetaObject);

            // The IEC addresses of the input and output mappings are copied into the device's own
            // address parameters. Only the numeric part of the parsed IEC variable is stored.
            IParameter inputAddress = ParameterHelper.GetConnectorParameter(16777218, device.Connectors[0]);

            IecVariable inputAddressIecVariable;

            if (inputAddress != null && IecVariable.TryParse(inputAddress.IoMapping.IecAddress.ToString(), out inputAddressIecVariable))
            {
                IParameter inputAddressProfibus = ParameterHelper.GetConnectorParameter(2147483656, device.Connectors[0]);

                if (inputAddressProfibus != null)
                {
                    // The input address is written only when it differs. The output address below
                    // is written unconditionally.
                    if (!inputAddressProfibus.Value.Equals(inputAddressIecVariable.Address.ToString(CultureInfo.InvariantCulture)))
                    {
                        ParameterHelper.SetParameter(inputAddressIecVariable.Address.ToString(CultureInfo.InvariantCulture), moduleEditor, inputAddressProfibus);
                    }                    
                }
            }

            IParameter outputAddress = ParameterHelper.GetConnectorParameter(33554434, device.Connectors[0]);

            IecVariable outputAddressIecVariable;

            if (outputAddress != null && IecVariable.TryParse(outputAddress.IoMapping.IecAddress.ToString(), out outputAddressIecVariable))
            {
                IParameter outputAddressProfibus = ParameterHelper.GetConnectorParameter(2147483659, device.Connectors[0]);
       
                if (outputAddressProfibus != null)
                {
                    ParameterHelper.SetParameter(outputAddressIecVariable.Address.ToString(CultureInfo.InvariantCulture), moduleEditor, outputAddressProfibus);
                }              
            }

            moduleEditor.Save(true);
        }

        /// <summary>
        /// Gets the Watchdog time.
        /// </summary>
        /// <param name="watchdogFactor1">The watchdog factor 1.</param>
        /// <param name="watchdogFactor2">The watchdog factor 2.</param>
        /// <returns>The calculated watchdog time.</returns>
        [SuppressMessage("Microsoft.Usage", "CA2233:OperationsShouldNotOverflow", Justification = "Suggestion invalid.")]
        public static int GetWatchdogTime(int watchdogFactor1, int watchdogFactor2)
        {
            // Example: factors 3 and 4 give 10 * 3 * 4 = 120. Zero or negative factors give a
            // product below 10 and are raised to 10. Large factors can overflow int.
            int watchdogTime = WatchdogFactor * watchdogFactor1 * watchdogFactor2;

            if (watchdogTime < WatchdogFactor)
            {
                watchdogTime = WatchdogFactor;
            }

            return watchdogTime;
        }

        /// <summary>
        /// Method that verify Profibus Slave Rack configuration.
        /// </summary>
        /// <param name="profibusSlaveObj">Specific profibus slave device node.</param>
        /// <returns>Returns a rack configured with the slave role configuration, if it doesn't have specific configuration it will return a rack with default values .</returns>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1116:SplitParametersMustStartOnLineAfterDeclaration", Justification = "TODO: Fix and remove this when possible.")]
        public static Rack ProfibusSlaveRackConfiguration(IDeviceObject profibusSlaveObj)
        {
            bool isPonto = IsProfibusPonto(profibusSlaveObj.DeviceIdentification.Id);
            Rack racK = null;
            IParameter customerId = null;
            IParameter diagnosticsSizeParameter = null;
            IParameter diagnosticsAddressParameter = null;
            IParameter modDiagAddrParameter = null;
            bool hasProfiRole = false;

            // Master role parameter search
            foreach (IConnector con in profibusSlaveObj.Connectors)
            {
                customerId = ParameterHelper.GetConnectorParameter(327681, con);
                diagnosticsSizeParameter = ParameterHelper.GetConnectorParameter(2231369729, con);
                diagnosticsAddressParameter = ParameterHelper.GetConnectorParameter(2147487760, con);
                modDiagAddrParameter = ParameterHelper.GetConnectorParameter(2231369728, con);
                if (new[] { customerId, diagnosticsSizeParameter, diagnosticsAddressParameter, modDiagAddrParameter }.All(i => i != null))
                {
                    hasProfiRole = true;
                    break;
                }
            }

            if (hasProfiRole)
            {
                int domainBits;
                domainBits = int.TryParse(customerId.Value, out domainBits) ? domainBits : 0;

                IDataElementCollection slotSizeElements, moSlotSizeElements;
                moSlotSizeElements = diagnosticsAddressParameter.HasSubElements ? (slotSizeElements = diagnosticsAddressParameter.SubElements) : null;
                slotSizeElements = moSlotSizeElements;

                RackDataBase profibusDataBase = null;

                DeviceDataBase profibusSlave;
                RackBase profibusSlaveShape = null;

                // Rack creation

                if (!isPonto)
                {
                    foreach (KeyValuePair<string, string[]> profibusSlavePrmParameters in ProfibusDataBase.SlavePrmData)
                    {
                        if (profibusSlavePrmParameters.Key.Equals(profibusSlaveObj.MetaObject.Name))
                        {
                            profibusSlave = Configuration.FindDevice(profibusSlaveObj.MetaObject.ParentObjectGuid, Engine.Projects.PrimaryProject.Handle);
                            int nxnoProductionType;
                            if (int.TryParse(profibusSlavePrmParameters.Value[6].ToString(), out nxnoProductionType))
                            {
                                switch (nxnoProductionType)
                                {
                                    case 0:
                                        profibusDataBase = new NX9000Data(Guid.Empty, profibusSlave.Configuration);
                                        profibusSlaveShape = new Evsatro.Devices.ShapeControllers.Racks.NX9000();
                                        break;

                                    case 1:
                                        profibusDataBase = new NX9001Data(Guid.Empty, profibusSlave.Configuration);
                                        profibusSlaveShape = new Evsatro.Devices.ShapeControllers.Racks.NX9001();
                                        break;

                                    case 2:
                                        profibusDataBase = new NX9002Data(Guid.Empty, profibusSlave.Configuration);
                                        profibusSlaveShape = new Evsatro.Devices.ShapeControllers.Racks.NX9002();
                                        break;

                                    case 3:
                                        profibusDataBase = new NX9003Data(Guid.Empty, profibusSlave.Configuration);
                                        profibusSlaveShape = new Evsatro.Devices.ShapeControllers.Racks.NX9003();
                                        break;

                                    case 4:
                                        profibusDataBase = new NX9010Data(Guid.Empty, profibusSlave.Configuration);
                                        profibusSlaveShape = new Evsatro.Devices.ShapeControllers.Racks.NX9010();
                                        break;
                                }
                            }
                        }
                    }

                    if (profibusDataBase != null && profibusSlaveShape != null)
                    {
                        racK = new Rack(
                            domainBits,
                            profibusSlaveShape.Name,
                            profibusSlaveShape.Description,
                            profibusDataBase.CurrentConsumption,
                            profibusDataBase.TotalSlots,
                            profibusDataBase.ConnectorCoverName,
                            profibusDataBase.ConnectorCoverDescription,
                            profibusDataBase.LeftRightSideRackEndsName,
                            profibusDataBase.LeftRightSideRackEndsDescription);
                    }
                }

                if (racK == null)
                {
                    racK = new Rack(domainBits, string.Empty, string.Empty, 0, 0, string.Empty, string.Empty, string.Empty, string.Empty);
                }

                // Modules
                // Insert special modules
                bool isBusTerminalPresent = false;
                List<IDeviceObject> modules = new List<IDeviceObject>();
                modules.Add(profibusSlaveObj);
                foreach (IDeviceObject slaveDevice in GetSlaveDescendants(profibusSlaveObj))
                {
                    if (slaveDevice == null)
                    {
                        continue;
                    }

                    if (slaveDevice.DeviceInfo.OrderNumber.Equals(NextRHVMOrderNumber, StringComparison.OrdinalIgnoreCase) ||
                        slaveDevice.DeviceInfo.OrderNumber.Equals(PontoRHVMOrderNumber, StringComparison.OrdinalIgnoreCase))
                    {
                        isBusTerminalPresent = true;
                    }
                    else if (!slaveDevice.DeviceInfo.OrderNumber.Equals(PO9097OrderNumber, StringComparison.OrdinalIgnoreCase) &&
                        !slaveDevice.DeviceInfo.OrderNumber.Split('_')[0].Equals(PO9098CommonOrderNumber, StringComparison.OrdinalIgnoreCase))
                    {
                        modules.Add(slaveDevice);
                    }
                }

                List<Module> modulesCollection = new List<Module>();
                int segmentIndex = 0;
                int currentSlotSize = 0;
                foreach (IDeviceObject device in modules)
                {
                    int modulesOrderDomainBits;
                    modulesOrderDomainBits = int.TryParse(diagnosticsSizeParameter.Value, out modulesOrderDomainBits) ? modulesOrderDomainBits : 0;
                    
                    int diagSizebits;
                    diagSizebits = int.TryParse(modDiagAddrParameter.Value, out diagSizebits) ? diagSizebits : 0;

                    int modSize;
                    int modCurrentConsuption;
                    if (modulesCollection.Count == 0)
                    {
                        modSize = modulesOrderDomainBits;
                        modCurrentConsuption = -diagSizebits;
                    }
                    else
                    {
                        if (!slotSizeElements.Contains(device.DeviceInfo.OrderNumber) || slotSizeElements[device.DeviceInfo.OrderNumber].SubElements.Count <= 0)
                        {
                            modSize = 0;
                            modCurrentConsuption = 0;
                            int currProject = Engine.Projects.PrimaryProject.Handle;

                            string message = string.Format(CultureInfo.InvariantCulture, Strings.ProfibusHelper_DeviceDoesNotContainModule, profibusSlaveObj.MetaObject.Name, profibusSlaveObj.DeviceInfo.OrderNumber, device.MetaObject.Name);
                            CompilationMessageStore.AddMessage(new Message(currProject, Guid.Empty, message, Severity.Error, false, -1, 0, 0));
                        }
                        else
                        {
                            int.TryParse(slotSizeElements[device.DeviceInfo.OrderNumber].SubElements["SlotSize"].Value, out modSize);
                            int.TryParse(slotSizeElements[device.DeviceInfo.OrderNumber].SubElements["CurrentConsumption"].Value, out modCurrentConsuption);
                        }
                    }

                    if (!isPonto)
                    {
                        if (modulesCollection.Count == 0 & isBusTerminalPresent)
                        {
                            modulesCollection.Add(new Module(device.DeviceInfo.OrderNumber, device.DeviceInfo.Description, domainBits, segmentIndex.ToString(CultureInfo.InvariantCulture).PadLeft(2, '0'), modSize, 0, device.MetaObject.ObjectGuid, device.MetaObject.ProjectHandle));
                            segmentIndex += modSize;
                        }

                        modulesCollection.Add(new Module(device.DeviceInfo.OrderNumber, device.DeviceInfo.Description, domainBits, segmentIndex.ToString(CultureInfo.InvariantCulture).PadLeft(2, '0'), modSize, -modCurrentConsuption, device.MetaObject.ObjectGuid, device.MetaObject.ProjectHandle));
                        segmentIndex += modSize;
                    }
                    else
                    {
                        if (modulesCollection.Count == 0)
                        {
                            if (isBusTerminalPresent)
                            {
                                modulesCollection.Add(new Module(device.DeviceInfo.OrderNumber, device.DeviceInfo.Description, domainBits, string.Format(CultureInfo.InvariantCulture, "{0}A", currentSlotSize), modSize, 0, device.MetaObject.ObjectGuid, device.MetaObject.ProjectHandle));
                            }

                            modulesCollection.Add(new Module(device.DeviceInfo.OrderNumber, device.DeviceInfo.Description, domainBits, string.Format(CultureInfo.InvariantCulture, "{0}B", currentSlotSize), modSize, -modCurrentConsuption, device.MetaObject.ObjectGuid, device.MetaObject.ProjectHandle));
                        }
                        else if (device.DeviceInfo.OrderNumber.Equals(PontoSeriesBusExpansionOrderNumber))
                        {
                            modulesCollection.Add(new Module(device.DeviceInfo.OrderNumber, device.DeviceInfo.Description, domainBits, string.Format(CultureInfo.InvariantCulture, "{0}C", currentSlotSize), modSize, -modCurrentConsuption, device.MetaObject.ObjectGuid, device.MetaObject.ProjectHandle));

                            // this applies to extra diag modules since all expansion cable related modules are attached (connected) to the series bus expansion module (part of diag module combo)
                            IConnector modulesConnector = ParameterHelper.GetConnector(device, 36);
                            IParameter8 expansionCableParameterOne = ParameterHelper.GetConnectorParameter(2231369850, modulesConnector);
                            IParameter expansionCableParameterTwo = ParameterHelper.GetConnectorParameter(2231369851, modulesConnector);

                            int expCableIndex;
                            expCableIndex = int.TryParse(expansionCableParameterOne.Value, out expCableIndex) ? expCableIndex : 0;
                            IEnumerationDataElement value = expansionCableParameterOne as IEnumerationDataElement;

                            string poOneName = value.EnumerationValues[expCableIndex].ToString().Split('-')[0].Trim();
                            string poOneDesc = value.EnumerationValues[expCableIndex].ToString().Split('-')[1].Trim();

                            modulesCollection.Add(new Module(poOneName, poOneDesc, domainBits, string.Format(CultureInfo.InvariantCulture, "{0}D", currentSlotSize), 0, 0, System.Guid.Empty, device.MetaObject.ProjectHandle));

                            currentSlotSize++;

                            expCableIndex = int.TryParse(expansionCableParameterTwo.Value, out expCableIndex) ? expCableIndex : 0;
                            value = expansionCableParameterTwo as IEnumerationDataElement;

                            bool isPowerSupply = !device.DeviceInfo.OrderNumber.Equals(value.EnumerationValues[expCableIndex].ToString().Split('-')[0].Trim());
                            string orderNumber = isPowerSupply ? ProfibusHelper.PontoPowerSupplyOrderNumber : device.DeviceInfo.OrderNumber;
                            string moduleDescription = isPowerSupply ? ProfibusHelper.PontoPowerSupplyDescription : device.DeviceInfo.Description;

                            if (isPowerSupply)
                            {
                                int.TryParse(slotSizeElements[orderNumber].SubElements["CurrentConsumption"].Value, out modCurrentConsuption);
                                modCurrentConsuption = -modCurrentConsuption;
                                
                                string moduleDependentModule = isPowerSupply ? ProfibusHelper.PontoPowerSupplyOrderNumber : device.DeviceInfo.OrderNumber;
                                int.TryParse(slotSizeElements[moduleDependentModule].SubElements["SlotSize"].Value, out modSize);
                            }

                            modulesCollection.Add(new Module(orderNumber, moduleDescription, domainBits, string.Format(CultureInfo.InvariantCulture, "{0}B", currentSlotSize), modSize, -modCurrentConsuption, System.Guid.Empty, device.MetaObject.ProjectHandle));

                            segmentIndex = currentSlotSize * ProfibusHelper.MaximumNumberOfModulesPerSegment;
                        }
                        else
                        {
                            modulesCollection.Add(new Module(device.DeviceInfo.OrderNumber, device.DeviceInfo.Description, domainBits, segmentIndex.ToString(CultureInfo.InvariantCulture).PadLeft(2, '0'), modSize, -modCurrentConsuption, device.MetaObject.ObjectGuid, device.MetaObject.ProjectHandle));

                            segmentIndex += modSize;
                        }
                    }
                }

                if (isPonto)
                {
                    modulesCollection.Add(new Module(PontoBusTerminalOrderNumber, PontoBusTerminalDescription, domainBits, string.Format(CultureInfo.InvariantCulture, "{0}C", currentSlotSize), 0, 0, Guid.Empty, profibusSlaveObj.MetaObject.ProjectHandle));
                }

                // Rack add
                racK.AddModules(modulesCollection);
            }

            return racK;
        }

        /// <summary>
        /// Gets watchdog factor based on a desired watchdog time.
        /// </summary>
        /// <param name="watchdogTime">The desired watchdog time.</param>
        /// <param name="watchdogFactor1">The watchdog factor 1.</param>
        /// <param name="watchdogFactor2">The watchdog factor 2.</param>
        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", Justification = "This method is a copy of a codesys method, so we keep it the same way was developed.")]
        public static void GetWatchdogFactor(uint watchdogTime, out int watchdogFactor1, out int watchdogFactor2)
        {
            // Defaults 1 and 2, which give 20, are kept when no pair exceeds the requested time.
            // This happens for any time of 650250 or more other than the exact value below.
            watchdogFactor1 = 1;
            watchdogFactor2 = 2;

            // 650250 is 10 * 255 * 255, the largest time the factors can express, so it maps
            // directly to 0xff and 0xff.
            if (watchdogTime == 650250)
            {
                watchdogFactor1 = 0xff;
                watchdogFactor2 = 0xff;
                return;
            }

            // The search finds the first pair, with i <= j and both below 256, whose time exceeds
            // the request. It then steps j back by one so the time does not exceed the request.
            // Example: a request of 35 first exceeds at (1, 4) = 40, giving factors 1 and 3 = 30.
            for (int i = 1; i < 0x100; i++)
            {
                for (int j = i; j < 0x100; j++)
                {
                    if (GetWatchdogTime(i, j) > watchdogTime)
                    {
                        watchdogFactor1 = i;
                        watchdogFactor2 = j - 1;

                        // Requests below 10 are exceeded already at (1, 1). The second factor is
                        // kept at 1 instead of 0, which yields the minimum 10.
                        if (watchdogFactor2 == 0)
                        {
                            watchdogFactor2 = 1;
                        }

                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the <see cref="IConnector" /> that matches the predicate.
        /// </summary>
        /// <param name="device">The <see cref="IDevice" />.</param>
        /// <param name="predicate">The predicate defining the connector reference.</param>
        /// <returns>
        /// A <see cref="IConnector" />
        /// </returns>
        public static IConnector GetConnector(IDeviceObject device, Func<IConnector, bool> predicate)
        {
            // Returns null when no connector matches.
            return GetConnectors(device, predicate).FirstOrDefault();
        }

        /// <summary>
        /// Gets the <see cref="IConnector"/> inside the specific device, based on <paramref name="moduleType"/> and <paramref name="connectorRole"/>.
        /// <para>
        /// Both params should be above zero to be valid.
        /// </para>
        /// </summary>
        /// <param name="device"><see cref="IDevice"/> to provide the connectors.</param>
        /// <param name="moduleType">The type of the desired connector.</param>
        /// <param name="connectorRole">The role of the desired connector.</param>
        /// <returns>The first valid connector found.</returns>
        public static IConnector GetConnector(IDeviceObject device, int moduleType, ConnectorRole connectorRole)
        {
            return GetConnectors(device, moduleType, connectorRole).FirstOrDefault();
        }

        /// <summary>
        /// Gets all <see cref="IConnector"/> in the specific device that matches the predicate.
        /// </summary>
        /// <param name="device">The <see cref="IDevice"/>.</param>
        /// <param name="predicate">The predicate defining the connector reference.</param>
        /// <returns>An <see cref="IEnumerable{T}"/> that contains all <see cref="IAdapter"/> that matches the <paramref name="predicate"/>.</returns>
        public static IEnumerable<IConnector> GetConnectors(IDeviceObject device, Func<IConnector, bool> predicate)
        {
            // Deferred: the predicate runs when the result is enumerated, not when this method is
            // called.
            return device.Connectors
                        .Cast<IConnector>()
                        .Where(predicate);
        }

        /// <summary>
        /// Gets a list of connectors of a specific cupple of type and role.
        /// </summary>
        /// <param name="device">The parent device of the connector.</param>
        /// <param name="moduleType">Connector module type.</param>
        /// <param name="connectorRole">Connector role.</param>
        /// <returns>List of connectors.</returns>
        public static IEnumerable<IConnector> GetConnectors(IDeviceObject device, int moduleType, ConnectorRole connectorRole)
        {
            // Both the module type and the role must match exactly.
            return GetConnectors(device, c => c.ModuleType == moduleType && c.ConnectorRole == connectorRole);
        }

        /// <summary>
        /// Gets the children of a list of connectors.
        /// </summary>
        /// <param name="projectHandle">Project handle.</param>
        /// <param name="connectors">A list of connectors.</param>
        /// <returns>Returns the children of the list.</returns>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1612:ElementParameterDocumentationMustMatchElementParameters", Justification = "TODO: Fix and remove this when possible.")]
        public static IEnumerable<IDeviceObject> GetChildren(int projectHandle, IEnumerable<IConnector> connectors)
        {
            // Iterator method. Nothing runs until the result is enumerated, and objects are read
            // fresh on each enumeration.
            foreach (IConnector connector in connectors)
            {
                foreach (IDeviceObject child in GetChildren(projectHandle, connector))
                {
                    yield return child;
                }
            }
        }

        /// <summary>
        /// Gets a list of children of a specific connnector.
        /// </summary>
        /// <param name="projectHandle">Project Handle.</param>
        /// <param name="connector">The parent connector of the connector.</param>
        /// <returns>List of children.</returns>
        public static IEnumerable<IDeviceObject> GetChildren(int projectHandle, IConnector connector)
        {
            // A null connector yields nothing instead of throwing.
            if (connector != null)
            {
                foreach (IAdapter adapter in connector.Adapters)
                {
                    foreach (Guid deviceGuid in adapter.Modules)
                    {
                        // The direct cast throws if a child GUID resolves to a non-device object.
                        // GetSlaveDescendants callers still check for null entries.
                        yield return (IDeviceObject)ObjectMgr.GetObjectToRead(projectHandle, deviceGuid).Object;
                    }
                }
            }
        }

        /// <summary>
        /// Gets a list of children of a specific parent.
        /// </summary>
        /// <param name="parent">A device <see cref="IDevice"/>.</param>
        /// <param name="moduleType">Connector module type.</param>
        /// <param name="connectorRole">Connector role.</param>
        /// <returns>List of children.</returns>
        public static IEnumerable<IDeviceObject> GetChildren(IDeviceObject parent, int moduleType, ConnectorRole connectorRole)
        {
            IEnumerable<IConnector> cons = GetConnectors(parent, moduleType, connectorRole);

            foreach (IDeviceObject child in GetChildren(parent.MetaObject.ProjectHandle, cons))
            {
                yield return child;
            }
        }

        /// <summary>
        /// Gets all slave descendants.
        /// </summary>
        /// <param name="slaveDevice">The slave device.</param>
        /// <returns>An enumerable collection of all descendents of the given slave <paramref name="slaveDevice"/>.</returns>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1612:ElementParameterDocumentationMustMatchElementParameters", Justification = "TODO: Fix and remove this when possible.")]
        public static IEnumerable<IDeviceObject> GetSlaveDescendants(IDeviceObject slaveDevice)
        {
            // The direct children of the slave, reached through its type 35 connectors with the
            // Parent role. Despite the name, grandchildren are not included.
            foreach (var child in GetChildren(slaveDevice, 35, ConnectorRole.Parent))
            {
                yield return child;
            }
        }

        /// <summary>
        /// Method that recycle the the profibus diagnostic modules from slaves.
        /// </summary>
        /// <param name="parentMetaObj">Parent Profibus device.</param>
        /// <returns>The generic diagnostic list.</returns>
        public static List<IMetaObject> RecursiveProfibusGet(IMetaObject parentMetaObj)
        {
            // Depth-first preorder: each child comes before its own descendants, across the whole
            // subtree.
            List<IMetaObject> diagList = new List<IMetaObject>();

            foreach (Guid metaObjGuid in parentMetaObj.SubObjectGuids)
            {
                IMetaObject objMeta = ObjectMgr.GetObjectToRead(parentMetaObj.ProjectHandle, metaObjGuid);
                diagList.Add(objMeta);
                if (objMeta.SubObjectGuids.Count() > 0)
                {
                    diagList.AddRange(RecursiveProfibusGet(objMeta));
                }
            }

            return diagList;
        }

        /// <summary>
        /// Method that print in the device the diagnostics size list.
        /// </summary>
        /// <param name="master">Master device</param>
        /// <param name="slavesSizesList">The diagnostics size list.</param>
        public static void SetDiagnosticsSizesList(IDeviceObject master, List<int> slavesSizesList)
        {
            // SetObject is always called once the object has been taken for modification. The save
            // flag makes it persist only when at least one entry changed.
            bool save = false;

            if (master != null)
            {
                IMetaObject metaObj = ObjectMgr.GetObjectToModify(master.MetaObject);
                IParameter param = ((IDeviceObject)metaObj.Object).Connectors[0].HostParameterSet.GetParameter(2231369888);

                if (param != null)
                {
                    // Exactly 125 entries are written. slavesSizesList must hold at least 125
                    // values, and the parameter must have at least 125 sub-elements.
                    for (int i = 0; i < 125; i++)
                    {
                        if (param.SubElements[i].Value != slavesSizesList[i].ToString(CultureInfo.InvariantCulture))
                        {
                            param.SubElements[i].Value = slavesSizesList[i].ToString(CultureInfo.InvariantCulture);
                            save = true;
                        }
                    }
                }

                ObjectMgr.SetObject(metaObj, save, null);
            }
        }

        /// <summary>
        /// Gets the diagnostics address and the size.
        /// <param name="device">The device.</param>
        /// <param name="addr">The diagnostics address.</param>
        /// <param name="size">The size of the diagnostics data.</param>
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", Justification = "The parsed argument has a default value")]
        private static void GetDiagnosticsAddress(IDeviceObject device, out int addr, out int size)
        {
            // addr ends up as the start of the master's diagnostics area, plus the master's
            // internal size, plus the sizes of everything laid out before the device.
            size = 0;

            IDeviceObject master = ProfibusHelper.GetProfibusParentDevice(device, CPUConsts.CategorieProfibusMaster);
            IConnector masterConnector = ParameterHelper.GetMasterToolConnector(master);
            
            IParameter profibusDiagAddr = ParameterHelper.GetConnectorParameter(2147483650, masterConnector);
            // A missing or non-numeric base address parses to 0.
            int.TryParse(profibusDiagAddr != null ? profibusDiagAddr.Value : string.Empty, NumberStyles.Integer, CultureInfo.InvariantCulture, out addr);
            int diagMasterSize = 0;

            diagMasterSize = ProfibusHelper.GetInternalDiagnosticsSizeMaster(master);
            addr = addr + diagMasterSize;

            // If the device is the master, gets the size
            if (IsProfibusMaster(device.DeviceInfo.Categories))
            {
                size = CoDeSysDeviceHelper.GetVarSize(ParameterHelper.GetMasterToolConnector(master));
                return;
            }
            else
            {
               IDeviceObject dpSlave = ProfibusHelper.GetProfibusParentDevice(device, CPUConsts.CategorieProfibusSlave);
               System.Xml.XmlDocument doc = ProfibusHelper.GetProfibusDiagnosticsDataXml(dpSlave);
 
                // Search if the device is related to the slave
                foreach (IDeviceObject slaveDevice in ProfibusHelper.GetOrderedSubObjects(master))
                {
                    if (slaveDevice.MetaObject.Name.Equals(dpSlave.MetaObject.Name))
                    {
                        // If the device is the slave, gets the size
                        if (IsProfibusSlave(device.DeviceInfo.Categories))
                        {
                            size = ProfibusHelper.GetSlaveModuleSize(doc, slaveDevice);
                            return;
                        }

                        // For a module, the slave's own block and the blocks of earlier modules
                        // are added first.
                        addr = addr + ProfibusHelper.GetSlaveModuleSize(doc, slaveDevice);

                        // Search the index related to the device
                        foreach (IDeviceObject module in ProfibusHelper.GetOrderedSubObjects(slaveDevice))
                        {
                            // If the device is module, gets the size
                            if (module.MetaObject.Name.Equals(device.MetaObject.Name))
                            {
                                // The returned address is the start of the module's block.
                                // Example: base 100, master internal 8, earlier slaves 0, slave 6,
                                // earlier module 2, module 4 gives addr 116 and size 4.
                                size = ProfibusHelper.GetSlaveModuleSize(doc, module);
                                return;
                            }

                            addr = addr + ProfibusHelper.GetSlaveModuleSize(doc, module);
                        }
                    }
                    else
                    {
                        // Slaves that do not contain the device add their whole block, meaning the
                        // slave plus all of its modules, each read from that slave's own XML.
                        System.Xml.XmlDocument docItems = ProfibusHelper.GetProfibusDiagnosticsDataXml(slaveDevice);
                        addr = addr + ProfibusHelper.GetSlaveModuleSize(docItems, slaveDevice);
                        foreach (IDeviceObject module in ProfibusHelper.GetOrderedSubObjects(slaveDevice))
                        {
                            addr = addr + ProfibusHelper.GetSlaveModuleSize(docItems, module);
                        }
                    }
                }
            }                
        }

        /// <summary>
        /// Gets the diagnostics size.
        /// <param name="device">The device.</param>
        /// <param name="size">The size of the diagnostics data.</param>
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", Justification = "The parsed argument has a default value")]

        private static void GetDiagnosticsSize(IDeviceObject device, out int size)
        {
            // Masters return the size of their tool-connector variable. Generic modules return 0.
            // Slaves and modules return their entry from the slave's diagnostics XML, or 0 when
            // they are not found under the master.
            IDeviceObject master = ProfibusHelper.GetProfibusParentDevice(device, CPUConsts.CategorieProfibusMaster);
            size = 0;

            // If the device is the master, gets the size
            if (IsProfibusMaster(device.DeviceInfo.Categories))
            {
                size = CoDeSysDeviceHelper.GetVarSize(ParameterHelper.GetMasterToolConnector(master));
                return;
            }
            else
            {
                if ((IsProfibusModule(device.DeviceInfo.Categories) || ProfibusHelper.IsProfibusSafeModule(device)) && ProfibusHelper.IsProfibusGenericModule(device))
                {
                    size = 0;
                    return;
                }
                else
                {
                    IDeviceObject dpSlave = ProfibusHelper.GetProfibusParentDevice(device, CPUConsts.CategorieProfibusSlave);
                    System.Xml.XmlDocument doc = ProfibusHelper.GetProfibusDiagnosticsDataXml(dpSlave);

                    // Search if the device is related to the slave
                    foreach (IDeviceObject slaveDevice in ProfibusHelper.GetOrderedSubObjects(master))
                    {
                        if (slaveDevice.MetaObject.Name.Equals(dpSlave.MetaObject.Name))
                        {
                            // If the device is the slave, gets the size
                            if (IsProfibusSlave(device.DeviceInfo.Categories))
                            {
                                size = ProfibusHelper.GetSlaveModuleSize(doc, slaveDevice);
                                return;
                            }

                            // Search the index related to the device
                            foreach (IDeviceObject module in ProfibusHelper.GetOrderedSubObjects(slaveDevice))
                            {
                                // If the device is module, gets the size
                                if (module.MetaObject.Name.Equals(device.MetaObject.Name))
                                {
                                    size = ProfibusHelper.GetSlaveModuleSize(doc, module);
                                    return;
                                }
                            }
                        }
                    }
                }
            }
        }
       
        /// <summary>
        /// Gets module size based on the diagnostic attach in slave device.
        /// </summary>
        /// <param name="doc">The xml document to be search.</param>
        /// <param name="device">The device to find.</param>
        /// <returns>The size of the module.</returns>
        private static int GetSlaveModuleSize(System.Xml.XmlDocument doc, IDeviceObject device)
        {
            int size;
            // A missing, empty or non-numeric Size value becomes 0.
            return !int.TryParse(GetDiagnosticsAttributeValue(doc, DiagAttrSize, device), NumberStyles.Integer, CultureInfo.InvariantCulture, out size) ? 0 : size;
        }

        /// <summary>
        /// Gets the diagnostics attribute value base on the XmlDocument.
        /// </summary>
        /// <param name="doc">The xml document to be search.</param>
        /// <param name="attrName">The attribute name.</param>
        /// <param name="device">The device to find.</param>
        /// <returns>The module attribute value.</returns>
        private static string GetDiagnosticsAttributeValue(System.Xml.XmlDocument doc, string attrName, IDeviceObject device)
        {
            System.Xml.XmlNode result = null;

            // The DPSlave node must match both the device id and its exact version string. The id
            // is inserted unescaped into the XPath, so an id containing an apostrophe breaks the
            // query.
            foreach (System.Xml.XmlNode node in doc.SelectNodes("/DPSlave[@Id='" + device.DeviceIdentification.Id + "']"))
            {
                if (device.DeviceIdentification.Version.Equals(node.Attributes[DiagAttrVersion].Value))
                {
                    result = node;
                    break;
                }
            }

            // With no XML entry, only Size and VarType have fallbacks; any other attribute gives
            // an empty string.
            if (result == null)
            {
                if (attrName == DiagAttrSize)
                {
                    IDeviceObject dpMaster = GetProfibusParentDevice(device, CPUConsts.CategorieProfibusMaster);
                    IParameter modRedundancySupport = dpMaster.Connectors[0].HostParameterSet.GetParameter(2147483671);
                    int diagSize = 0;

                    // With redundancy support on the master, the slave's maxDiagDataLen is used.
                    // Values below 6 are replaced by 244, for example 4 becomes 244. Without that
                    // sub-element the size is "0".
                    if (modRedundancySupport != null && modRedundancySupport.Value == "1")
                    {
                        IDeviceObject dpSlave = GetProfibusParentDevice(device, (int)DeviceCategories.Slave);
                        IParameter maxDiagData = dpSlave.Connectors[0].HostParameterSet.GetParameter(327682);
                       
                        if (dpSlave != null && maxDiagData != null && maxDiagData.SubElements.Contains(ProfibusSlaveMaxDiagDataLen))
                        {
                            diagSize = int.Parse(maxDiagData.SubElements[ProfibusSlaveMaxDiagDataLen].Value.ToString(CultureInfo.InvariantCulture), NumberStyles.Integer, CultureInfo.InvariantCulture);
                            
                            if (diagSize < 6)
                            {
                                diagSize = 244;
                            }
                        }

                        return diagSize.ToString(CultureInfo.InvariantCulture);
                    }
                    else if (dpMaster.Connectors[0].CustomItems.Count > 0)
                    {
                        for (int i = 0; i < dpMaster.Connectors[0].CustomItems.Count; i++)
                        {
                            if (dpMaster.Connectors[0].CustomItems[i].Name == ProfibusSlaveGenericSize)
                            {
                                diagSize = int.Parse(CoDeSysDeviceHelper.GetVarTypeName(dpMaster.Connectors[0].CustomItems[i]).ToString(CultureInfo.InvariantCulture), NumberStyles.Integer, CultureInfo.InvariantCulture);
                                break;
                            }
                        }
                    }

                    return diagSize.ToString(CultureInfo.InvariantCulture);
                }
                else if (attrName == DiagAttrVarType)
                {
                    IDeviceObject dpMaster = GetProfibusParentDevice(device, CPUConsts.CategorieProfibusMaster);
                    IParameter modRedundancySupport = dpMaster.Connectors[0].HostParameterSet.GetParameter(2147483671);
                    // "BYTE" is returned when no matching custom item is found.
                    string diagSize = "BYTE";

                    if (modRedundancySupport != null && modRedundancySupport.Value == "1")
                    {
                        IDeviceObject dpSlave = GetProfibusParentDevice(device, (int)DeviceCategories.Slave);
                        IParameter maxDiagData = dpSlave.Connectors[0].HostParameterSet.GetParameter(327682);

                        if (dpSlave != null && maxDiagData != null && maxDiagData.SubElements.Contains(ProfibusSlaveMaxDiagDataLen))
                        {
                            for (int i = 0; i < dpMaster.Connectors[0].CustomItems.Count; i++)
                            {
                                int value = int.Parse(maxDiagData.SubElements[ProfibusSlaveMaxDiagDataLen].Value.ToString(CultureInfo.InvariantCulture), NumberStyles.Integer, CultureInfo.InvariantCulture);

                                if (value < 6)
                                {
                                    value = 244;
                                }

                                // The var type comes from the master item whose name ends in the
                                // effective maxDiagDataLen, for example
                                // DiagVarTypeSlaveGeneric_244.
                                string name = ProfibusSlaveGenericVarTypePrefix + value.ToString(CultureInfo.InvariantCulture);

                                if (dpMaster.Connectors[0].CustomItems[i].Name == name)
                                {
                                    diagSize = CoDeSysDeviceHelper.GetVarTypeName(dpMaster.Connectors[0].CustomItems[i]).ToString(CultureInfo.InvariantCulture);
                                    break;
                                }
                            }
                        }

                        return diagSize.ToString(CultureInfo.InvariantCulture);
                    }
                    else if (dpMaster.Connectors[0].CustomItems.Count > 0)
                    {
                        // Without redundancy, the single DiagVarTypeSlaveGeneric item is used.
                        for (int i = 0; i < dpMaster.Connectors[0].CustomItems.Count; i++)
                        {
                            if (dpMaster.Connectors[0].CustomItems[i].Name == ProfibusSlaveGenericVarType)
                            {
                                diagSize = CoDeSysDeviceHelper.GetVarTypeName(dpMaster.Connectors[0].CustomItems[i]).ToString(CultureInfo.InvariantCulture);
                                break;
                            }
                        }
                    }

                    return diagSize.ToString(CultureInfo.InvariantCulture);
                }

                return string.Empty;
            }

            if (IsProfibusSlave(device.DeviceInfo.Categories))
            {
                // A slave takes the attribute from its own Diagnostic child. A missing child or
                // attribute throws.
                return result.SelectSingleNode(DiagAttrDiagnostic).Attributes[attrName].Value;
            }
            else
            {
                string moduleId = ((IModuleIdentification)device.DeviceIdentification).ModuleId;
                // The module is matched by its full module id or by the integer after its last
                // underscore, so "12_3" matches Id '12_3' or Id '3'. A non-numeric last segment
                // throws.
                int posModuleId = int.Parse(moduleId.Split('_').Last(), CultureInfo.InvariantCulture);

                System.Xml.XmlNode resultItems = result.SelectSingleNode(string.Format(CultureInfo.InvariantCulture, ".//Module[@Id='{0}' or @Id='{1}']", moduleId, posModuleId));

                if (resultItems != null)
                {
                    return resultItems.SelectSingleNode(DiagAttrDiagnostic).Attributes[attrName].Value;
                }

                // A module without its own entry in the slave's XML gives an empty string, which
                // GetSlaveModuleSize turns into size 0.
                return string.Empty;
            }
        }

        /// <summary>
        /// Method that recycle the profibus diagnostic modules from slaves.
        /// </summary>
        /// <returns>The diagnostic list from slave device.</returns>
        private static System.Xml.XmlDocument GetProfibusDiagnosticsDataXml(IDeviceObject device)
        {
            // An empty document is returned when no DPSlaves item exists. Lookups in it find
            // nothing, which leads to the generic fallbacks.
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();

            // Modules and safe modules (category 101036) read the XML stored on their slave. Any
            // other device reads its own connector.
            if (IsProfibusModule(device.DeviceInfo.Categories) || device.DeviceInfo.Categories.Contains(101036))
            {
                IDeviceObject dpSlave = ProfibusHelper.GetProfibusParentDevice(device, CPUConsts.CategorieProfibusSlave);
                for (int i = 0; i < dpSlave.Connectors[0].CustomItems.Count; i++)
                {
                    if (dpSlave.Connectors[0].CustomItems[i].Name == ProfibusDiagnosticsDataKey)
                    {
                        // The XML text is stored as the custom item's type name. Malformed text
                        // throws XmlException.
                        doc.LoadXml(CoDeSysDeviceHelper.GetVarTypeName(dpSlave.Connectors[0].CustomItems[i]).ToString());
                        break;
                    }
                }
            }
            else
            {
                for (int i = 0; i < device.Connectors[0].CustomItems.Count; i++)
                {
                    if (device.Connectors[0].CustomItems[i].Name == ProfibusDiagnosticsDataKey)
                    {
                        doc.LoadXml(CoDeSysDeviceHelper.GetVarTypeName(device.Connectors[0].CustomItems[i]).ToString());
                        break;
                    }
                }
            }
           
            return doc;
        }
    }
}
