/*
 * Translates a DP user parameter held as a string into separate exportable settings and back. The
 * settings are five global flags, per-output enable, open-load, light-test and dark-test flags for
 * outputs 0 to 7, and two pulse durations. Reading UserParameter packs the current property values
 * into a cached 10-byte buffer and turns it into a string through ParameterHelper. Writing it
 * converts the string to bytes and unpacks every property, but only when the result is exactly 10
 * bytes long. Changing a property does not change the stored string until UserParameter is read
 * again. SetDeviceBinding only records the meta object it is given.
 */
using System;
using System.Xml.Serialization;
using _3S.ElreVia.Core.Objects;
using CodeBase.DeviceBinding;
using CodeBase.Verifiers;
using ImportExport.Attributes;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Utilities;

namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Ponto
{
    /// <summary>
    /// The string and the typed properties hold the same data in two forms. They are brought into
    /// step only inside the UserParameter accessors, because the typed properties are plain
    /// auto-properties.
    /// </summary>
    public class CommonPO2025DpParametersGridBinding : IDeviceBinding
    {
        /// <summary>
        /// Last string set or produced; each get overwrites it with the freshly packed value.
        /// </summary>
        private string _userParameter;
        /// <summary>
        /// Working buffer shared by both accessors. The getter never writes bytes 0, 8 and 9, so
        /// they keep whatever the last 10-byte string gave them.
        /// </summary>
        private byte[] _userParameterBytes;

        /// <summary>
        /// userParameter - DP User Parameter Data
        /// Length 10 - Byte
        /// </summary>
        [ParameterBind(327681L, "userParameter")]
        public string UserParameter
        {
            // Every read has side effects: it rebuilds the buffer from the properties and
            // overwrites _userParameter.
            get
            {
                //init userParameterBytes array (if is null or corruptly)
                if (_userParameterBytes == null || _userParameterBytes.Length != _userParameterSize)
                {
                    // A null buffer or one of the wrong size is replaced with zeros, so earlier
                    // content in bytes 0, 8 and 9 is lost and those bytes come out as 0.
                    _userParameterBytes = new byte[_userParameterSize];
                }

                // Byte 1 carries the global flags in positions 0 to 4; positions 5 to 7 are not
                // touched by this getter.
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[1], 0, (int)Mode);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[1], 1, (int)LightTest);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[1], 2, (int)DarkTest);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[1], 3, (int)GeneralInhibit);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[1], 4, (int)OpenLoadTest);
                // Byte 2 position n holds the enable flag of output n, for n from 0 to 7.
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 0, (int)Output0);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 1, (int)Output1);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 2, (int)Output2);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 3, (int)Output3);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 4, (int)Output4);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 5, (int)Output5);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 6, (int)Output6);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 7, (int)Output7);
                // Byte 3 uses the same position-per-output layout for the open-load test flags.
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 0, (int)OpenLoadTestOutput0);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 1, (int)OpenLoadTestOutput1);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 2, (int)OpenLoadTestOutput2);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 3, (int)OpenLoadTestOutput3);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 4, (int)OpenLoadTestOutput4);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 5, (int)OpenLoadTestOutput5);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 6, (int)OpenLoadTestOutput6);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 7, (int)OpenLoadTestOutput7);
                // Byte 4 uses the same position-per-output layout for the light test flags.
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[4], 0, (int)LightTestOutput0);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[4], 1, (int)LightTestOutput1);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[4], 2, (int)LightTestOutput2);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[4], 3, (int)LightTestOutput3);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[4], 4, (int)LightTestOutput4);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[4], 5, (int)LightTestOutput5);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[4], 6, (int)LightTestOutput6);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[4], 7, (int)LightTestOutput7);
                // The whole byte holds the duration. Casting int to byte keeps only the low 8 bits
                // in an unchecked context, so 300 would become 44. The 4 to 255 range verifier on
                // the property is what keeps the value within one byte.
                _userParameterBytes[5] = (byte)LightPulseDuration;
                // Byte 6 uses the same position-per-output layout for the dark test flags; byte 5
                // sits between the light and dark groups.
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[6], 0, (int)DarkTestOutput0);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[6], 1, (int)DarkTestOutput1);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[6], 2, (int)DarkTestOutput2);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[6], 3, (int)DarkTestOutput3);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[6], 4, (int)DarkTestOutput4);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[6], 5, (int)DarkTestOutput5);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[6], 6, (int)DarkTestOutput6);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[6], 7, (int)DarkTestOutput7);
                // Same whole-byte encoding and truncation rule as the light pulse duration in byte
                // 5.
                _userParameterBytes[7] = (byte)DarkPulseDuration;

                // Caches the result as well as returning it, so _userParameter always matches the
                // last string handed out.
                return _userParameter = ParameterHelper.ConvertByteArrayToStringParam(_userParameterBytes);
            }
            // Decoding mirrors the getter: each property must be read from the same byte and
            // position it is written to, or a set followed by a get will not return the same
            // string.
            set
            {
                // The raw string is kept even when it later proves to have the wrong length.
                _userParameter = value;
                // The buffer is replaced by whatever the conversion returns, whatever its length.
                _userParameterBytes = ParameterHelper.ConvertStringParamToByteArray(_userParameter);


                // Only a 10-byte result updates the properties; any other length leaves them
                // unchanged. The next get then finds the wrong size, starts from zeros and returns
                // a string built only from the properties.
                if (_userParameterBytes.Length == _userParameterSize)
                {
                    // Byte 1 positions 0 to 4 map back to Mode, LightTest, DarkTest,
                    // GeneralInhibit and OpenLoadTest, in the same order the getter writes them.
                    Mode = (ModeSafeNormalEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[1], 0);
                    LightTest = (EnabledDisabledEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[1], 1);
                    DarkTest = (EnabledDisabledEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[1], 2);
                    GeneralInhibit = (EnabledDisabledEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[1], 3);
                    OpenLoadTest = (EnabledDisabledEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[1], 4);
                    Output0 = (EnabledDisabledEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 0);
                    Output1 = (EnabledDisabledEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 1);
                    Output2 = (EnabledDisabledEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 2);
                    Output3 = (EnabledDisabledEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 3);
                    Output4 = (EnabledDisabledEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 4);
                    Output5 = (EnabledDisabledEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 5);
                    Output6 = (EnabledDisabledEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 6);
                    Output7 = (EnabledDisabledEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 7);
                    OpenLoadTestOutput0 = (EnabledDisabledEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 0);
                    OpenLoadTestOutput1 = (EnabledDisabledEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 1);
                    OpenLoadTestOutput2 = (EnabledDisabledEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 2);
                    OpenLoadTestOutput3 = (EnabledDisabledEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 3);
                    OpenLoadTestOutput4 = (EnabledDisabledEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 4);
                    OpenLoadTestOutput5 = (EnabledDisabledEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 5);
                    OpenLoadTestOutput6 = (EnabledDisabledEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 6);
                    OpenLoadTestOutput7 = (EnabledDisabledEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 7);
                    LightTestOutput0 = (EnabledDisabledEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[4], 0);
                    LightTestOutput1 = (EnabledDisabledEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[4], 1);
                    LightTestOutput2 = (EnabledDisabledEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[4], 2);
                    LightTestOutput3 = (EnabledDisabledEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[4], 3);
                    LightTestOutput4 = (EnabledDisabledEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[4], 4);
                    LightTestOutput5 = (EnabledDisabledEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[4], 5);
                    LightTestOutput6 = (EnabledDisabledEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[4], 6);
                    LightTestOutput7 = (EnabledDisabledEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[4], 7);
                    // A whole byte is taken with no range check, so values 0 to 3 also arrive here
                    // even though the verifier bounds the property to 4 to 255.
                    LightPulseDuration = _userParameterBytes[5];
                    DarkTestOutput0 = (EnabledDisabledEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[6], 0);
                    DarkTestOutput1 = (EnabledDisabledEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[6], 1);
                    DarkTestOutput2 = (EnabledDisabledEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[6], 2);
                    DarkTestOutput3 = (EnabledDisabledEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[6], 3);
                    DarkTestOutput4 = (EnabledDisabledEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[6], 4);
                    DarkTestOutput5 = (EnabledDisabledEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[6], 5);
                    DarkTestOutput6 = (EnabledDisabledEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[6], 6);
                    DarkTestOutput7 = (EnabledDisabledEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[6], 7);
                    // Byte 7 maps back to the dark pulse duration; bytes 0, 8 and 9 are never read
                    // into any property.
                    DarkPulseDuration = _userParameterBytes[7];
                }
            }
        }
        //global settings
        [Exportable]
        public ModeSafeNormalEnum Mode { get; set; }
        [Exportable]
        public EnabledDisabledEnum LightTest { get; set; }
        [Exportable]
        public EnabledDisabledEnum DarkTest { get; set; }
        [Exportable]
        public EnabledDisabledEnum GeneralInhibit { get; set; }
        [Exportable]
        public EnabledDisabledEnum OpenLoadTest { get; set; }
        /// <summary>
        /// Output0 to Output7 live in byte 2 at the position equal to their number.
        /// </summary>
        [Exportable]
        public EnabledDisabledEnum Output0 { get; set; }
        [Exportable]
        public EnabledDisabledEnum Output1 { get; set; }
        [Exportable]
        public EnabledDisabledEnum Output2 { get; set; }
        [Exportable]
        public EnabledDisabledEnum Output3 { get; set; }
        [Exportable]
        public EnabledDisabledEnum Output4 { get; set; }
        [Exportable]
        public EnabledDisabledEnum Output5 { get; set; }
        [Exportable]
        public EnabledDisabledEnum Output6 { get; set; }
        [Exportable]
        public EnabledDisabledEnum Output7 { get; set; }
        //open load test
        [Exportable]
        public EnabledDisabledEnum OpenLoadTestOutput0 { get; set; }
        [Exportable]
        public EnabledDisabledEnum OpenLoadTestOutput1 { get; set; }
        [Exportable]
        public EnabledDisabledEnum OpenLoadTestOutput2 { get; set; }
        [Exportable]
        public EnabledDisabledEnum OpenLoadTestOutput3 { get; set; }
        [Exportable]
        public EnabledDisabledEnum OpenLoadTestOutput4 { get; set; }
        [Exportable]
        public EnabledDisabledEnum OpenLoadTestOutput5 { get; set; }
        [Exportable]
        public EnabledDisabledEnum OpenLoadTestOutput6 { get; set; }
        [Exportable]
        public EnabledDisabledEnum OpenLoadTestOutput7 { get; set; }
        //light test
        [Exportable]
        public EnabledDisabledEnum LightTestOutput0 { get; set; }
        [Exportable]
        public EnabledDisabledEnum LightTestOutput1 { get; set; }
        [Exportable]
        public EnabledDisabledEnum LightTestOutput2 { get; set; }
        [Exportable]
        public EnabledDisabledEnum LightTestOutput3 { get; set; }
        [Exportable]
        public EnabledDisabledEnum LightTestOutput4 { get; set; }
        [Exportable]
        public EnabledDisabledEnum LightTestOutput5 { get; set; }
        [Exportable]
        public EnabledDisabledEnum LightTestOutput6 { get; set; }
        [Exportable]
        public EnabledDisabledEnum LightTestOutput7 { get; set; }
        /// <summary>
        /// The 4 to 255 range keeps the value within the single byte the getter writes it to.
        /// </summary>
        [RangeIntVerifier(nameof(LightPulseDuration), 4, 255)]
        [Exportable]
        public int LightPulseDuration { get; set; }
        //dark test
        [Exportable]
        public EnabledDisabledEnum DarkTestOutput0 { get; set; }
        [Exportable]
        public EnabledDisabledEnum DarkTestOutput1 { get; set; }
        [Exportable]
        public EnabledDisabledEnum DarkTestOutput2 { get; set; }
        [Exportable]
        public EnabledDisabledEnum DarkTestOutput3 { get; set; }
        [Exportable]
        public EnabledDisabledEnum DarkTestOutput4 { get; set; }
        [Exportable]
        public EnabledDisabledEnum DarkTestOutput5 { get; set; }
        [Exportable]
        public EnabledDisabledEnum DarkTestOutput6 { get; set; }
        [Exportable]
        public EnabledDisabledEnum DarkTestOutput7 { get; set; }
        /// <summary>
        /// Same 4 to 255 range as the light pulse duration, for the same single-byte reason.
        /// </summary>
        [RangeIntVerifier(nameof(DarkPulseDuration), 4, 255)]
        [Exportable]
        public int DarkPulseDuration { get; set; }

        /// <summary>
        /// Expected byte length. Both the getter's reset and the setter's guard compare against it,
        /// so the bit layout above must fit within this many bytes.
        /// </summary>
        private int _userParameterSize = 10;

        public IMetaObject MetaObject { get; private set; }
        /// <summary>
        /// Stores the meta object; the parameter packing here does not use it.
        /// </summary>
        public void SetDeviceBinding(IMetaObject metaObject) { MetaObject = metaObject; }
    }
}
