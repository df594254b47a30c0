/*
 * Converts the eight-input settings held in the properties below to and from one 11-byte parameter
 * block carried as a string. It uses the same accessor scheme as the NJ6010 binding but a
 * different bit layout. Reading UserParameter writes the properties into a byte array and converts
 * it to a string. Assigning it converts the string back and decodes every property, but only when
 * 11 bytes result. Byte 1 holds the shared noise filter and temperature unit, bytes 3 to 10 hold
 * one input each, and bytes 0 and 2 carry over from the last assigned string. SetDeviceBinding
 * only stores the meta object.
 */
namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.NextoJet
{
    using _3S.ElreVia.Core.Objects;
    using CodeBase.DeviceBinding;
    using ImportExport.Attributes;
    using Evsatro.Devices.Configurations.Helpers;
    using Evsatro.Devices.ModuleBindings.Enums;
    using Evsatro.Utilities;

    public class CommonNJ6020DpParametersGridBinding : IDeviceBinding
    {
        /// <summary>
        /// Both accessors require this length, and indexes 1 and 3 through 10 must all stay below
        /// it.
        /// </summary>
        private int _userParameterSize = 11;

        /// <summary>
        /// Cached copy of the last string produced or assigned; each read replaces it with a newly
        /// encoded one.
        /// </summary>
        private string _userParameter;
        /// <summary>
        /// The getter and setter share this array. A string that is assigned and then read back
        /// keeps its bytes 0 and 2, while the mapped fields are encoded again from the properties.
        /// </summary>
        private byte[] _userParameterBytes;
        /// <summary>
        /// Encoding happens on every read, so changing a property and then reading this string is
        /// enough to pick up the change.
        /// </summary>
        [ParameterBind(327681, "userParameter")]
        public string UserParameter
        {
            get
            {
                // A missing or wrong-length array is replaced with a zeroed one. After a rejected
                // assignment, for example one that yields 12 bytes, the output carries zero in
                // bytes 0 and 2.
                if (_userParameterBytes == null || _userParameterBytes.Length != _userParameterSize)
                {
                    _userParameterBytes = new byte[_userParameterSize];
                }
                // Here the noise filter spans positions 0 through 3 of byte 1, wider than the
                // single position used by the NJ6010 binding. The setter reads the same range
                // back.
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[1], 0, 3, (int)NoiseSuppressionFilter);

                // Position 4 of byte 1 holds the temperature unit, just above the filter range.
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[1], 4, (int)TemperatureUnit);

                // The per-input byte index is 3 plus the input number, for example Input04 at 3 +
                // 4 = 7. The type takes positions 0 through 4.
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 0, 4, (int)Input00Type);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[4], 0, 4, (int)Input01Type);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[5], 0, 4, (int)Input02Type);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[6], 0, 4, (int)Input03Type);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[7], 0, 4, (int)Input04Type);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[8], 0, 4, (int)Input05Type);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[9], 0, 4, (int)Input06Type);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[10], 0, 4, (int)Input07Type);

                // Wire configuration takes the single position 5 of each input byte.
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 5, (int)Input00WireConfiguration);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[4], 5, (int)Input01WireConfiguration);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[5], 5, (int)Input02WireConfiguration);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[6], 5, (int)Input03WireConfiguration);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[7], 5, (int)Input04WireConfiguration);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[8], 5, (int)Input05WireConfiguration);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[9], 5, (int)Input06WireConfiguration);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[10], 5, (int)Input07WireConfiguration);

                // Digital filter takes positions 6 through 7, so the type, wire configuration and
                // filter fields between them name positions 0 to 7 of each input byte.
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 6, 7, (int)Input00DigitalFilter);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[4], 6, 7, (int)Input01DigitalFilter);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[5], 6, 7, (int)Input02DigitalFilter);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[6], 6, 7, (int)Input03DigitalFilter);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[7], 6, 7, (int)Input04DigitalFilter);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[8], 6, 7, (int)Input05DigitalFilter);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[9], 6, 7, (int)Input06DigitalFilter);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[10], 6, 7, (int)Input07DigitalFilter);

                // Caches the encoded string and returns it in the same step.
                return _userParameter = ParameterHelper.ConvertByteArrayToStringParam(_userParameterBytes);
            }
            set
            {
                // The raw string is kept even if the byte conversion below yields the wrong
                // length.
                _userParameter = value;
                _userParameterBytes = ParameterHelper.ConvertStringParamToByteArray(_userParameter);
                // A string of any other length leaves all properties as they were; the next read
                // discards the mismatched array.
                if (_userParameterBytes.Length == _userParameterSize)
                {
                    // Reads the same 0 to 3 range the getter writes and casts it to FilterEnum,
                    // not the reduced filter enum used by the NJ6010 binding.
                    NoiseSuppressionFilter = (FilterEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[1], 0, 3);

                    TemperatureUnit = (TemperatureUnitEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[1], 4);

                    // Casting the number read to the enum does not check it against the defined
                    // members, so any bit pattern comes back as some enum value.
                    Input00Type = (InputTypeRtdEnumNextoJet)OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 0, 4);
                    Input01Type = (InputTypeRtdEnumNextoJet)OperatingOverBytes.GetValueFromByte(_userParameterBytes[4], 0, 4);
                    Input02Type = (InputTypeRtdEnumNextoJet)OperatingOverBytes.GetValueFromByte(_userParameterBytes[5], 0, 4);
                    Input03Type = (InputTypeRtdEnumNextoJet)OperatingOverBytes.GetValueFromByte(_userParameterBytes[6], 0, 4);
                    Input04Type = (InputTypeRtdEnumNextoJet)OperatingOverBytes.GetValueFromByte(_userParameterBytes[7], 0, 4);
                    Input05Type = (InputTypeRtdEnumNextoJet)OperatingOverBytes.GetValueFromByte(_userParameterBytes[8], 0, 4);
                    Input06Type = (InputTypeRtdEnumNextoJet)OperatingOverBytes.GetValueFromByte(_userParameterBytes[9], 0, 4);
                    Input07Type = (InputTypeRtdEnumNextoJet)OperatingOverBytes.GetValueFromByte(_userParameterBytes[10], 0, 4);

                    // Position 5, matching the getter's wire configuration write.
                    Input00WireConfiguration = (WireConfigurationEnumReduced)OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 5);
                    Input01WireConfiguration = (WireConfigurationEnumReduced)OperatingOverBytes.GetValueFromByte(_userParameterBytes[4], 5);
                    Input02WireConfiguration = (WireConfigurationEnumReduced)OperatingOverBytes.GetValueFromByte(_userParameterBytes[5], 5);
                    Input03WireConfiguration = (WireConfigurationEnumReduced)OperatingOverBytes.GetValueFromByte(_userParameterBytes[6], 5);
                    Input04WireConfiguration = (WireConfigurationEnumReduced)OperatingOverBytes.GetValueFromByte(_userParameterBytes[7], 5);
                    Input05WireConfiguration = (WireConfigurationEnumReduced)OperatingOverBytes.GetValueFromByte(_userParameterBytes[8], 5);
                    Input06WireConfiguration = (WireConfigurationEnumReduced)OperatingOverBytes.GetValueFromByte(_userParameterBytes[9], 5);
                    Input07WireConfiguration = (WireConfigurationEnumReduced)OperatingOverBytes.GetValueFromByte(_userParameterBytes[10], 5);

                    // Positions 6 through 7 hold each input's digital filter.
                    Input00DigitalFilter = (DigitalFilterEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 6, 7);
                    Input01DigitalFilter = (DigitalFilterEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[4], 6, 7);
                    Input02DigitalFilter = (DigitalFilterEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[5], 6, 7);
                    Input03DigitalFilter = (DigitalFilterEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[6], 6, 7);
                    Input04DigitalFilter = (DigitalFilterEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[7], 6, 7);
                    Input05DigitalFilter = (DigitalFilterEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[8], 6, 7);
                    Input06DigitalFilter = (DigitalFilterEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[9], 6, 7);
                    Input07DigitalFilter = (DigitalFilterEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[10], 6, 7);
                }
            }
        }

        #region channel 01

        #region Parameter

        /// <summary>
        /// Written to and read from positions 0 through 3 of byte 1.
        /// </summary>
        [Exportable]
        public FilterEnum NoiseSuppressionFilter { get; set; }

        /// <summary>
        /// Position 4 of byte 1.
        /// </summary>
        [Exportable]
        public TemperatureUnitEnum TemperatureUnit { get; set; }

        #endregion

        #region Input00

        #region Parameter

        /// <summary>
        /// Input00 uses byte 3.
        /// </summary>
        [Exportable]
        public InputTypeRtdEnumNextoJet Input00Type { get; set; }
        [Exportable]
        public WireConfigurationEnumReduced Input00WireConfiguration { get; set; }
        [Exportable]
        public DigitalFilterEnum Input00DigitalFilter { get; set; }

        #endregion

        #endregion

        #region Input01

        #region Parameter

        /// <summary>
        /// Input01 uses byte 4.
        /// </summary>
        [Exportable]
        public InputTypeRtdEnumNextoJet Input01Type { get; set; }
        [Exportable]
        public WireConfigurationEnumReduced Input01WireConfiguration { get; set; }
        [Exportable]
        public DigitalFilterEnum Input01DigitalFilter { get; set; }

        #endregion

        #endregion

        #region Input02

        #region Parameter

        [Exportable]
        public InputTypeRtdEnumNextoJet Input02Type { get; set; }
        [Exportable]
        public WireConfigurationEnumReduced Input02WireConfiguration { get; set; }
        [Exportable]
        public DigitalFilterEnum Input02DigitalFilter { get; set; }

        #endregion

        #endregion

        #region Input03

        #region Parameter
        [Exportable]
        public InputTypeRtdEnumNextoJet Input03Type { get; set; }
        [Exportable]
        public WireConfigurationEnumReduced Input03WireConfiguration { get; set; }
        [Exportable]
        public DigitalFilterEnum Input03DigitalFilter { get; set; }

        #endregion

        #endregion

        #region Input04

        #region Parameter
        [Exportable]
        public InputTypeRtdEnumNextoJet Input04Type { get; set; }
        [Exportable]
        public WireConfigurationEnumReduced Input04WireConfiguration { get; set; }
        [Exportable]
        public DigitalFilterEnum Input04DigitalFilter { get; set; }

        #endregion

        #endregion

        #region Input05

        #region Parameter
        [Exportable]
        public InputTypeRtdEnumNextoJet Input05Type { get; set; }
        [Exportable]
        public WireConfigurationEnumReduced Input05WireConfiguration { get; set; }
        [Exportable]
        public DigitalFilterEnum Input05DigitalFilter { get; set; }

        #endregion

        #endregion

        #region Input06

        #region Parameter
        [Exportable]
        public InputTypeRtdEnumNextoJet Input06Type { get; set; }
        [Exportable]
        public WireConfigurationEnumReduced Input06WireConfiguration { get; set; }
        [Exportable]
        public DigitalFilterEnum Input06DigitalFilter { get; set; }

        #endregion

        #endregion

        #region Input07

        #region Parameter
        /// <summary>
        /// Input07 uses byte 10, the last index within the 11-byte block.
        /// </summary>
        [Exportable]
        public InputTypeRtdEnumNextoJet Input07Type { get; set; }
        [Exportable]
        public WireConfigurationEnumReduced Input07WireConfiguration { get; set; }
        [Exportable]
        public DigitalFilterEnum Input07DigitalFilter { get; set; }

        #endregion

        #endregion

        #endregion

        /// <summary>
        /// Only SetDeviceBinding assigns this; the parameter encoding does not use it.
        /// </summary>
        public IMetaObject MetaObject { get; private set; }

        /// <summary>
        /// Stores the given object as it is and replaces any earlier one.
        /// </summary>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }


    }
}
