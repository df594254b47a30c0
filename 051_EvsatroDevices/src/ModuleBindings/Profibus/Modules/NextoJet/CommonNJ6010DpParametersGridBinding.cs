/*
 * Converts the eight-input thermocouple settings held in the properties below to and from one
 * 11-byte parameter block carried as a string. Reading UserParameter writes the shared settings
 * and the per-input settings into a byte array at fixed bit positions, then converts the array to
 * a string. Assigning UserParameter converts the string back to bytes and reads every property out
 * of them, but only when exactly 11 bytes come back. The getter and setter share one byte array,
 * so bytes that no property maps, such as 0 and 2, keep the values from the last assigned string.
 * SetDeviceBinding only stores the meta object it receives.
 */
namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.NextoJet
{
    using _3S.ElreVia.Core.Objects;
    using CodeBase.DeviceBinding;
    using ImportExport.Attributes;
    using Evsatro.Devices.Configurations.Helpers;
    using Evsatro.Devices.ModuleBindings.Enums;
    using Evsatro.Utilities;

    public class CommonNJ6010DpParametersGridBinding : IDeviceBinding
    {
        /// <summary>
        /// Both accessors check the block length against this value, and every byte index used
        /// below (up to 10) must stay under it. If it changes while the index map stays the same,
        /// the setter rejects every string of the old length.
        /// </summary>
        private int _userParameterSize = 11;

        /// <summary>
        /// Holds the last string assigned or produced. The getter overwrites it on every read, so
        /// it follows the current properties rather than the last assignment.
        /// </summary>
        private string _userParameter;
        /// <summary>
        /// Working copy of the block. The setter builds it from the incoming string and the getter
        /// reuses it, which is why bytes 0 and 2, never written by the getter, keep the values of
        /// the last decoded string.
        /// </summary>
        private byte[] _userParameterBytes;
        /// <summary>
        /// The getter encodes again on every read, so the string read back always matches the
        /// current property values, even after single properties were changed.
        /// </summary>
        [ParameterBind(327681, "userParameter")]
        public string UserParameter
        {
            get
            {
                // A fresh zeroed array replaces a missing or wrong-length one. For example, if the
                // setter received a string that converted to 9 bytes, bytes 0 and 2 go out as zero
                // and the rejected input is lost.
                if (_userParameterBytes == null || _userParameterBytes.Length != _userParameterSize)
                {
                    _userParameterBytes = new byte[_userParameterSize];
                }
                // Byte 1 holds the settings shared by all inputs: the noise filter at position 0
                // and the temperature unit at position 4. The three-argument calls take one
                // position; the four-argument calls below take a start and an end position.
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[1], 0, (int)NoiseSuppressionFilter);

                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[1], 4, (int)TemperatureUnit);

                
                // Each input owns one byte at index 3 plus its number: Input00 at 3, Input05 at 3
                // + 5 = 8, Input07 at 10. Within that byte the sensor type spans positions 0
                // through 3.
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 0, 3, (int)Input00TypeThermocouple);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[4], 0, 3, (int)Input01TypeThermocouple);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[5], 0, 3, (int)Input02TypeThermocouple);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[6], 0, 3, (int)Input03TypeThermocouple);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[7], 0, 3, (int)Input04TypeThermocouple);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[8], 0, 3, (int)Input05TypeThermocouple);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[9], 0, 3, (int)Input06TypeThermocouple);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[10], 0, 3, (int)Input07TypeThermocouple);

                // The digital filter spans positions 4 through 5 of the same per-input byte, next
                // to the type field.
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 4, 5, (int)Input00DigitalFilter);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[4], 4, 5, (int)Input01DigitalFilter);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[5], 4, 5, (int)Input02DigitalFilter);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[6], 4, 5, (int)Input03DigitalFilter);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[7], 4, 5, (int)Input04DigitalFilter);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[8], 4, 5, (int)Input05DigitalFilter);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[9], 4, 5, (int)Input06DigitalFilter);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[10], 4, 5, (int)Input07DigitalFilter);

                // Cold junction compensation takes position 6; no property here maps position 7 of
                // an input byte.
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 6, (int)Input00ColdJunctionCompensation);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[4], 6, (int)Input01ColdJunctionCompensation);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[5], 6, (int)Input02ColdJunctionCompensation);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[6], 6, (int)Input03ColdJunctionCompensation);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[7], 6, (int)Input04ColdJunctionCompensation);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[8], 6, (int)Input05ColdJunctionCompensation);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[9], 6, (int)Input06ColdJunctionCompensation);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[10], 6, (int)Input07ColdJunctionCompensation);

                // Caches and returns the encoded string in one step, so the field and the returned
                // value match.
                return _userParameter = ParameterHelper.ConvertByteArrayToStringParam(_userParameterBytes);
            }
            set
            {
                // The raw string is kept even when the length check below rejects it.
                _userParameter = value;
                _userParameterBytes = ParameterHelper.ConvertStringParamToByteArray(_userParameter);
                // A string that does not convert to exactly 11 bytes leaves every property
                // unchanged; the next read replaces the mismatched array with a zeroed one.
                if (_userParameterBytes.Length == _userParameterSize)
                {
                    // Each read reverses the getter's write at the same byte and position, so the
                    // get and set paths must change together whenever the layout moves.
                    NoiseSuppressionFilter = (FilterEnumReduced)OperatingOverBytes.GetValueFromByte(_userParameterBytes[1], 0);

                    TemperatureUnit = (TemperatureUnitEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[1], 4);

                    // The number read from the bits is cast directly. C# enum casts do not check
                    // the value, so a pattern with no named member still becomes an enum value.
                    Input00TypeThermocouple = (InputTypeThermocopleEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 0, 3);
                    Input01TypeThermocouple = (InputTypeThermocopleEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[4], 0, 3);
                    Input02TypeThermocouple = (InputTypeThermocopleEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[5], 0, 3);
                    Input03TypeThermocouple = (InputTypeThermocopleEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[6], 0, 3);
                    Input04TypeThermocouple = (InputTypeThermocopleEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[7], 0, 3);
                    Input05TypeThermocouple = (InputTypeThermocopleEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[8], 0, 3);
                    Input06TypeThermocouple = (InputTypeThermocopleEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[9], 0, 3);
                    Input07TypeThermocouple = (InputTypeThermocopleEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[10], 0, 3);

                    // Positions 4 through 5 of bytes 3 to 10, matching the getter's filter writes.
                    Input00DigitalFilter = (DigitalFilterThermocoupleEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 4, 5);
                    Input01DigitalFilter = (DigitalFilterThermocoupleEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[4], 4, 5);
                    Input02DigitalFilter = (DigitalFilterThermocoupleEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[5], 4, 5);
                    Input03DigitalFilter = (DigitalFilterThermocoupleEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[6], 4, 5);
                    Input04DigitalFilter = (DigitalFilterThermocoupleEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[7], 4, 5);
                    Input05DigitalFilter = (DigitalFilterThermocoupleEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[8], 4, 5);
                    Input06DigitalFilter = (DigitalFilterThermocoupleEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[9], 4, 5);
                    Input07DigitalFilter = (DigitalFilterThermocoupleEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[10], 4, 5);

                    // Position 6 of each input byte gives that input's cold junction setting.
                    Input00ColdJunctionCompensation = (EnabledDisabledEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 6);
                    Input01ColdJunctionCompensation = (EnabledDisabledEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[4], 6);
                    Input02ColdJunctionCompensation = (EnabledDisabledEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[5], 6);
                    Input03ColdJunctionCompensation = (EnabledDisabledEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[6], 6);
                    Input04ColdJunctionCompensation = (EnabledDisabledEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[7], 6);
                    Input05ColdJunctionCompensation = (EnabledDisabledEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[8], 6);
                    Input06ColdJunctionCompensation = (EnabledDisabledEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[9], 6);
                    Input07ColdJunctionCompensation = (EnabledDisabledEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[10], 6);
                }
            }
        }

        #region channel 01

        #region Parameter

        /// <summary>
        /// Shared by all inputs and stored at position 0 of byte 1.
        /// </summary>
        [Exportable]
        public FilterEnumReduced NoiseSuppressionFilter { get; set; }

        /// <summary>
        /// Stored at position 4 of byte 1, beside the noise filter.
        /// </summary>
        [Exportable]
        public TemperatureUnitEnum TemperatureUnit { get; set; }

        #endregion

        #region Input00

        #region Parameter

        /// <summary>
        /// Input00 settings live in byte 3, the first per-input byte.
        /// </summary>
        [Exportable]
        public InputTypeThermocopleEnum Input00TypeThermocouple { get; set; }
        [Exportable]
        public DigitalFilterThermocoupleEnum Input00DigitalFilter { get; set; }
        [Exportable]
        public EnabledDisabledEnum Input00ColdJunctionCompensation { get; set; }

        #endregion

        #endregion

        #region Input01

        #region Parameter

        /// <summary>
        /// Input01 settings use byte 4.
        /// </summary>
        [Exportable]
        public InputTypeThermocopleEnum Input01TypeThermocouple { get; set; }
        [Exportable]
        public DigitalFilterThermocoupleEnum Input01DigitalFilter { get; set; }
        [Exportable]
        public EnabledDisabledEnum Input01ColdJunctionCompensation { get; set; }

        #endregion

        #endregion

        #region Input02

        #region Parameter

        [Exportable]
        public InputTypeThermocopleEnum Input02TypeThermocouple { get; set; }
        [Exportable]
        public DigitalFilterThermocoupleEnum Input02DigitalFilter { get; set; }
        [Exportable]
        public EnabledDisabledEnum Input02ColdJunctionCompensation { get; set; }

        #endregion

        #endregion

        #region Input03

        #region Parameter
        /// <summary>
        /// Input03 settings use byte 6.
        /// </summary>
        [Exportable]
        public InputTypeThermocopleEnum Input03TypeThermocouple { get; set; }
        [Exportable]
        public DigitalFilterThermocoupleEnum Input03DigitalFilter { get; set; }
        [Exportable]
        public EnabledDisabledEnum Input03ColdJunctionCompensation { get; set; }

        #endregion

        #endregion

        #region Input04

        #region Parameter
        [Exportable]
        public InputTypeThermocopleEnum Input04TypeThermocouple { get; set; }
        [Exportable]
        public DigitalFilterThermocoupleEnum Input04DigitalFilter { get; set; }
        [Exportable]
        public EnabledDisabledEnum Input04ColdJunctionCompensation { get; set; }

        #endregion

        #endregion

        #region Input05

        #region Parameter
        [Exportable]
        public InputTypeThermocopleEnum Input05TypeThermocouple { get; set; }
        [Exportable]
        public DigitalFilterThermocoupleEnum Input05DigitalFilter { get; set; }
        [Exportable]
        public EnabledDisabledEnum Input05ColdJunctionCompensation { get; set; }

        #endregion

        #endregion

        #region Input06

        #region Parameter
        [Exportable]
        public InputTypeThermocopleEnum Input06TypeThermocouple { get; set; }
        [Exportable]
        public DigitalFilterThermocoupleEnum Input06DigitalFilter { get; set; }
        [Exportable]
        public EnabledDisabledEnum Input06ColdJunctionCompensation { get; set; }

        #endregion

        #endregion

        #region Input07

        #region Parameter
        /// <summary>
        /// Input07 settings use byte 10, the last index the 11-byte block allows.
        /// </summary>
        [Exportable]
        public InputTypeThermocopleEnum Input07TypeThermocouple { get; set; }
        [Exportable]
        public DigitalFilterThermocoupleEnum Input07DigitalFilter { get; set; }
        [Exportable]
        public EnabledDisabledEnum Input07ColdJunctionCompensation { get; set; }

        #endregion

        #endregion

        #endregion

        /// <summary>
        /// Only SetDeviceBinding assigns this; the parameter encoding never reads it.
        /// </summary>
        public IMetaObject MetaObject { get; private set; }

        /// <summary>
        /// Keeps the received meta object as given and replaces any earlier one.
        /// </summary>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }

    }

}
