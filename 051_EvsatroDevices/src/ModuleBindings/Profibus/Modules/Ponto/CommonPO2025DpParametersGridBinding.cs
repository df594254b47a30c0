/*
 * Converts between one packed 10-byte device parameter string and a set of typed settings for a
 * module with eight outputs. Reading UserParameter writes the general test flags, the per-output
 * enables, the per-output open-load, light and dark test selections, and the two pulse durations
 * into bytes 1 to 7, then turns the buffer into its string form. Writing UserParameter decodes the
 * string and, only when it is exactly 10 bytes long, loads every typed property from the same
 * positions. Both accessors share the buffer and the cached string, so a get after a set starts
 * from the bytes that set produced.
 */
using _3S.ElreVia.Core.Objects;

using Evsatro.Utilities;
using Evsatro.Devices.ModuleBindings.Enums;

using CodeBase.Verifiers;

using DeviceBinding;


namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Ponto
{
    public class CommonPO2025DpParametersGridBinding : IDeviceBinding
    {
        #region Private Fields
        private string _userParameter;
        /// <summary>
        /// Working buffer shared by both accessors. Byte 0 and bytes 8 and 9 are never written
        /// here, so they keep what a fresh allocation or the last set left in them.
        /// </summary>
        private byte[] _userParameterBytes;
        /// <summary>
        /// Expected buffer length. Strings that decode to any other length are ignored when loading
        /// the typed properties.
        /// </summary>
        private int _userParameterSize = 10;
        #endregion

        #region Parameter
        /// <summary>
        /// Binds this string to the device parameter named userParameter. The properties below are
        /// its editable view and hold no separate persisted copy.
        /// </summary>
        [ParameterBind(327681L, "userParameter")]
        public string UserParameter
        {
            get
            {
                // A missing buffer, or one of the wrong length left by a set with a bad string, is
                // replaced by a zeroed 10-byte array. Any bytes not written below then read as 0.
                if (_userParameterBytes == null || _userParameterBytes.Length != _userParameterSize)
                {
                    _userParameterBytes = new byte[_userParameterSize];
                }

                // Byte 1 carries the module-wide switches at bits 0 to 4: the mode, then the
                // light, dark, general inhibit and open-load flags. Bits 5 to 7 are not addressed.
                _userParameterBytes[1].SetValueToByte(0, (byte)Mode);
                _userParameterBytes[1].SetValueToByte(1, (byte)LightTest);
                _userParameterBytes[1].SetValueToByte(2, (byte)DarkTest);
                _userParameterBytes[1].SetValueToByte(3, (byte)GeneralInhibit);
                _userParameterBytes[1].SetValueToByte(4, (byte)OpenLoadTest);
                // Byte 2 holds one enable flag per output, with output n at bit n. The same
                // output-to-bit rule is used for bytes 3, 4 and 6.
                _userParameterBytes[2].SetValueToByte(0, (byte)Output0);
                _userParameterBytes[2].SetValueToByte(1, (byte)Output1);
                _userParameterBytes[2].SetValueToByte(2, (byte)Output2);
                _userParameterBytes[2].SetValueToByte(3, (byte)Output3);
                _userParameterBytes[2].SetValueToByte(4, (byte)Output4);
                _userParameterBytes[2].SetValueToByte(5, (byte)Output5);
                _userParameterBytes[2].SetValueToByte(6, (byte)Output6);
                _userParameterBytes[2].SetValueToByte(7, (byte)Output7);
                // Byte 3 selects which outputs take part in the open-load test.
                _userParameterBytes[3].SetValueToByte(0, (byte)OpenLoadTestOutput0);
                _userParameterBytes[3].SetValueToByte(1, (byte)OpenLoadTestOutput1);
                _userParameterBytes[3].SetValueToByte(2, (byte)OpenLoadTestOutput2);
                _userParameterBytes[3].SetValueToByte(3, (byte)OpenLoadTestOutput3);
                _userParameterBytes[3].SetValueToByte(4, (byte)OpenLoadTestOutput4);
                _userParameterBytes[3].SetValueToByte(5, (byte)OpenLoadTestOutput5);
                _userParameterBytes[3].SetValueToByte(6, (byte)OpenLoadTestOutput6);
                _userParameterBytes[3].SetValueToByte(7, (byte)OpenLoadTestOutput7);
                // Byte 4 selects which outputs take part in the light test. The pulse duration
                // that follows it has a byte of its own.
                _userParameterBytes[4].SetValueToByte(0, (byte)LightTestOutput0);
                _userParameterBytes[4].SetValueToByte(1, (byte)LightTestOutput1);
                _userParameterBytes[4].SetValueToByte(2, (byte)LightTestOutput2);
                _userParameterBytes[4].SetValueToByte(3, (byte)LightTestOutput3);
                _userParameterBytes[4].SetValueToByte(4, (byte)LightTestOutput4);
                _userParameterBytes[4].SetValueToByte(5, (byte)LightTestOutput5);
                _userParameterBytes[4].SetValueToByte(6, (byte)LightTestOutput6);
                _userParameterBytes[4].SetValueToByte(7, (byte)LightTestOutput7);
                // The full byte holds the duration. The verifier range of 4 to 255 fits a byte, so
                // 4 is stored as 4 and 255 as 255.
                _userParameterBytes[5] = (byte)LightPulseDuration;
                // Byte 6 selects which outputs take part in the dark test, and byte 7 holds the
                // dark pulse duration.
                _userParameterBytes[6].SetValueToByte(0, (byte)DarkTestOutput0);
                _userParameterBytes[6].SetValueToByte(1, (byte)DarkTestOutput1);
                _userParameterBytes[6].SetValueToByte(2, (byte)DarkTestOutput2);
                _userParameterBytes[6].SetValueToByte(3, (byte)DarkTestOutput3);
                _userParameterBytes[6].SetValueToByte(4, (byte)DarkTestOutput4);
                _userParameterBytes[6].SetValueToByte(5, (byte)DarkTestOutput5);
                _userParameterBytes[6].SetValueToByte(6, (byte)DarkTestOutput6);
                _userParameterBytes[6].SetValueToByte(7, (byte)DarkTestOutput7);
                _userParameterBytes[7] = (byte)DarkPulseDuration;

                // Caches and returns in one step, so a read also refreshes the private string.
                return _userParameter = Configurations.Helpers.ParameterHelper.ConvertByteArrayToStringParam(_userParameterBytes);
            }
            set
            {
                // The string is stored before it is checked, so a value with the wrong length
                // still replaces the cached string and the buffer.
                _userParameter = value;
                _userParameterBytes = Configurations.Helpers.ParameterHelper.ConvertStringParamToByteArray(_userParameter);

                // Any length other than 10 leaves every typed property at its previous value. The
                // following get then rebuilds from a zeroed buffer, which drops the bytes no
                // property covers.
                if (_userParameterBytes.Length == _userParameterSize)
                {
                    // Each read uses the same byte and bit arguments as the matching write in the
                    // getter, so a set followed by a get keeps every field. A string whose byte 5
                    // is 10 gives a LightPulseDuration of 10.
                    Mode = (ModeSafeNormalEnum)_userParameterBytes[1].GetValueFromByte(0);
                    LightTest = (EnabledDisabledEnum)_userParameterBytes[1].GetValueFromByte(1);
                    DarkTest = (EnabledDisabledEnum)_userParameterBytes[1].GetValueFromByte(2);
                    GeneralInhibit = (EnabledDisabledEnum)_userParameterBytes[1].GetValueFromByte(3);
                    OpenLoadTest = (EnabledDisabledEnum)_userParameterBytes[1].GetValueFromByte(4);
                    Output0 = (EnabledDisabledEnum)_userParameterBytes[2].GetValueFromByte(0);
                    Output1 = (EnabledDisabledEnum)_userParameterBytes[2].GetValueFromByte(1);
                    Output2 = (EnabledDisabledEnum)_userParameterBytes[2].GetValueFromByte(2);
                    Output3 = (EnabledDisabledEnum)_userParameterBytes[2].GetValueFromByte(3);
                    Output4 = (EnabledDisabledEnum)_userParameterBytes[2].GetValueFromByte(4);
                    Output5 = (EnabledDisabledEnum)_userParameterBytes[2].GetValueFromByte(5);
                    Output6 = (EnabledDisabledEnum)_userParameterBytes[2].GetValueFromByte(6);
                    Output7 = (EnabledDisabledEnum)_userParameterBytes[2].GetValueFromByte(7);
                    OpenLoadTestOutput0 = (EnabledDisabledEnum)_userParameterBytes[3].GetValueFromByte(0);
                    OpenLoadTestOutput1 = (EnabledDisabledEnum)_userParameterBytes[3].GetValueFromByte(1);
                    OpenLoadTestOutput2 = (EnabledDisabledEnum)_userParameterBytes[3].GetValueFromByte(2);
                    OpenLoadTestOutput3 = (EnabledDisabledEnum)_userParameterBytes[3].GetValueFromByte(3);
                    OpenLoadTestOutput4 = (EnabledDisabledEnum)_userParameterBytes[3].GetValueFromByte(4);
                    OpenLoadTestOutput5 = (EnabledDisabledEnum)_userParameterBytes[3].GetValueFromByte(5);
                    OpenLoadTestOutput6 = (EnabledDisabledEnum)_userParameterBytes[3].GetValueFromByte(6);
                    OpenLoadTestOutput7 = (EnabledDisabledEnum)_userParameterBytes[3].GetValueFromByte(7);
                    LightTestOutput0 = (EnabledDisabledEnum)_userParameterBytes[4].GetValueFromByte(0);
                    LightTestOutput1 = (EnabledDisabledEnum)_userParameterBytes[4].GetValueFromByte(1);
                    LightTestOutput2 = (EnabledDisabledEnum)_userParameterBytes[4].GetValueFromByte(2);
                    LightTestOutput3 = (EnabledDisabledEnum)_userParameterBytes[4].GetValueFromByte(3);
                    LightTestOutput4 = (EnabledDisabledEnum)_userParameterBytes[4].GetValueFromByte(4);
                    LightTestOutput5 = (EnabledDisabledEnum)_userParameterBytes[4].GetValueFromByte(5);
                    LightTestOutput6 = (EnabledDisabledEnum)_userParameterBytes[4].GetValueFromByte(6);
                    LightTestOutput7 = (EnabledDisabledEnum)_userParameterBytes[4].GetValueFromByte(7);
                    // The whole byte is copied, so values 0 to 3 are loaded here even though they
                    // fall below the verifier minimum.
                    LightPulseDuration = _userParameterBytes[5];
                    DarkTestOutput0 = (EnabledDisabledEnum)_userParameterBytes[6].GetValueFromByte(0);
                    DarkTestOutput1 = (EnabledDisabledEnum)_userParameterBytes[6].GetValueFromByte(1);
                    DarkTestOutput2 = (EnabledDisabledEnum)_userParameterBytes[6].GetValueFromByte(2);
                    DarkTestOutput3 = (EnabledDisabledEnum)_userParameterBytes[6].GetValueFromByte(3);
                    DarkTestOutput4 = (EnabledDisabledEnum)_userParameterBytes[6].GetValueFromByte(4);
                    DarkTestOutput5 = (EnabledDisabledEnum)_userParameterBytes[6].GetValueFromByte(5);
                    DarkTestOutput6 = (EnabledDisabledEnum)_userParameterBytes[6].GetValueFromByte(6);
                    DarkTestOutput7 = (EnabledDisabledEnum)_userParameterBytes[6].GetValueFromByte(7);
                    // Byte 7 is read as a whole, just like byte 5.
                    DarkPulseDuration = _userParameterBytes[7];
                }
            }
        }

        /// <summary>
        /// Stored at byte 1, bit 0.
        /// </summary>
        public ModeSafeNormalEnum Mode { get; set; }

        public EnabledDisabledEnum LightTest { get; set; }

        public EnabledDisabledEnum DarkTest { get; set; }

        public EnabledDisabledEnum GeneralInhibit { get; set; }

        public EnabledDisabledEnum OpenLoadTest { get; set; }

        /// <summary>
        /// Output0 to Output7 map to bits 0 to 7 of byte 2.
        /// </summary>
        public EnabledDisabledEnum Output0 { get; set; }

        public EnabledDisabledEnum Output1 { get; set; }

        public EnabledDisabledEnum Output2 { get; set; }

        public EnabledDisabledEnum Output3 { get; set; }

        public EnabledDisabledEnum Output4 { get; set; }

        public EnabledDisabledEnum Output5 { get; set; }

        public EnabledDisabledEnum Output6 { get; set; }

        public EnabledDisabledEnum Output7 { get; set; }

        /// <summary>
        /// OpenLoadTestOutput0 to OpenLoadTestOutput7 map to bits 0 to 7 of byte 3.
        /// </summary>
        public EnabledDisabledEnum OpenLoadTestOutput0 { get; set; }

        public EnabledDisabledEnum OpenLoadTestOutput1 { get; set; }

        public EnabledDisabledEnum OpenLoadTestOutput2 { get; set; }

        public EnabledDisabledEnum OpenLoadTestOutput3 { get; set; }

        public EnabledDisabledEnum OpenLoadTestOutput4 { get; set; }

        public EnabledDisabledEnum OpenLoadTestOutput5 { get; set; }

        public EnabledDisabledEnum OpenLoadTestOutput6 { get; set; }

        public EnabledDisabledEnum OpenLoadTestOutput7 { get; set; }

        /// <summary>
        /// LightTestOutput0 to LightTestOutput7 map to bits 0 to 7 of byte 4.
        /// </summary>
        public EnabledDisabledEnum LightTestOutput0 { get; set; }

        public EnabledDisabledEnum LightTestOutput1 { get; set; }

        public EnabledDisabledEnum LightTestOutput2 { get; set; }

        public EnabledDisabledEnum LightTestOutput3 { get; set; }

        public EnabledDisabledEnum LightTestOutput4 { get; set; }

        public EnabledDisabledEnum LightTestOutput5 { get; set; }

        public EnabledDisabledEnum LightTestOutput6 { get; set; }

        public EnabledDisabledEnum LightTestOutput7 { get; set; }

        /// <summary>
        /// Checked by the verifier outside this class, and stored whole in byte 5.
        /// </summary>
        [RangeIntVerifier(nameof(LightPulseDuration), 4, 255)]
        public int LightPulseDuration { get; set; }

        /// <summary>
        /// DarkTestOutput0 to DarkTestOutput7 map to bits 0 to 7 of byte 6.
        /// </summary>
        public EnabledDisabledEnum DarkTestOutput0 { get; set; }

        public EnabledDisabledEnum DarkTestOutput1 { get; set; }

        public EnabledDisabledEnum DarkTestOutput2 { get; set; }

        public EnabledDisabledEnum DarkTestOutput3 { get; set; }

        public EnabledDisabledEnum DarkTestOutput4 { get; set; }

        public EnabledDisabledEnum DarkTestOutput5 { get; set; }

        public EnabledDisabledEnum DarkTestOutput6 { get; set; }

        public EnabledDisabledEnum DarkTestOutput7 { get; set; }

        /// <summary>
        /// Checked by the verifier outside this class, and stored whole in byte 7.
        /// </summary>
        [RangeIntVerifier(nameof(DarkPulseDuration), 4, 255)]
        public int DarkPulseDuration { get; set; }

        #region IDeviceBinding interface
        /// <summary>
        /// Assigned only through SetDeviceBinding, and null until that is called.
        /// </summary>
        public IMetaObject MetaObject { get; private set; }

        public void SetDeviceBinding(IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }
        #endregion
        #endregion
    }
}
