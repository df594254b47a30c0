/*
 * Compile-time constants shared by module bindings: parameter list and diagnostic parameter IDs,
 * subelement names, bit and number name tables, and one nested class per module model holding its
 * first mapping ID, mapping range and parameter IDs. Parameter IDs repeat across models, so
 * 0x61001000 is the module operating parameter in NX1001 but the rack number in NX4000; a caller
 * must pick the class that matches the module. Being const, each value is copied into calling
 * assemblies at build time, so a change needs those assemblies rebuilt.
 */
namespace Evsatro.Devices.ModuleBindings
{
	/// <summary>
	/// Constant definitions for Module parameters
	/// </summary>
	public static class ModuleCommon
	{
		/// <summary>
		/// Declared long because 0x80001000 exceeds int.MaxValue; the same holds for the other
		/// 0x8000xxxx IDs in this class.
		/// </summary>
		public const long ParameterListHeaderId = 0x80001000;
		public const string AccessNameSubelement = "AccessName";
		public const string ValueSubelementName = "Value";
		/// <summary>
		/// Strings for the two states of a create-variable choice: true gives "New", false gives
		/// "Existent".
		/// </summary>
		public const string IOMappingStringCreateVariableTrue = "New";
		public const string IOMappingStringCreateVariableFalse = "Existent";

		public const string DeviceIdentificationIdFieldName = "DeviceIdentificationId";
		public const long DiagInfoOffsetinQAreaParameterId = 0x80000002;
		public const long DiagInfoSlavesOffsetinQAreaParameterId = 0x80000005;
		/// <summary>
		/// Declared int, while the parameter IDs above are long.
		/// </summary>
		public const int DiagsInfoOffsetConnectorId = 1;

        #region Bit Num constant listing

        /// <summary>
        /// Holds 32 names, Bit0 to Bit31, each string equal to its own member name.
        /// </summary>
        public static class BitNum
        {
            public const string Bit0 = "Bit0";
            public const string Bit1 = "Bit1";
            public const string Bit2 = "Bit2";
            public const string Bit3 = "Bit3";
            public const string Bit4 = "Bit4";
            public const string Bit5 = "Bit5";
            public const string Bit6 = "Bit6";
            public const string Bit7 = "Bit7";
            public const string Bit8 = "Bit8";
            public const string Bit9 = "Bit9";
            public const string Bit10 = "Bit10";
            public const string Bit11 = "Bit11";
            public const string Bit12 = "Bit12";
            public const string Bit13 = "Bit13";
            public const string Bit14 = "Bit14";
            public const string Bit15 = "Bit15";
            public const string Bit16 = "Bit16";
            public const string Bit17 = "Bit17";
            public const string Bit18 = "Bit18";
            public const string Bit19 = "Bit19";
            public const string Bit20 = "Bit20";
            public const string Bit21 = "Bit21";
            public const string Bit22 = "Bit22";
            public const string Bit23 = "Bit23";
            public const string Bit24 = "Bit24";
            public const string Bit25 = "Bit25";
            public const string Bit26 = "Bit26";
            public const string Bit27 = "Bit27";
            public const string Bit28 = "Bit28";
            public const string Bit29 = "Bit29";
            public const string Bit30 = "Bit30";
            public const string Bit31 = "Bit31";
        }

        #endregion
        #region NX Similar Number constant listing

        /// <summary>
        /// Sixteen values, Number00 to Number15; each hex literal equals its decimal suffix, e.g.
        /// Number10 is 0x0A, which is 10.
        /// </summary>
        public static class Number
        {
            public const int Number00 = 0x00;
            public const int Number01 = 0x01;
            public const int Number02 = 0x02;
            public const int Number03 = 0x03;
            public const int Number04 = 0x04;
            public const int Number05 = 0x05;
            public const int Number06 = 0x06;
            public const int Number07 = 0x07;
            public const int Number08 = 0x08;
            public const int Number09 = 0x09;
            public const int Number10 = 0x0A;
            public const int Number11 = 0x0B;
            public const int Number12 = 0x0C;
            public const int Number13 = 0x0D;
            public const int Number14 = 0x0E;
            public const int Number15 = 0x0F;
        }

        #endregion

        /// <summary>
        /// Per-model block: FistMappingId and MappingIdRange, then parameter IDs counting up from
        /// 0x61001000 in steps of one.
        /// </summary>
        public static class NX1001
		{
			/// <summary>
			/// Mapping start 0x01000002; four NX and four NJ classes start at 0x02000002 instead.
			/// </summary>
			public const long FistMappingId = 0x01000002;
			/// <summary>
			/// Unlike the small counts in NX2001 or NX6000, this range lies in the same 0x01000000
			/// band as FistMappingId, five above it.
			/// </summary>
			public const long MappingIdRange = 0x01000007;

			public const long ModuleOperatingParametersParameterId = 0x61001000;
			public const long InputFilterParametersParameterId = 0x61001001;
			public const long InputFilterTimeConstantParametersParameterId = 0x61001002;
			public const long PulseCatchParametersParameterId = 0x61001003;
			public const long PulseElongationTimeConstantParametersParameterId = 0x61001004;
			public const long PeriodMeasurementParametersParameterId = 0x61001005;
		} // class NX1001

		/// <summary>
		/// Starts with the same six parameter IDs as NX1001 and adds two fail-safe IDs, 0x61001006
		/// and 0x61001007.
		/// </summary>
		public static class NX1005
		{
			public const long FistMappingId = 0x01000002;
			/// <summary>
			/// One lower than the NX1001 range: 0x01000006 against 0x01000007.
			/// </summary>
			public const long MappingIdRange = 0x01000006;

			public const long ModuleOperatingParametersParameterId = 0x61001000;
			public const long InputFilterParametersParameterId = 0x61001001;
			public const long InputFilterTimeConstantParametersParameterId = 0x61001002;
			public const long PulseCatchParametersParameterId = 0x61001003;
			public const long PulseElongationTimeConstantParametersParameterId = 0x61001004;
			public const long PeriodMeasurementParametersParameterId = 0x61001005;

			public const long FailSafeConfigParametersParameterId = 0x61001006;
			public const long FailSafeParametersParameterId = 0x61001007;
		} // class NX1005

		/// <summary>
		/// NX2001 and NX2020 hold the same value for every constant, so changing one does not
		/// change the other.
		/// </summary>
		public static class NX2001
		{
			public const long FistMappingId = 0x01000002;
			public const long MappingIdRange = 0x02;

			/// <summary>
			/// The two group config IDs come first, then the two group values: four consecutive IDs
			/// from 0x61001000.
			/// </summary>
			public const long FailSafeConfigParametersGroup0ParameterId = 0x61001000;
			public const long FailSafeConfigParametersGroup1ParameterId = 0x61001001;
			public const long FailSafeParametersGroup0ParameterId = 0x61001002;
			public const long FailSafeParametersGroup1ParameterId = 0x61001003;
		} // class NX2001

		public static class NX2020
		{
			public const long FistMappingId = 0x01000002;
			public const long MappingIdRange = 0x02;

			public const long FailSafeConfigParametersGroup0ParameterId = 0x61001000;
			public const long FailSafeConfigParametersGroup1ParameterId = 0x61001001;
			public const long FailSafeParametersGroup0ParameterId = 0x61001002;
			public const long FailSafeParametersGroup1ParameterId = 0x61001003;
		} // class NX2020

		/// <summary>
		/// Mapping IDs start at 0x02000002 here, as in NX6000, NX6010 and NX6020; the other NX
		/// models start at 0x01000002.
		/// </summary>
		public static class NX4000
		{
			public const long FistMappingId = 0x02000002;
			/// <summary>
			/// Range 0x01, the smallest MappingIdRange in ModuleCommon.
			/// </summary>
			public const long MappingIdRange = 0x01;

			/// <summary>
			/// The same numbers mean other parameters in other classes: 0x61001000 is the rack
			/// number here but the noise suppression filter in NX6000.
			/// </summary>
			public const long RackNumberParameterId = 0x61001000;
			public const long CableTypeParameterId = 0x61001001;
		} // class NX4000

		/// <summary>
		/// Its parameter constants are small numbers from 0x06 to 0x0D, not 0x61001000-style IDs,
		/// and are not listed in numeric order.
		/// </summary>
		public static class NX4010
		{
			public const long FistMappingId = 0x01000002;
			/// <summary>
			/// The only MappingIdRange with no low bits set, 0x01000000.
			/// </summary>
			public const long MappingIdRange = 0x01000000;

			public const long RedundancyMemoryMLenghParameter = 0x06;
			public const long RedundancyMemoryILenghParameter = 0x07;
			public const long RedundancyMemoryQLenghIOsParameter = 0x08;
			/// <summary>
			/// Listed before QLenghDiag though its value is higher; 0x0A to 0x0C are unused in this
			/// class.
			/// </summary>
			public const long RedundancyMemoryQOffsetDiagParameter = 0x0D;
			public const long RedundancyMemoryQLenghDiagParameter = 0x09;
		} // class NX4010

		/// <summary>
		/// Holds only the mapping start and range; NX5001 has the same two values.
		/// </summary>
		public static class NX5000
		{
			public const long FistMappingId = 0x01000002;
			public const long MappingIdRange = 0x01000001;
		} // class NX5000

		public static class NX5001
		{
			public const long FistMappingId = 0x01000002;
			public const long MappingIdRange = 0x01000001;

			/// <summary>
			/// Numeric IDs and string subelement names are mixed here; nothing in the code ties
			/// each name to a particular ID.
			/// </summary>
			public const long MasterPrmSetParameterId = 0x00050000;
			public const string StationAddressSubelementName = "fdlAdd";
			public const string HighestStationAddressSubelementName = "hsa";
			public const string BaudrateSubelementName = "baudrate";
			public const string TslotSubelementName = "tSlot";
			public const string MinTsdrSubelementName = "minTsdr";
			public const string MaxTsdrSubelementName = "maxTsdr";
			public const string TquiSubelementName = "tQui";
			public const string TsetSubelementName = "tSetup";
			public const string TtrSubelementName = "ttr";
			public const string GapSubelementName = "g";
			public const string RetryLimitSubelementName = "maxRetryLimit";
			public const string SlaveIntervalSubelementName = "minSlaveInterval";
			public const string PollTimeoutSubelementName = "pollTimeout";
			public const string DataControlTimeSubelementName = "dataControlTime";
			/// <summary>
			/// Despite the ParameterId suffix this is a string, like the subelement names above,
			/// not a numeric ID.
			/// </summary>
			public const string AutoClearParameterId = "bpFlag";
			public const long UseDefaultsParameterId = 0x00080000;
			public const long BaudrateDefaultWdTimeParameterId = 0x00080001;
			public const long AutoStartParameterId = 0x00050001;
			/// <summary>
			/// Three IDs here use the 0x8000xxxx form shared with the diagnostic IDs at the top of
			/// ModuleCommon.
			/// </summary>
			public const long NetworkRedundancyParameterId = 0x80000006;
			public const long FailureModeParameterId = 0x80000007;
			public const long UseSpecificDiagnosticsToSlavesParameterId = 0x80000017;
			/// <summary>
			/// Same number as this class's FistMappingId, 0x01000002, though declared as a
			/// parameter ID.
			/// </summary>
			public const long StuUserCommandParameterId = 0x01000002;
		} // class NX5001

        public static class NX6000
		{
			public const long FistMappingId = 0x02000002;
			public const long MappingIdRange = 0x10;

			public const long NoiseSuppressionFilterParameterId = 0x61001000;
			/// <summary>
			/// Input00 IDs run from 0x61001001 to 0x6100100C, with 0x61001002 and 0x61001006 not
			/// named; that twelve-value span matches ParametersInputOfset.
			/// </summary>
			public const long Input00TypeParameterId = 0x61001001;
			public const long Input00MinValueParameterId = 0x61001003;
			public const long Input00MaxValueParameterId = 0x61001004;
			public const long Input00DigitalFilterParameterId = 0x61001005;
			public const long Input00OpenLoopValueParameterId = 0x61001007;
			public const long Input00AlarmsEnabledParameterId = 0x61001008;
			public const long Input00AlarmsHighHighParameterId = 0x61001009;
			public const long Input00AlarmHighParameterId = 0x6100100A;
			public const long Input00AlarmLowParameterId = 0x6100100B;
			public const long Input00AlarmLowLowParameterId = 0x6100100C;
			/// <summary>
			/// Equals 12, the count of consecutive values 0x61001001 through 0x6100100C.
			/// </summary>
			public const long ParametersInputOfset = 0x0C;
		} // class NX6000

		/// <summary>
		/// NX6010, NJ6010 and NJ6011 hold identical values, so each must be changed separately.
		/// </summary>
		public static class NX6010
		{
			public const long FistMappingId = 0x02000002;
			public const long MappingIdRange = 0x10;

			public const long NoiseSuppressionFilterParameterId = 0x61001000;
			public const long TemperatureUnitParameterId = 0x61001001;

			/// <summary>
			/// Three Input00 IDs, 0x61001002 to 0x61001004, the same count as ParametersInputOfset,
			/// 3.
			/// </summary>
			public const long Input00TypeParameterId = 0x61001002;
			public const long Input00DigitalFilterParameterId = 0x61001003;
			public const long Input00CJCConfigParameterId = 0x61001004;

			public const long ParametersInputOfset = 3;
		} // class NX6010

		/// <summary>
		/// Same values as NJ6020, with a MappingIdRange of 0x08 against 0x10 in NX6010.
		/// </summary>
		public static class NX6020
		{
			public const long FistMappingId = 0x02000002;
			public const long MappingIdRange = 0x08;

			public const long NoiseSuppressionFilterParameterId = 0x61001000;
			public const long TemperatureUnitParameterId = 0x61001001;

			/// <summary>
			/// Input00 again spans three IDs, 0x61001002 to 0x61001004, matching
			/// ParametersInputOfset.
			/// </summary>
			public const long Input00TypeRtdParameterId = 0x61001002;
			public const long Input00WireConfigParameterId = 0x61001003;
			public const long Input00DigitalFilterParameterId = 0x61001004;

			public const long ParametersInputOfset = 3;
		} // class NX6020

		/// <summary>
		/// Output00 IDs start at 0x61001000, with 0x61001001 left unnamed.
		/// </summary>
		public static class NX6100
		{
			public const long FistMappingId = 0x01000002;
			public const long MappingIdRange = 0x04;

			public const long Output00TypeParameterId = 0x61001000;
			public const long Output00MinValueParameterId = 0x61001002;
			public const long Output00MaxValueParameterId = 0x61001003;
			public const long Output00OutputBehaviorStopModeParameterId = 0x61001004;
			public const long Output00UserDefinedOutputParameterId = 0x61001005;
			/// <summary>
			/// Equals 6, the count of 0x61001000 through 0x61001005, the Output00 span named above.
			/// </summary>
			public const long ParametersOutputOfset = 6;
		} // class NX6100

        /// <summary>
        /// Every constant here matches NX1001.
        /// </summary>
        public static class NJ1001
        {
            public const long FistMappingId = 0x01000002;
            public const long MappingIdRange = 0x01000007;

            public const long ModuleOperatingParametersParameterId = 0x61001000;
            public const long InputFilterParametersParameterId = 0x61001001;
            public const long InputFilterTimeConstantParametersParameterId = 0x61001002;
            public const long PulseCatchParametersParameterId = 0x61001003;
            public const long PulseElongationTimeConstantParametersParameterId = 0x61001004;
            public const long PeriodMeasurementParametersParameterId = 0x61001005;
        } // class NJ1001

        /// <summary>
        /// Every constant here matches NX1005.
        /// </summary>
        public static class NJ1005
        {
            public const long FistMappingId = 0x01000002;
            public const long MappingIdRange = 0x01000006;

            public const long ModuleOperatingParametersParameterId = 0x61001000;
            public const long InputFilterParametersParameterId = 0x61001001;
            public const long InputFilterTimeConstantParametersParameterId = 0x61001002;
            public const long PulseCatchParametersParameterId = 0x61001003;
            public const long PulseElongationTimeConstantParametersParameterId = 0x61001004;
            public const long PeriodMeasurementParametersParameterId = 0x61001005;

            public const long FailSafeConfigParametersParameterId = 0x61001006;
            public const long FailSafeParametersParameterId = 0x61001007;
        } // class NJ1005

        /// <summary>
        /// Only mapping values, the same as NX2001's; no parameter IDs are named.
        /// </summary>
        public static class NJ2001
        {
            public const long FistMappingId = 0x01000002;
            public const long MappingIdRange = 0x02;
        } // class NJ2001

        /// <summary>
        /// Same mapping values and Input00 IDs as NX6000 without the five alarm IDs, and
        /// ParametersInputOfset is still 0x0C, so the named IDs cover only 0x61001001 to 0x61001007
        /// of that span.
        /// </summary>
        public static class NJ6000
        {
            public const long FistMappingId = 0x02000002;
            public const long MappingIdRange = 0x10;

            public const long NoiseSuppressionFilterParameterId = 0x61001000;
            public const long Input00TypeParameterId = 0x61001001;
            public const long Input00MinValueParameterId = 0x61001003;
            public const long Input00MaxValueParameterId = 0x61001004;
            public const long Input00DigitalFilterParameterId = 0x61001005;
            public const long Input00OpenLoopValueParameterId = 0x61001007;
            public const long ParametersInputOfset = 0x0C;
        } // class NJ6000

        /// <summary>
        /// Members are listed out of numeric order: Type is 0x61001000 and DigitalFilter
        /// 0x61001001, two IDs matching ParametersInputOfset of 2.
        /// </summary>
        public static class NJ6001
        {
            public const long FistMappingId = 0x01000002;
            public const long MappingIdRange = 0x01000005;
            public const long ParametersInputOfset = 0x02;
            public const long Input00DigitalFilterParameterId = 0x61001001;
            public const long Input00TypeParameterId = 0x61001000;
        } // class NJ6001

        /// <summary>
        /// Mixes inputs and outputs: the noise filter takes 0x61001000, Input00 spans 0x61001001 to
        /// 0x61001002 to match an input offset of 2, and Output10Type sits at 0x6100100C with an
        /// output offset of 1.
        /// </summary>
        public static class NJ6005
        {
            public const long FistMappingId = 0x01000002;
            public const long MappingIdRange = 0x01000005;

            public const long NoiseSuppressionFilterParameterId = 0x61001000;
            public const long Input00TypeParameterId = 0x61001002;
            public const long Output10TypeParameterId = 0x6100100C;

            public const long ParametersInputOfset = 0x02;
            public const long ParametersOutputOfset = 0x01;
            public const long Input00DigitalFilterParameterId = 0x61001001;
        } // class NJ6005

        /// <summary>
        /// Identical to NX6010 and NJ6011.
        /// </summary>
        public static class NJ6010
        {
            public const long FistMappingId = 0x02000002;
            public const long MappingIdRange = 0x10;

            public const long NoiseSuppressionFilterParameterId = 0x61001000;
            public const long TemperatureUnitParameterId = 0x61001001;

            public const long Input00TypeParameterId = 0x61001002;
            public const long Input00DigitalFilterParameterId = 0x61001003;
            public const long Input00CJCConfigParameterId = 0x61001004;

            public const long ParametersInputOfset = 3;
        } // class NJ6010

        /// <summary>
        /// Identical to NX6010 and NJ6010.
        /// </summary>
        public static class NJ6011
        {
            public const long FistMappingId = 0x02000002;
            public const long MappingIdRange = 0x10;

            public const long NoiseSuppressionFilterParameterId = 0x61001000;
            public const long TemperatureUnitParameterId = 0x61001001;

            public const long Input00TypeParameterId = 0x61001002;
            public const long Input00DigitalFilterParameterId = 0x61001003;
            public const long Input00CJCConfigParameterId = 0x61001004;

            public const long ParametersInputOfset = 3;
        } // class NJ6011

        /// <summary>
        /// Identical to NX6020.
        /// </summary>
        public static class NJ6020
        {
            public const long FistMappingId = 0x02000002;
            public const long MappingIdRange = 0x08;

            public const long NoiseSuppressionFilterParameterId = 0x61001000;
            public const long TemperatureUnitParameterId = 0x61001001;

            public const long Input00TypeRtdParameterId = 0x61001002;
            public const long Input00WireConfigParameterId = 0x61001003;
            public const long Input00DigitalFilterParameterId = 0x61001004;

            public const long ParametersInputOfset = 3;
        } // class NJ6020

        /// <summary>
        /// Keeps the Type, Min and Max IDs and the offset of 6 from NX6100 but drops the stop mode
        /// and user defined output IDs.
        /// </summary>
        public static class NJ6100
        {
            public const long FistMappingId = 0x01000002;
            public const long MappingIdRange = 0x04;

            public const long Output00TypeParameterId = 0x61001000;
            public const long Output00MinValueParameterId = 0x61001002;
            public const long Output00MaxValueParameterId = 0x61001003;

            /// <summary>
            /// Same output offset, 6, as NX6100, though only three Output00 IDs are named here.
            /// </summary>
            public const long ParametersOutputOfset = 6;
        } // class NJ6100

        /// <summary>
        /// One Output00 ID, 0x61001000, with ParametersOutputOfset 1; mapping values match NJ6001
        /// and NJ6005.
        /// </summary>
        public static class NJ6101
        {
            public const long FistMappingId = 0x01000002;
            public const long MappingIdRange = 0x01000005;
            public const long Output00TypeParameterId = 0x61001000;

            public const long ParametersOutputOfset = 0x01;
        } // class NJ6101
    } // class ModuleCommon
} // namespace Evsatro.Devices.ModuleBindings
