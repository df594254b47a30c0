using Evsatro.Devices.ModuleBindings.CPUs;
using System;

namespace Evsatro.Devices.ModuleBindings
{
    /// <summary>
    /// Shared constants for modules of the NX Line
    /// </summary>
    public static class ModuleCommon
    {
        /// <summary>
        /// The ID of all NX6xxx diagnostic parameter list headers.
        /// </summary>
        public const Int64 ParameterListHeaderId = 0x80001000;

        /// <summary>
        /// Name used for the subelement of parameters of module type NX2013 that contains the configured access name
        /// </summary>
        public const string AccessNameSubelement = "AccessName";

        /// <summary>
        /// Name used for the subelement of parameters of module type NX5001 that contains the configured value
        /// </summary>
        public const string ValueSubelementName = "Value";

        /// <summary>
        /// Creating new variables when linking with I/O datablocks
        /// </summary>
        public const string IOMappingStringCreateVariableTrue = "New";
        /// <summary>
        /// Using existing variables when linking with I/O datablocks
        /// </summary>
        public const string IOMappingStringCreateVariableFalse = "Existent";
        /// <summary>
        /// Textual value of the DeviceIdentification attribute DeviceIdentificationId
        /// </summary>
        public const string DeviceIdentificationIdFieldName = "DeviceIdentificationId";

        /// <summary>
        /// General channel diagnostics input Data Block
        /// </summary>
        public const Int64 DiagInfoOffsetinQAreaParameterId = 0x80000002;
        /// <summary>
        /// General channel diagnostics input Data Block
        /// </summary>
        public const Int64 DiagInfoSlavesOffsetinQAreaParameterId = 0x80000005;
        /// <summary>
        /// The number of the inputs connecters. 0-indexed.
        /// </summary>
        public const int DiagsInfoOffsetConnectorId = 1;

        /// <summary>
        /// Constant values for the NJ2001.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible",
            Justification = "This implementation is appropriate for us here.")]
        public static class NJ2001
        {
            /// <summary>
            /// The ID of the 1st PAA mapping of all NJ2001.
            /// </summary>
            public const Int64 FistMappingId = 0x01000002;

            /// <summary>
            /// The range of PAA mapping IDs reserved for the NJ2001.
            /// </summary>
            public const Int64 MappingIdRange = 2;
        }

        /// <summary>
        /// Constant values for the NX1005.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible",
            Justification = "This implementation is appropriate for us here.")]
        public static class NX1005
        {
            /// <summary>
            /// The ID of the Module Operating Parameters parameter of all NX1005.
            /// </summary>
            public const Int64 ModuleOperatingParametersParameterId = 0x61001000;
            /// <summary>
            /// The ID of the Input Filter Parameters parameter of all NX1005.
            /// </summary>
            public const Int64 InputFilterParametersParameterId = 0x61001001;
            /// <summary>
            /// The ID of the Input Filter Time Constant Parameters parameter of all NX1005.
            /// </summary>
            public const Int64 InputFilterTimeConstantParametersParameterId = 0x61001002;
            /// <summary>
            /// The ID of the Pulse Catch Parameters parameter of all NX1005.
            /// </summary>
            public const Int64 PulseCatchParametersParameterId = 0x61001003;
            /// <summary>
            /// The ID of the Pulse Elongation Time Constant parameter of all NX1005.
            /// </summary>
            public const Int64 PulseElongationTimeConstantParametersParameterId = 0x61001004;
            /// <summary>
            /// The ID of the Period Measurement parameter of all NX1005.
            /// </summary>
            public const Int64 PeriodMeasurementParametersParameterId = 0x61001005;
            /// <summary>
            /// The ID of the Fail Safe Config Parameters parameter of all NX1005.
            /// </summary>
            public const Int64 FailSafeConfigParametersParameterId = 0x61001006;
            /// <summary>
            /// The ID of the Fail Safe Parameters parameter of all NX1005.
            /// </summary>
            public const Int64 FailSafeParametersParameterId = 0x61001007;

            /// <summary>
            /// The ID of the 1st PAA mapping of all NX1005.
            /// </summary>
            public const Int64 FistMappingId = 0x01000002;
            /// <summary>
            /// The range of PAA mapping IDs reserved for the NX1005.
            /// </summary>
            public const Int64 MappingIdRange = 0x01000006;
        }

        /// <summary>
        /// Constant values for the NJ1005.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible",
            Justification = "This implementation is appropriate for us here.")]
        public static class NJ1005
        {
            /// <summary>
            /// The ID of the Module Operating Parameters parameter of all NJ1005.
            /// </summary>
            public const Int64 ModuleOperatingParametersParameterId = 0x61001000;
            /// <summary>
            /// The ID of the Input Filter Parameters parameter of all NJ1005.
            /// </summary>
            public const Int64 InputFilterParametersParameterId = 0x61001001;
            /// <summary>
            /// The ID of the Input Filter Time Constant Parameters parameter of all NJ1005.
            /// </summary>
            public const Int64 InputFilterTimeConstantParametersParameterId = 0x61001002;
            /// <summary>
            /// The ID of the Pulse Catch Parameters parameter of all NJ1005.
            /// </summary>
            public const Int64 PulseCatchParametersParameterId = 0x61001003;
            /// <summary>
            /// The ID of the Pulse Elongation Time Constant parameter of all NJ1005.
            /// </summary>
            public const Int64 PulseElongationTimeConstantParametersParameterId = 0x61001004;
            /// <summary>
            /// The ID of the Period Measurement parameter of all NJ1005.
            /// </summary>
            public const Int64 PeriodMeasurementParametersParameterId = 0x61001005;
            /// <summary>
            /// The ID of the Fail Safe Config Parameters parameter of all NJ1005.
            /// </summary>
            public const Int64 FailSafeConfigParametersParameterId = 0x61001006;
            /// <summary>
            /// The ID of the Fail Safe Parameters parameter of all NJ1005.
            /// </summary>
            public const Int64 FailSafeParametersParameterId = 0x61001007;

            /// <summary>
            /// The ID of the 1st PAA mapping of all NJ1005.
            /// </summary>
            public const Int64 FistMappingId = 0x01000002;
            /// <summary>
            /// The range of PAA mapping IDs reserved for the NJ1005.
            /// </summary>
            public const Int64 MappingIdRange = 0x01000006;
        }

        /// <summary>
        /// Constant values for the NX1006.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible",
            Justification = "This implementation is appropriate for us here.")]
        public static class NX1006
        {
            /// <summary>
            /// The ID of the NX1006 Auto Testing parameter.
            /// </summary>
            public const Int64 AutoTestingParameterId = 0x61001000;
            /// <summary>
            /// The ID of the NX1006 Diagnostic Enable parameter.
            /// </summary>
            public const Int64 DiagnosticEnableParameterId = 0x61001001;
            /// <summary>
            /// The ID of the NX1006 Digital Input 0 parameter.
            /// </summary>
            public const Int64 DigitalInput0ParameterId = 0x02000002;

            /// <summary>
            /// The range of PAA mapping IDs reserved for the NX1006.
            /// </summary>
            public const Int64 MappingIdRange = 1;
        }

        /// <summary>
        /// Constant values for the NX2001.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible",
            Justification = "This implementation is appropriate for us here.")]
        public static class NX2001
        {
            /// <summary>
            /// The ID of the NX2001 Fail Safe Config Parameters Group 0 parameter.
            /// </summary>
            public const Int64 FailSafeConfigParametersGroup0ParameterId = 0x61001000;
            /// <summary>
            /// The ID of the NX2001 Fail Safe Config Parameters Group 1 parameter.
            /// </summary>
            public const Int64 FailSafeConfigParametersGroup1ParameterId = 0x61001001;
            /// <summary>
            /// The ID of the NX2001 Fail Safe Parameters Group 0 parameter.
            /// </summary>
            public const Int64 FailSafeParametersGroup0ParameterId = 0x61001002;
            /// <summary>
            /// The ID of the NX2001 Fail Safe Parameters Group 1 parameter.
            /// </summary>
            public const Int64 FailSafeParametersGroup1ParameterId = 0x61001003;
            /// <summary>
            /// The ID of the NX2001 Digital Output Behavior When CPU In Stop 00 parameter.
            /// </summary>
            public const Int64 DigitalOutputBehaviorWhenCPUInStop00ParameterId = 0x61001068;
            /// <summary>
            /// The ID of the NX2001 Digital Output Behavior When CPU In Stop 01 parameter.
            /// </summary>
            public const Int64 DigitalOutputBehaviorWhenCPUInStop01ParameterId = 0x61001069;
            /// <summary>
            /// The ID of the NX2001 Digital Output Behavior When CPU In Stop 02 parameter.
            /// </summary>
            public const Int64 DigitalOutputBehaviorWhenCPUInStop02ParameterId = 0x6100106A;
            /// <summary>
            /// The ID of the NX2001 Digital Output Behavior When CPU In Stop 03 parameter.
            /// </summary>
            public const Int64 DigitalOutputBehaviorWhenCPUInStop03ParameterId = 0x6100106B;
            /// <summary>
            /// The ID of the NX2001 Digital Output Behavior When CPU In Stop 04 parameter.
            /// </summary>
            public const Int64 DigitalOutputBehaviorWhenCPUInStop04ParameterId = 0x6100106C;
            /// <summary>
            /// The ID of the NX2001 Digital Output Behavior When CPU In Stop 05 parameter.
            /// </summary>
            public const Int64 DigitalOutputBehaviorWhenCPUInStop05ParameterId = 0x6100106D;
            /// <summary>
            /// The ID of the NX2001 Digital Output Behavior When CPU In Stop 06 parameter.
            /// </summary>
            public const Int64 DigitalOutputBehaviorWhenCPUInStop06ParameterId = 0x6100106E;
            /// <summary>
            /// The ID of the NX2001 Digital Output Behavior When CPU In Stop 07 parameter.
            /// </summary>
            public const Int64 DigitalOutputBehaviorWhenCPUInStop07ParameterId = 0x6100106F;
            /// <summary>
            /// The ID of the NX2001 Digital Output Behavior When CPU In Stop 10 parameter.
            /// </summary>
            public const Int64 DigitalOutputBehaviorWhenCPUInStop10ParameterId = 0x61001070;
            /// <summary>
            /// The ID of the NX2001 Digital Output Behavior When CPU In Stop 11 parameter.
            /// </summary>
            public const Int64 DigitalOutputBehaviorWhenCPUInStop11ParameterId = 0x61001071;
            /// <summary>
            /// The ID of the NX2001 Digital Output Behavior When CPU In Stop 12 parameter.
            /// </summary>
            public const Int64 DigitalOutputBehaviorWhenCPUInStop12ParameterId = 0x61001072;
            /// <summary>
            /// The ID of the NX2001 Digital Output Behavior When CPU In Stop 13 parameter.
            /// </summary>
            public const Int64 DigitalOutputBehaviorWhenCPUInStop13ParameterId = 0x61001073;
            /// <summary>
            /// The ID of the NX2001 Digital Output Behavior When CPU In Stop 14 parameter.
            /// </summary>
            public const Int64 DigitalOutputBehaviorWhenCPUInStop14ParameterId = 0x61001074;
            /// <summary>
            /// The ID of the NX2001 Digital Output Behavior When CPU In Stop 15 parameter.
            /// </summary>
            public const Int64 DigitalOutputBehaviorWhenCPUInStop15ParameterId = 0x61001075;
            /// <summary>
            /// The ID of the NX2001 Digital Output Behavior When CPU In Stop 16 parameter.
            /// </summary>
            public const Int64 DigitalOutputBehaviorWhenCPUInStop16ParameterId = 0x61001076;
            /// <summary>
            /// The ID of the NX2001 Digital Output Behavior When CPU In Stop 17 parameter.
            /// </summary>
            public const Int64 DigitalOutputBehaviorWhenCPUInStop17ParameterId = 0x61001077;

            /// <summary>
            /// The ID of the 1st PAA mapping of all NX2001.
            /// </summary>
            public const Int64 FistMappingId = 0x01000002;
            /// <summary>
            /// The range of PAA mapping IDs reserved for the NX2001.
            /// </summary>
            public const Int64 MappingIdRange = 2;
        }

        /// <summary>
        /// Constant values for the NX2020.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible",
            Justification = "This implementation is appropriate for us here.")]
        public static class NX2020
        {
            /// <summary>
            /// The ID of the NX2020 Fail Safe Config Parameters Group 0 parameter.
            /// </summary>
            public const Int64 FailSafeConfigParametersGroup0ParameterId = 0x61001000;
            /// <summary>
            /// The ID of the NX2020 Fail Safe Config Parameters Group 1 parameter.
            /// </summary>
            public const Int64 FailSafeConfigParametersGroup1ParameterId = 0x61001001;
            /// <summary>
            /// The ID of the NX2020 Fail Safe Parameters Group 0 parameter.
            /// </summary>
            public const Int64 FailSafeParametersGroup0ParameterId = 0x61001002;
            /// <summary>
            /// The ID of the NX2020 Fail Safe Parameters Group 1 parameter.
            /// </summary>
            public const Int64 FailSafeParametersGroup1ParameterId = 0x61001003;

            /// <summary>
            /// The ID of the 1st PAA mapping of all NX2020.
            /// </summary>
            public const Int64 FistMappingId = 0x01000002;
            /// <summary>
            /// The range of PAA mapping IDs reserved for the NX2020.
            /// </summary>
            public const Int64 MappingIdRange = 2;
        }

        /// <summary>
        /// Constant values for the NX2025.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible",
            Justification = "This implementation is appropriate for us here.")]
        public static class NX2025
        {
            /// <summary>
            /// The ID of the NX2025 Light Pulse Duration parameter.
            /// </summary>
            public const Int64 LightPulseDurationParameterId = 0x61001000;
            /// <summary>
            /// The ID of the NX2025 Dark Pulse Duration parameter.
            /// </summary>
            public const Int64 DarkPulseDurationParameterId = 0x61001001;
            /// <summary>
            /// The ID of the NX2025 Light Test Enable parameter.
            /// </summary>
            public const Int64 LightTestEnableParameterId = 0x61001002;
            /// <summary>
            /// The ID of the NX2025 Dark Test Enable parameter.
            /// </summary>
            public const Int64 DarkTestEnableParameterId = 0x61001003;
            /// <summary>
            /// The ID of the NX2025 Digital Output Behavior When CPU In Stop 00 parameter.
            /// </summary>
            public const Int64 DigitalOutputBehaviorWhenCPUInStop00ParameterId = 0x61001069;
            /// <summary>
            /// The ID of the NX2025 Digital Output Behavior When CPU In Stop 01 parameter.
            /// </summary>
            public const Int64 DigitalOutputBehaviorWhenCPUInStop01ParameterId = 0x6100106A;
            /// <summary>
            /// The ID of the NX2025 Digital Output Behavior When CPU In Stop 02 parameter.
            /// </summary>
            public const Int64 DigitalOutputBehaviorWhenCPUInStop02ParameterId = 0x6100106B;
            /// <summary>
            /// The ID of the NX2025 Digital Output Behavior When CPU In Stop 03 parameter.
            /// </summary>
            public const Int64 DigitalOutputBehaviorWhenCPUInStop03ParameterId = 0x6100106C;
            /// <summary>
            /// The ID of the NX2025 Digital Output Behavior When CPU In Stop 04 parameter.
            /// </summary>
            public const Int64 DigitalOutputBehaviorWhenCPUInStop04ParameterId = 0x6100106D;
            /// <summary>
            /// The ID of the NX2025 Digital Output Behavior When CPU In Stop 05 parameter.
            /// </summary>
            public const Int64 DigitalOutputBehaviorWhenCPUInStop05ParameterId = 0x6100106E;
            /// <summary>
            /// The ID of the NX2025 Digital Output Behavior When CPU In Stop 06 parameter.
            /// </summary>
            public const Int64 DigitalOutputBehaviorWhenCPUInStop06ParameterId = 0x6100106F;
            /// <summary>
            /// The ID of the NX2025 Digital Output Behavior When CPU In Stop 07 parameter.
            /// </summary>
            public const Int64 DigitalOutputBehaviorWhenCPUInStop07ParameterId = 0x61001070;
            /// <summary>
            /// The ID of the Diagnostic Enable parameter of all NX2025.
            /// </summary>
            public const Int64 DiagnosticEnableParameterId = 0x61001004;
            /// <summary>
            /// The ID of the NX2025 Digital Output 0 parameter.
            /// </summary>
            public const Int64 DigitalOutput0ParameterId = 0x01000002;

            /// <summary>
            /// The range of PAA mapping IDs reserved for the NX2025.
            /// </summary>
            public const Int64 MappingIdRange = 1;
        }

        /// <summary>
        /// Constant values for the NX3035.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible",
            Justification = "This implementation is appropriate for us here.")]
        public static class NX3035
        {
            /// <summary>
            /// The ID of the NX3035 module redundancy memory M length parameter.
            /// </summary>
            public const Int64 RedundancyMemoryMLenghParameter = 6;
            /// <summary>
            /// The ID of the NX3035 module redundancy memory I length parameter.
            /// </summary>
            public const Int64 RedundancyMemoryILenghParameter = 7;
            /// <summary>
            /// The ID of the NX3035 module redundancy memory Q IO length parameter.
            /// </summary>
            public const Int64 RedundancyMemoryQLenghIOsParameter = 8;
            /// <summary>
            /// The ID of the NX3035 module redundancy memory Q diagnose offset parameter.
            /// </summary>
            public const Int64 RedundancyMemoryQOffsetDiagParameter = 13;
            /// <summary>
            /// The ID of the NX3035 module redundancy memory Q diagnose length parameter.
            /// </summary>
            public const Int64 RedundancyMemoryQLenghDiagParameter = 9;
            /// <summary>
            /// The ID of the NX3035 1st PAA mapping.
            /// </summary>
            public const Int64 FistMappingId = 0x01000002;
            /// <summary>
            /// The range of Mapping IDs reserved for the NX3035 PAA mappings.
            /// </summary>
            public const Int64 MappingIdRange = 0x01000000;
        }

        /// <summary>
        /// Constant values for the NX3035 Redundant.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible",
            Justification = "This implementation is appropriate for us here.")]
        public static class NX3035R
        {
            /// <summary>
            /// The ID of the NX3035 module redundancy memory M length parameter.
            /// </summary>
            public const Int64 RedundancyMemoryMLenghParameter = 6;
            /// <summary>
            /// The ID of the NX3035 module redundancy memory I length parameter.
            /// </summary>
            public const Int64 RedundancyMemoryILenghParameter = 7;
            /// <summary>
            /// The ID of the NX3035 module redundancy memory Q IO length parameter.
            /// </summary>
            public const Int64 RedundancyMemoryQLenghIOsParameter = 8;
            /// <summary>
            /// The ID of the NX3035 module redundancy memory Q diagnose offset parameter.
            /// </summary>
            public const Int64 RedundancyMemoryQOffsetDiagParameter = 13;
            /// <summary>
            /// The ID of the NX3035 module redundancy memory Q diagnose length parameter.
            /// </summary>
            public const Int64 RedundancyMemoryQLenghDiagParameter = 9;
            /// <summary>
            /// The ID of the NX3035 1st PAA mapping.
            /// </summary>
            public const Int64 FistMappingId = 0x01000002;
            /// <summary>
            /// The range of Mapping IDs reserved for the NX3035 PAA mappings.
            /// </summary>
            public const Int64 MappingIdRange = 0x01000000;
        }

        /// <summary>
        /// Constant values for the NX4000.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible",
            Justification = "This implementation is appropriate for us here.")]
        public static class NX4000
        {
            /// <summary>
            /// The ID of the NX4000 Rack Number parameter.
            /// </summary>
            public const Int64 RackNumberParameterId = 0x61001000;
            /// <summary>
            /// The ID of the NX4000 Cable Type parameter.
            /// </summary>
            public const Int64 CableTypeParameterId = 0x61001001;

            /// <summary>
            /// The ID of the 1st PAA mapping of all NX4000.
            /// </summary>
            public const Int64 FistMappingId = 0x02000002;
            /// <summary>
            /// The range of PAA mapping IDs reserved for the NX4000.
            /// </summary>
            public const Int64 MappingIdRange = 1;
        }

        /// <summary>
        /// Constant values for the NX4010.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible",
            Justification = "This implementation is appropriate for us here.")]
        public static class NX4010
        {
            /// <summary>
            /// The ID of the NX4010 module redundancy memory M length parameter.
            /// </summary>
            public const Int64 RedundancyMemoryMLenghParameter = 6;
            /// <summary>
            /// The ID of the NX4010 module redundancy memory I length parameter.
            /// </summary>
            public const Int64 RedundancyMemoryILenghParameter = 7;
            /// <summary>
            /// The ID of the NX4010 module redundancy memory Q IO length parameter.
            /// </summary>
            public const Int64 RedundancyMemoryQLenghIOsParameter = 8;
            /// <summary>
            /// The ID of the NX4010 module redundancy memory Q diagnose offset parameter.
            /// </summary>
            public const Int64 RedundancyMemoryQOffsetDiagParameter = 13;
            /// <summary>
            /// The ID of the NX4010 module redundancy memory Q diagnose length parameter.
            /// </summary>
            public const Int64 RedundancyMemoryQLenghDiagParameter = 9;
            /// <summary>
            /// The ID of the NX4010 1st PAA mapping.
            /// </summary>
            public const Int64 FistMappingId = 0x01000002;
            /// <summary>
            /// The range of Mapping IDs reserved for the NX4010 PAA mappings.
            /// </summary>
            public const Int64 MappingIdRange = 0x01000000;
        }

        /// <summary>
        /// Constant values for the NX5000.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible",
            Justification = "This implementation is appropriate for us here.")]
        public static class NX5000
        {
            /// <summary>
            /// The ID of the 1st PAA mapping of all NX5000.
            /// </summary>
            public const Int64 FistMappingId = 0x01000002;
            /// <summary>
            /// The range of PAA mapping IDs reserved for the NX5000.
            /// </summary>
            public const Int64 MappingIdRange = 0x01000001;
        }

        /// <summary>
        /// Constant values for the NX5001.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible",
            Justification = "This implementation is appropriate for us here.")]
        public static class NX5001
        {
            /// <summary>
            /// The ID of the stack user command parameter of all NX5001.
            /// </summary>
            public const Int64 StuUserCommandParameterId = 0x01000002;
            /// <summary>
            /// The ID of the master PRM set parameter of all NX5001.
            /// </summary>
            public const Int64 MasterPrmSetParameterId = 0x50000;
            /// <summary>
            /// Name of the Subelement containing the station address.
            /// </summary>
            public const string StationAddressSubelementName = "fdlAdd";
            /// <summary>
            /// Name of the Subelement containing the highest station address
            /// </summary>
            public const string HighestStationAddressSubelementName = "hsa";
            /// <summary>
            /// Name of the Subelement containing the baud rate.
            /// </summary>
            public const string BaudrateSubelementName = "baudrate";
            /// <summary>
            /// Name of the Subelement containing the value of tSlot
            /// </summary>
            public const string TslotSubelementName = "tSlot";
            /// <summary>
            /// Name of the Subelement containing the value of minTsdr
            /// </summary>
            public const string MinTsdrSubelementName = "minTsdr";
            /// <summary>
            /// Name of the Subelement containing the value of maxTsdr
            /// </summary>
            public const string MaxTsdrSubelementName = "maxTsdr";
            /// <summary>
            /// Name of the Subelement containing the value of tQui
            /// </summary>
            public const string TquiSubelementName = "tQui";
            /// <summary>
            /// Name of the Subelement containing the value of tSetup
            /// </summary>
            public const string TsetSubelementName = "tSetup";
            /// <summary>
            /// Name of the Subelement containing the value of ttr
            /// </summary>
            public const string TtrSubelementName = "ttr";
            /// <summary>
            /// Name of the Subelement containing the g value
            /// </summary>
            public const string GapSubelementName = "g";
            /// <summary>
            /// Name of the Subelement containing the retry value
            /// </summary>
            public const string RetryLimitSubelementName = "maxRetryLimit";
            /// <summary>
            /// Name of the Subelement containing the SlaveInterval
            /// </summary>
            public const string SlaveIntervalSubelementName = "minSlaveInterval";
            /// <summary>
            /// Name of the Subelement containing the PollTimeout
            /// </summary>
            public const string PollTimeoutSubelementName = "pollTimeout";
            /// <summary>
            /// Name of the Subelement containing the DataControlTime
            /// </summary>
            public const string DataControlTimeSubelementName = "dataControlTime";
            /// <summary>
            /// Name of the Parameter containing the auto clear value
            /// </summary>
            public const string AutoClearParameterId = "bpFlag";
            /// <summary>
            /// The ID of the use defaults parameter of all NX5001.
            /// </summary>
            public const Int64 UseDefaultsParameterId = 0x80000;
            /// <summary>
            /// The ID of the Baudrate Default Watchdog Time parameter of all NX5001.
            /// </summary>
            public const Int64 BaudrateDefaultWdTimeParameterId = 0x80001;
            /// <summary>
            /// The ID of the auto start parameter of all NX5001.
            /// </summary>
            public const Int64 AutoStartParameterId = 0x50001;
            /// <summary>
            /// The ID of the Failure Mode parameter of all NX5001.
            /// </summary>
            public const Int64 FailureModeParameterId = 0x80000007;
            /// <summary>
            /// The ID of the Use Specific Diagnostics To Slaves parameter of all NX5001.
            /// </summary>
            public const Int64 UseSpecificDiagnosticsToSlavesParameterId = 0x80000017;
            /// <summary>
            /// The ID of the 1st PAA mapping of all NX5001.
            /// </summary>
            public const Int64 FistMappingId = 0x01000002;
            /// <summary>
            /// The range of PAA mapping IDs reserved for the NX5001.
            /// </summary>
            public const Int64 MappingIdRange = 0x01000001;
        }

        /// <summary>
        /// Constant values for the NX6000 (AnalogIn 2WF HART).
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design",
            "CA1034:NestedTypesShouldNotBeVisible",
            Justification = "This implementation is appropriate for us here.")]
        public static class NX6000
        {
            /// <summary>
            /// The ID of the noise suppression filter parameter of all NX6000 (AnalogIn 2WF HART) modules.
            /// </summary>
            public const Int64 NoiseSuppressionFilterParameterId = 0x61001000;
            /// <summary>
            /// The offset (0-indexed) of all NX6000 groups (= inputs) parameters.
            /// </summary>
            public const Int64 ParametersInputOfset = 12;
            /// <summary>
            /// The ID of the type parameter of NX6000 input 00 parameters.
            /// </summary>
            public const Int64 Input00TypeParameterId = 0x61001001;
            /// <summary>
            /// The ID of the min value parameter of NX6000 input 00 parameters.
            /// </summary>
            public const Int64 Input00MinValueParameterId = 0x61001003;
            /// <summary>
            /// The ID of the max value parameter of NX6000 input 00 parameters.
            /// </summary>
            public const Int64 Input00MaxValueParameterId = 0x61001004;
            /// <summary>
            /// The ID of the digital filter parameter of NX6000 input 00 parameters.
            /// </summary>
            public const Int64 Input00DigitalFilterParameterId = 0x61001005;
            /// <summary>
            /// The ID of the open loop value parameter of NX6000 input 00 parameters.
            /// </summary>
            public const Int64 Input00OpenLoopValueParameterId = 0x61001007;
            /// <summary>
            /// The ID of the alarms enabled parameter of NX6000 input 00 parameters.
            /// </summary>
            public const Int64 Input00AlarmsEnabledParameterId = 0x61001008;
            /// <summary>
            /// The ID of the alarms high-high parameter of NX6000 input 00 parameters.
            /// </summary>
            public const Int64 Input00AlarmsHighHighParameterId = 0x61001009;
            /// <summary>
            /// The ID of the alarm high parameter of NX6000 input 00 parameters.
            /// </summary>
            public const Int64 Input00AlarmHighParameterId = 0x6100100A;
            /// <summary>
            /// The ID of the alarm low parameter of NX6000 input 00 parameters.
            /// </summary>
            public const Int64 Input00AlarmLowParameterId = 0x6100100B;
            /// <summary>
            /// The ID of the alarm low-low parameter of NX6000 input 00 parameters.
            /// </summary>
            public const Int64 Input00AlarmLowLowParameterId = 0x6100100C;

            /// <summary>
            /// The ID of the 1st PAA mapping of all NX6000.
            /// </summary>
            public const Int64 FistMappingId = 0x02000002;
            /// <summary>
            /// The range of PAA mapping IDs reserved for the NX6000.
            /// </summary>
            public const Int64 MappingIdRange = 16;
        }

        /// <summary>
        /// Constant values for the NX6010.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design",
            "CA1034:NestedTypesShouldNotBeVisible",
            Justification = "This implementation is appropriate for us here.")]
        public static class NX6010
        {
            /// <summary>
            /// The ID of the noise suppression filter parameter of all NX6010 (AnalogIn 8TCJ HART) modules.
            /// </summary>
            public const Int64 NoiseSuppressionFilterParameterId = 0x61001000;
            /// <summary>
            /// The ID of the temperature unit parameter of all NX6010 (AnalogIn 8TCJ HART) modules.
            /// </summary>
            public const Int64 TemperatureUnitParameterId = 0x61001001;
            /// <summary>
            /// The offset (0-indexed) of all NX6010 groups (= inputs) parameters.
            /// </summary>
            public const Int64 ParametersInputOfset = 3;
            /// <summary>
            /// The ID of the type parameter of NX6010 input 00 parameters.
            /// </summary>
            public const Int64 Input00TypeParameterId = 0x61001002;
            /// <summary>
            /// The ID of the digital filter parameter of NX6010 input 00 parameters.
            /// </summary>
            public const Int64 Input00DigitalFilterParameterId = 0x61001003;
            /// <summary>
            /// The ID of the CJC config parameter of NX6010 input 00 parameters.
            /// </summary>
            public const Int64 Input00CJCConfigParameterId = 0x61001004;

            /// <summary>
            /// The ID of the 1st PAA mapping of all NX6010.
            /// </summary>
            public const Int64 FistMappingId = 0x02000002;
            /// <summary>
            /// The range of PAA mapping IDs reserved for the NX6010.
            /// </summary>
            public const Int64 MappingIdRange = 16;
        }

        /// <summary>
        /// Constant values for the NX6014.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible",
            Justification = "This implementation is appropriate for us here.")]
        public static class NX6014
        {
            /// <summary>
            /// The ID of the noise suppression filter parameter of all NX6014 (AnalogIn 4WF FR HART) modules.
            /// </summary>
            public const Int64 NoiseSuppressionFilterParameterId = 0x61001000;
            /// <summary>
            /// The offset (0-indexed) of all NX6014 groups (= inputs) parameters.
            /// </summary>
            public const Int64 ParametersInputOffset = 5;
            /// <summary>
            /// The ID of the type parameter of NX6014 input 00 parameters.
            /// </summary>
            public const Int64 Input00TypeParameterId = 0x61001001;
            /// <summary>
            /// The ID of the min value parameter of NX6014 input 00 parameters.
            /// </summary>
            public const Int64 Input00MinValueParameterId = 0x61001002;
            /// <summary>
            /// The ID of the max value parameter of NX6014 input 00 parameters.
            /// </summary>
            public const Int64 Input00MaxValueParameterId = 0x61001003;
            /// <summary>
            /// The ID of the digital filter parameter of NX6014 input 00 parameters.
            /// </summary>
            public const Int64 Input00DigitalFilterParameterId = 0x61001004;
            /// <summary>
            /// The ID of the open loop value parameter of NX6014 input 00 parameters.
            /// </summary>
            public const Int64 Input00OpenLoopValueParameterId = 0x61001005;

            /// <summary>
            /// The ID of the 1st PAA mapping of all NX6014.
            /// </summary>
            public const Int64 FirstMappingId = 0x02000002;
            /// <summary>
            /// The range of PAA mapping IDs reserved for the NX6014.
            /// </summary>
            public const Int64 MappingIdRange = 8;
        }

        /// <summary>
        /// Constant values for the NX6020.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible",
            Justification = "This implementation is appropriate for us here.")]
        public static class NX6020
        {
            /// <summary>
            /// The ID of the noise suppression filter parameter of all NX6020 (AnalogIn 4WA FRW HART) modules.
            /// </summary>
            public const Int64 NoiseSuppressionFilterParameterId = 0x61001000;
            /// <summary>
            /// The ID of the temperature unit parameter of all NX6020 (AnalogIn 4WA FRW HART) modules.
            /// </summary>
            public const Int64 TemperatureUnitParameterId = 0x61001001;
            /// <summary>
            /// The offset (0-indexed) of all NX6020 groups (= inputs) parameters.
            /// </summary>
            public const Int64 ParametersInputOfset = 3;
            /// <summary>
            /// The ID of the type RTD parameter of NX6020 input 00 parameters.
            /// </summary>
            public const Int64 Input00TypeRtdParameterId = 0x61001002;
            /// <summary>
            /// The ID of the wire configuration parameter of NX6020 input 00 parameters.
            /// </summary>
            public const Int64 Input00WireConfigParameterId = 0x61001003;
            /// <summary>
            /// The ID of the digital filter parameter of NX6020 input 00 parameters.
            /// </summary>
            public const Int64 Input00DigitalFilterParameterId = 0x61001004;


            /// <summary>
            /// The ID of the 1st PAA mapping of all NX6020.
            /// </summary>
            public const Int64 FistMappingId = 0x02000002;
            /// <summary>
            /// The range of PAA mapping IDs reserved for the NX6020.
            /// </summary>
            public const Int64 MappingIdRange = 8;
        }

        /// <summary>
        /// Constant values for the NX6100.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible",
            Justification = "This implementation is appropriate for us here.")]
        public static class NX6100
        {
            /// <summary>
            /// The offset (0-indexed) of all NX6100 groups (= outputs) parameters.
            /// </summary>
            public const Int64 ParametersOutputOfset = 6;
            /// <summary>
            /// The ID of the type parameter of NX6100 output 00 parameters.
            /// </summary>
            public const Int64 Output00TypeParameterId = 0x61001000;
            /// <summary>
            /// The ID of the min value parameter of NX6100 output 00 parameters.
            /// </summary>
            public const Int64 Output00MinValueParameterId = 0x61001002;
            /// <summary>
            /// The ID of the max value parameter of NX6100 output 00 parameters.
            /// </summary>
            public const Int64 Output00MaxValueParameterId = 0x61001003;
            /// <summary>
            /// The ID of the output behavior stop mode parameter of NX6100 output 00 parameters.
            /// </summary>
            public const Int64 Output00OutputBehaviorStopModeParameterId = 0x61001004;
            /// <summary>
            /// The ID of the user defined output parameter of NX6100 output 00 parameters.
            /// </summary>
            public const Int64 Output00UserDefinedOutputParameterId = 0x61001005;


            /// <summary>
            /// The ID of the 1st PAA mapping of all NX6100.
            /// </summary>
            public const Int64 FistMappingId = 0x01000002;
            /// <summary>
            /// The range of PAA mapping IDs reserved for the NX6100.
            /// </summary>
            public const Int64 MappingIdRange = 4;
        }

        /// <summary>
        /// Constant values for the NX6134.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible",
            Justification = "This implementation is appropriate for us here.")]
        public static class NX6134
        {
            /// <summary>
            /// The offset (0-indexed) of all NX6134 groups (= outputs) parameters.
            /// </summary>
            public const Int64 ParametersOutputOfset = 6;
            /// <summary>
            /// The ID of the type parameter of NX6134 output 00 parameters.
            /// </summary>
            public const Int64 OutputTypeParameterId = 0x61001000;
            /// <summary>
            /// The ID of the min value parameter of NX6134 output 00 parameters.
            /// </summary>
            public const Int64 OutputUnitScaleMinValueParameterId = 0x61001002;
            /// <summary>
            /// The ID of the max value parameter of NX6134 output 00 parameters.
            /// </summary>
            public const Int64 OutputUnitScaleMaxValueParameterId = 0x61001003;
            /// <summary>
            /// The ID of the behavior when CPU in stop 00 of NX6134 parameters.
            /// </summary>
            public const Int64 OutputBehaviorWhenCPUInStop00ParameterId = 0x6100107A;
            /// <summary>
            /// The ID of the behavior when CPU in stop 01 of NX6134 parameters.
            /// </summary>
            public const Int64 OutputBehaviorWhenCPUInStop01ParameterId = 0x6100107B;
            /// <summary>
            /// The ID of the behavior when CPU in stop 02 of NX6134 parameters.
            /// </summary>
            public const Int64 OutputBehaviorWhenCPUInStop02ParameterId = 0x6100107C;
            /// <summary>
            /// The ID of the behavior when CPU in stop 03 of NX6134 parameters.
            /// </summary>
            public const Int64 OutputBehaviorWhenCPUInStop03ParameterId = 0x6100107D;


            /// <summary>
            /// The ID of the 1st PAA mapping of all NX6134.
            /// </summary>
            public const Int64 FistMappingId = 0x01000002;
            /// <summary>
            /// The range of PAA mapping IDs reserved for the NX6134.
            /// </summary>
            public const Int64 MappingIdRange = 4;
        }

        /// <summary>
        /// Constant values for the NJ6000.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible",
            Justification = "This implementation is appropriate for us here.")]
        public static class NJ6000
        {
            /// <summary>
            /// The ID of the noise suppression filter parameter of all NJ6000 (AnalogIn 2WF HART) modules.
            /// </summary>
            public const Int64 NoiseSuppressionFilterParameterId = 0x61001000;
            /// <summary>
            /// The offset (0-indexed) of all NJ6000 groups (= inputs) parameters.
            /// </summary>
            public const Int64 ParametersInputOfset = 12;
            /// <summary>
            /// The ID of the type parameter of NJ6000 input 00 parameters.
            /// </summary>
            public const Int64 Input00TypeParameterId = 0x61001001;
            /// <summary>
            /// The ID of the min value parameter of NJ6000 input 00 parameters.
            /// </summary>
            public const Int64 Input00MinValueParameterId = 0x61001003;
            /// <summary>
            /// The ID of the max value parameter of NJ6000 input 00 parameters.
            /// </summary>
            public const Int64 Input00MaxValueParameterId = 0x61001004;
            /// <summary>
            /// The ID of the digital filter parameter of NJ6000 input 00 parameters.
            /// </summary>
            public const Int64 Input00DigitalFilterParameterId = 0x61001005;
            /// <summary>
            /// The ID of the open loop value parameter of NJ6000 input 00 parameters.
            /// </summary>
            public const Int64 Input00OpenLoopValueParameterId = 0x61001007;

            /// <summary>
            /// The ID of the 1st PAA mapping of all NJ6000.
            /// </summary>
            public const Int64 FistMappingId = 0x02000002;
            /// <summary>
            /// The range of PAA mapping IDs reserved for the NJ6000.
            /// </summary>
            public const Int64 MappingIdRange = 16;
        }

        /// <summary>
        /// Constant values for the NJ6001.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible",
            Justification = "This implementation is appropriate for us here.")]
        public static class NJ6001
        {
            /// <summary>
            /// The offset (0-indexed) of all NJ6001 groups (= inputs) parameters.
            /// </summary>
            public const Int64 ParametersInputOfset = 2;
            /// <summary>
            /// The ID of the digital filter parameter of NJ6001 input 00 parameters.
            /// </summary>
            public const Int64 Input00DigitalFilterParameterId = 0x61001001;
            /// <summary>
            /// The ID of the type parameter of NJ6001 input 00 parameters.
            /// </summary>
            public const Int64 Input00TypeParameterId = 0x61001000;
            /// <summary>
            /// The ID of the open circuit value parameter of NJ6001 input 00 parameters.
            /// </summary>
            public const Int64 Input00OpenCircuitValueParameterId = 0x6100100C;

            /// <summary>
            /// The ID of the 1st PAA mapping of all NJ6001.
            /// </summary>
            public const Int64 FistMappingId = 0x01000002;
            /// <summary>
            /// The range of PAA mapping IDs reserved for the NJ6001.
            /// </summary>
            public const Int64 MappingIdRange = 0x01000005;
        }

        /// <summary>
        /// Constant values for the NJ6005.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible",
            Justification = "This implementation is appropriate for us here.")]
        public static class NJ6005
        {
            /// <summary>
            /// The ID of the noise suppression filter parameter of all NJ6005 (Mixed AnalogIn 8TCJ HART) modules.
            /// </summary>
            public const Int64 NoiseSuppressionFilterParameterId = 0x61001000;
            /// <summary>
            /// The offset (0-indexed) of all NJ6005 input groups parameters.
            /// </summary>
            public const Int64 ParametersInputOfset = 2;
            /// <summary>
            /// The offset (0-indexed) of all NJ6005 output 0 group parameters.
            /// </summary>
            public const Int64 ParametersOutputOfset = 1;
            /// <summary>
            /// The ID of the digital filter parameter of NJ6005 input 00 parameters.
            /// </summary>
            public const Int64 Input00DigitalFilterParameterId = 0x61001001;
            /// <summary>
            /// The ID of the type parameter of NJ6005 input 00 parameters.
            /// </summary>
            public const Int64 Input00TypeParameterId = 0x61001000;
            /// <summary>
            /// The ID of the type parameter of NJ6005 output 10 parameters.
            /// </summary>
            public const Int64 Output10TypeParameterId = 0x6100100C;
            /// <summary>
            /// The ID of the open circuit value parameter of NJ6005 input 00 parameters.
            /// </summary>
            public const Int64 Input00OpenCircuitValueParameterId = 0x61001010;

            /// <summary>
            /// The ID of the 1st PAA mapping of all NJ6005.
            /// </summary>
            public const Int64 FistMappingId = 0x01000002;
            /// <summary>
            /// The range of PAA mapping IDs reserved for the NJ6005.
            /// </summary>
            public const Int64 MappingIdRange = 0x01000005;
        }

        /// <summary>
        /// Constant values for the NJ6010.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design",
            "CA1034:NestedTypesShouldNotBeVisible",
            Justification = "This implementation is appropriate for us here.")]
        public static class NJ6010
        {
            /// <summary>
            /// The ID of the noise suppression filter parameter of all NJ6010 (AnalogIn 8TCJ HART) modules.
            /// </summary>
            public const Int64 NoiseSuppressionFilterParameterId = 0x61001000;
            /// <summary>
            /// The ID of the temperature unit parameter of all NJ6010 (AnalogIn 8TCJ HART) modules.
            /// </summary>
            public const Int64 TemperatureUnitParameterId = 0x61001001;
            /// <summary>
            /// The offset (0-indexed) of all NJ6010 groups (= inputs) parameters.
            /// </summary>
            public const Int64 ParametersInputOfset = 3;
            /// <summary>
            /// The ID of the type parameter of NJ6010 input 00 parameters.
            /// </summary>
            public const Int64 Input00TypeParameterId = 0x61001002;
            /// <summary>
            /// The ID of the digital filter parameter of NJ6010 input 00 parameters.
            /// </summary>
            public const Int64 Input00DigitalFilterParameterId = 0x61001003;
            /// <summary>
            /// The ID of the CJC config parameter of NJ6010 input 00 parameters.
            /// </summary>
            public const Int64 Input00CJCConfigParameterId = 0x61001004;

            /// <summary>
            /// The ID of the 1st PAA mapping of all NJ6010.
            /// </summary>
            public const Int64 FistMappingId = 0x02000002;
            /// <summary>
            /// The range of PAA mapping IDs reserved for the NJ6010.
            /// </summary>
            public const Int64 MappingIdRange = 16;
        }

        /// <summary>
        /// Constant values for the NJ6011.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design",
            "CA1034:NestedTypesShouldNotBeVisible",
            Justification = "This implementation is appropriate for us here.")]
        public static class NJ6011
        {
            /// <summary>
            /// The ID of the noise suppression filter parameter of all NJ6011 (AnalogIn 8TCJ HART) modules.
            /// </summary>
            public const Int64 NoiseSuppressionFilterParameterId = 0x61001000;
            /// <summary>
            /// The ID of the temperature unit parameter of all NJ6011 (AnalogIn 8TCJ HART) modules.
            /// </summary>
            public const Int64 TemperatureUnitParameterId = 0x61001001;
            /// <summary>
            /// The offset (0-indexed) of all NJ6011 groups (= inputs) parameters.
            /// </summary>
            public const Int64 ParametersInputOfset = 3;
            /// <summary>
            /// The ID of the type parameter of NJ6011 input 00 parameters.
            /// </summary>
            public const Int64 Input00TypeParameterId = 0x61001002;
            /// <summary>
            /// The ID of the digital filter parameter of NJ6011 input 00 parameters.
            /// </summary>
            public const Int64 Input00DigitalFilterParameterId = 0x61001003;
            /// <summary>
            /// The ID of the CJC config parameter of NJ6011 input 00 parameters.
            /// </summary>
            public const Int64 Input00CJCConfigParameterId = 0x61001004;

            /// <summary>
            /// The ID of the 1st PAA mapping of all NJ6011.
            /// </summary>
            public const Int64 FistMappingId = 0x02000002;
            /// <summary>
            /// The range of PAA mapping IDs reserved for the NJ6011.
            /// </summary>
            public const Int64 MappingIdRange = 16;
        }

        /// <summary>
        /// Constant values for the NJ6020.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design",
            "CA1034:NestedTypesShouldNotBeVisible",
            Justification = "This implementation is appropriate for us here.")]
        public static class NJ6020
        {
            /// <summary>
            /// The ID of the noise suppression filter parameter of all NJ6020 (AnalogIn 4WA FRW HART) modules.
            /// </summary>
            public const Int64 NoiseSuppressionFilterParameterId = 0x61001000;
            /// <summary>
            /// The ID of the temperature unit parameter of all NJ6020 (AnalogIn 4WA FRW HART) modules.
            /// </summary>
            public const Int64 TemperatureUnitParameterId = 0x61001001;
            /// <summary>
            /// The offset (0-indexed) of all NJ6020 groups (= inputs) parameters.
            /// </summary>
            public const Int64 ParametersInputOfset = 3;
            /// <summary>
            /// The ID of the type RTD parameter of NJ6020 input 00 parameters.
            /// </summary>
            public const Int64 Input00TypeRtdParameterId = 0x61001002;
            /// <summary>
            /// The ID of the wire configuration parameter of NJ6020 input 00 parameters.
            /// </summary>
            public const Int64 Input00WireConfigParameterId = 0x61001003;
            /// <summary>
            /// The ID of the digital filter parameter of NJ6020 input 00 parameters.
            /// </summary>
            public const Int64 Input00DigitalFilterParameterId = 0x61001004;


            /// <summary>
            /// The ID of the 1st PAA mapping of all NJ6020.
            /// </summary>
            public const Int64 FistMappingId = 0x02000002;
            /// <summary>
            /// The range of PAA mapping IDs reserved for the NJ6020.
            /// </summary>
            public const Int64 MappingIdRange = 8;
        }

        /// <summary>
        /// Constant values for the NJ6100.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible",
            Justification = "This implementation is appropriate for us here.")]
        public static class NJ6100
        {
            /// <summary>
            /// The offset (0-indexed) of all NJ6100 groups (= outputs) parameters.
            /// </summary>
            public const Int64 ParametersOutputOfset = 6;
            /// <summary>
            /// The ID of the type parameter of NJ6100 output 00 parameters.
            /// </summary>
            public const Int64 Output00TypeParameterId = 0x61001000;
            /// <summary>
            /// The ID of the min value parameter of NJ6100 output 00 parameters.
            /// </summary>
            public const Int64 Output00MinValueParameterId = 0x61001002;
            /// <summary>
            /// The ID of the max value parameter of NJ6100 output 00 parameters.
            /// </summary>
            public const Int64 Output00MaxValueParameterId = 0x61001003;


            /// <summary>
            /// The ID of the 1st PAA mapping of all NJ6100.
            /// </summary>
            public const Int64 FistMappingId = 0x01000002;
            /// <summary>
            /// The range of PAA mapping IDs reserved for the NJ6100.
            /// </summary>
            public const Int64 MappingIdRange = 4;
        }

        /// <summary>
        /// Constant values for the NJ6101.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design",
            "CA1034:NestedTypesShouldNotBeVisible",
            Justification = "This implementation is appropriate for us here.")]
        public static class NJ6101
        {
            /// <summary>
            /// The offset (0-indexed) of all NJ6101 groups (= outputs) parameters.
            /// </summary>
            public const Int64 ParametersOutputOfset = 1;
            /// <summary>
            /// The ID of the type parameter of NJ6101 output 00 parameters.
            /// </summary>
            public const Int64 Output00TypeParameterId = 0x61001000;

            /// <summary>
            /// The ID of the 1st PAA mapping of all NJ6101.
            /// </summary>
            public const Int64 FistMappingId = 0x01000002;
            /// <summary>
            /// The range of PAA mapping IDs reserved for the NJ6101.
            /// </summary>
            public const Int64 MappingIdRange = 0x01000005;
        }

        /// <summary>
        /// Constant values for the NX1001 Simple DPM.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible",
            Justification = "This implementation is appropriate for us here.")]
        public static class NX1001
        {
            /// <summary>
            /// The ID of the Module Operating Parameters parameter of all NX1001.
            /// </summary>
            public const Int64 ModuleOperatingParametersParameterId = 0x61001000;
            /// <summary>
            /// The ID of the Input Filter Parameters parameter of all NX1001.
            /// </summary>
            public const Int64 InputFilterParametersParameterId = 0x61001001;
            /// <summary>
            /// The ID of the Input Filter Time Constant Parameters parameter of all NX1001.
            /// </summary>
            public const Int64 InputFilterTimeConstantParametersParameterId = 0x61001002;
            /// <summary>
            /// The ID of the Pulse Catch Parameters parameter of all NX1001.
            /// </summary>
            public const Int64 PulseCatchParametersParameterId = 0x61001003;
            /// <summary>
            /// The ID of the Pulse Elongation Time Constant parameter of all NX1001.
            /// </summary>
            public const Int64 PulseElongationTimeConstantParametersParameterId = 0x61001004;
            /// <summary>
            /// The ID of the Period Measurement parameter of all NX1001.
            /// </summary>
            public const Int64 PeriodMeasurementParametersParameterId = 0x61001005;

            /// <summary>
            /// The ID of the 1st PAA mapping of all NX1001.
            /// </summary>
            public const Int64 FistMappingId = 0x01000002;
            /// <summary>
            /// The range of PAA mapping IDs reserved for the NX1001.
            /// </summary>
            public const Int64 MappingIdRange = 0x01000007;
        }

        /// <summary>
        /// Constant values for the NJ1001 Simple DPM.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible",
            Justification = "This implementation is appropriate for us here.")]
        public static class NJ1001
        {
            /// <summary>
            /// The ID of the Module Operating Parameters parameter of all NJ1001.
            /// </summary>
            public const Int64 ModuleOperatingParametersParameterId = 0x61001000;
            /// <summary>
            /// The ID of the Input Filter Parameters parameter of all NJ1001.
            /// </summary>
            public const Int64 InputFilterParametersParameterId = 0x61001001;
            /// <summary>
            /// The ID of the Input Filter Time Constant Parameters parameter of all NJ1001.
            /// </summary>
            public const Int64 InputFilterTimeConstantParametersParameterId = 0x61001002;
            /// <summary>
            /// The ID of the Pulse Catch Parameters parameter of all NJ1001.
            /// </summary>
            public const Int64 PulseCatchParametersParameterId = 0x61001003;
            /// <summary>
            /// The ID of the Pulse Elongation Time Constant parameter of all NJ1001.
            /// </summary>
            public const Int64 PulseElongationTimeConstantParametersParameterId = 0x61001004;
            /// <summary>
            /// The ID of the Period Measurement parameter of all NJ1001.
            /// </summary>
            public const Int64 PeriodMeasurementParametersParameterId = 0x61001005;

            /// <summary>
            /// The ID of the 1st PAA mapping of all NJ1001.
            /// </summary>
            public const Int64 FistMappingId = 0x01000002;
            /// <summary>
            /// The range of PAA mapping IDs reserved for the NJ1001.
            /// </summary>
            public const Int64 MappingIdRange = 0x01000007;
        }


        /// <summary>
        /// Constant values for the Bit Number
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible",
            Justification = "This implementation is appropriate for us here.")]
        public static class BitNum
        {
            /// <summary>
            /// The string value for bit 0
            /// </summary>
            public const String Bit0 = "Bit0";
            /// <summary>
            /// The string value for bit 1
            /// </summary>
            public const String Bit1 = "Bit1";
            /// <summary>
            /// The string value for bit 2
            /// </summary>
            public const String Bit2 = "Bit2";
            /// <summary>
            /// The string value for bit 3
            /// </summary>
            public const String Bit3 = "Bit3";
            /// <summary>
            /// The string value for bit 4
            /// </summary>
            public const String Bit4 = "Bit4";
            /// <summary>
            /// The string value for bit 5
            /// </summary>
            public const String Bit5 = "Bit5";
            /// <summary>
            /// The string value for bit 6
            /// </summary>
            public const String Bit6 = "Bit6";
            /// <summary>
            /// The string value for bit 7
            /// </summary>
            public const String Bit7 = "Bit7";
            /// <summary>
            /// The string value for bit 8
            /// </summary>
            public const String Bit8 = "Bit8";
            /// <summary>
            /// The string value for bit 9
            /// </summary>
            public const String Bit9 = "Bit9";
            /// <summary>
            /// The string value for bit 10
            /// </summary>
            public const String Bit10 = "Bit10";
            /// <summary>
            /// The string value for bit 11
            /// </summary>
            public const String Bit11 = "Bit11";
            /// <summary>
            /// The string value for bit 12
            /// </summary>
            public const String Bit12 = "Bit12";
            /// <summary>
            /// The string value for bit 13
            /// </summary>
            public const String Bit13 = "Bit13";
            /// <summary>
            /// The string value for bit 14
            /// </summary>
            public const String Bit14 = "Bit14";
            /// <summary>
            /// The string value for bit 15
            /// </summary>
            public const String Bit15 = "Bit15";
            /// <summary>
            /// The string value for bit 16
            /// </summary>
            public const String Bit16 = "Bit16";
            /// <summary>
            /// The string value for bit 17
            /// </summary>
            public const String Bit17 = "Bit17";
            /// <summary>
            /// The string value for bit 18
            /// </summary>
            public const String Bit18 = "Bit18";
            /// <summary>
            /// The string value for bit 19
            /// </summary>
            public const String Bit19 = "Bit19";
            /// <summary>
            /// The string value for bit 20
            /// </summary>
            public const String Bit20 = "Bit20";
            /// <summary>
            /// The string value for bit 21
            /// </summary>
            public const String Bit21 = "Bit21";
            /// <summary>
            /// The string value for bit 22
            /// </summary>
            public const String Bit22 = "Bit22";
            /// <summary>
            /// The string value for bit 23
            /// </summary>
            public const String Bit23 = "Bit23";
            /// <summary>
            /// The string value for bit 24
            /// </summary>
            public const String Bit24 = "Bit24";
            /// <summary>
            /// The string value for bit 25
            /// </summary>
            public const String Bit25 = "Bit25";
            /// <summary>
            /// The string value for bit 26
            /// </summary>
            public const String Bit26 = "Bit26";
            /// <summary>
            /// The string value for bit 27
            /// </summary>
            public const String Bit27 = "Bit27";
            /// <summary>
            /// The string value for bit 28
            /// </summary>
            public const String Bit28 = "Bit28";
            /// <summary>
            /// The string value for bit 29
            /// </summary>
            public const String Bit29 = "Bit29";
            /// <summary>
            /// The string value for bit 30
            /// </summary>
            public const String Bit30 = "Bit30";
            /// <summary>
            /// The string value for bit 31
            /// </summary>
            public const String Bit31 = "Bit31";
        }

        /// <summary>
        /// Constant values for the Number.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible",
            Justification = "This implementation is appropriate for us here.")]
        public static class Number
        {
            /// <summary>
            /// The Integer Number 0
            /// </summary>
            public const Int32 Number00 = 0;
            /// <summary>
            /// The Integer Number 1
            /// </summary>
            public const Int32 Number01 = 1;
            /// <summary>
            /// The Integer Number 2
            /// </summary>
            public const Int32 Number02 = 2;
            /// <summary>
            /// The Integer Number 3
            /// </summary>
            public const Int32 Number03 = 3;
            /// <summary>
            /// The Integer Number 4
            /// </summary>
            public const Int32 Number04 = 4;
            /// <summary>
            /// The Integer Number 5
            /// </summary>
            public const Int32 Number05 = 5;
            /// <summary>
            /// The Integer Number 6
            /// </summary>
            public const Int32 Number06 = 6;
            /// <summary>
            /// The Integer Number 7
            /// </summary>
            public const Int32 Number07 = 7;
            /// <summary>
            /// The Integer Number 8
            /// </summary>
            public const Int32 Number08 = 8;
            /// <summary>
            /// The Integer Number 9
            /// </summary>
            public const Int32 Number09 = 9;
            /// <summary>
            /// The Integer Number 10
            /// </summary>
            public const Int32 Number10 = 10;
            /// <summary>
            /// The Integer Number 11
            /// </summary>
            public const Int32 Number11 = 11;
            /// <summary>
            /// The Integer Number 12
            /// </summary>
            public const Int32 Number12 = 12;
            /// <summary>
            /// The Integer Number 13
            /// </summary>
            public const Int32 Number13 = 13;
            /// <summary>
            /// The Integer Number 14
            /// </summary>
            public const Int32 Number14 = 14;
            /// <summary>
            /// The Integer Number 15
            /// </summary>
            public const Int32 Number15 = 15;
        }
    }
}
