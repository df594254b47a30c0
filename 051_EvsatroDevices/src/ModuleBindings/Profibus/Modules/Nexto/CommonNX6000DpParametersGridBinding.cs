/*
 * Converts between an 11-byte user-parameter string and per-input settings for eight inputs, plus
 * one shared noise-suppression filter. The UserParameter getter packs the properties into a reused
 * byte buffer and turns it into a string through ParameterHelper. The setter parses a string into
 * bytes and unpacks the fields only when exactly 11 bytes come back. Input n lives in byte n + 3,
 * which is split into three fields: type in bits 0 to 3, digital filter in bits 4 to 5, and
 * open-loop value in bits 6 to 7. Bytes 0 and 2 and bits 4 to 7 of byte 1 belong to no property,
 * so they pass through from the last accepted string.
 */
using ImportExport.Attributes;
using CodeBase.DeviceBinding;
using CodeBase.Verifiers;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Utilities;
using Evsatro.Devices.Configurations.Helpers;

namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Nexto
{
    public class CommonNX6000DpParametersGridBinding : IDeviceBinding
    {
        /// <summary>
        /// Three leading bytes plus one byte for each of the eight inputs: 3 + 8 = 11.
        /// </summary>
        private int _userParameterSize = 11;
        private string _userParameter;
        /// <summary>
        /// Shared between the accessors and updated in place by the getter. Unpacked bytes such as
        /// 0 and 2 keep their last parsed value until a length mismatch forces a fresh zeroed
        /// array.
        /// </summary>
        private byte[] _userParameterBytes;

        [ParameterBind(327681L, "userParameter")]
        public string UserParameter {
            get {
                // Reallocation zeroes every byte, including those no property writes, so after it
                // a read yields zeros there.
                if (_userParameterBytes == null || _userParameterBytes.Length != _userParameterSize)
                {
                    _userParameterBytes = new byte[_userParameterSize];
                }
                // Bits 0 to 3 of byte 1 hold the noise-suppression filter, which gives room for
                // values 0 to 15.
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[1], 0, 3, (int)NoiseSuppressionFilter);
                // Type fields come first, with input n in bits 0 to 3 of byte n + 3. For example,
                // Input04Type goes to byte 7.
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 0, 3, (int)Input00Type);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[4], 0, 3, (int)Input01Type);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[5], 0, 3, (int)Input02Type);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[6], 0, 3, (int)Input03Type);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[7], 0, 3, (int)Input04Type);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[8], 0, 3, (int)Input05Type);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[9], 0, 3, (int)Input06Type);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[10], 0, 3, (int)Input07Type);

                // The digital filter shares each input byte with the type, in bits 4 to 5, so it
                // holds values 0 to 3. The three fields tile the byte without overlap, so widening
                // one means narrowing another.
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 4, 5, (int)Input00DigitalFilter);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[4], 4, 5, (int)Input01DigitalFilter);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[5], 4, 5, (int)Input02DigitalFilter);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[6], 4, 5, (int)Input03DigitalFilter);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[7], 4, 5, (int)Input04DigitalFilter);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[8], 4, 5, (int)Input05DigitalFilter);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[9], 4, 5, (int)Input06DigitalFilter);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[10], 4, 5, (int)Input07DigitalFilter);

                // The open-loop value takes the top bits, 6 to 7. For example, type 2, filter 1
                // and open-loop 3 pack into one byte as 2 + 1×16 + 3×64 = 210.
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 6, 7, (int)Input00OpenLoopValue);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[4], 6, 7, (int)Input01OpenLoopValue);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[5], 6, 7, (int)Input02OpenLoopValue);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[6], 6, 7, (int)Input03OpenLoopValue);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[7], 6, 7, (int)Input04OpenLoopValue);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[8], 6, 7, (int)Input05OpenLoopValue);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[9], 6, 7, (int)Input06OpenLoopValue);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[10], 6, 7, (int)Input07OpenLoopValue);

                // The result is cached in _userParameter as well as returned.
                return _userParameter = ParameterHelper.ConvertByteArrayToStringParam(_userParameterBytes);
            }
            set {
                // The raw string is kept even when it does not parse to 11 bytes.
                _userParameter = value;

                // The parsed array replaces the buffer whatever its length. A wrong-length string
                // leaves every property unchanged, and the next read starts from a zeroed buffer.
                _userParameterBytes = ParameterHelper.ConvertStringParamToByteArray(_userParameter);

                // Only a full 11-byte array is unpacked; shorter or longer input causes no partial
                // update.
                if (_userParameterBytes.Length == _userParameterSize)
                {
                    // Bit positions here mirror the getter exactly. Changing a layout means
                    // changing both sides together, or values will shift when read back.
                    NoiseSuppressionFilter = (FilterEnumExtended)OperatingOverBytes.GetValueFromByte(_userParameterBytes[1], 0, 3);
                    // Raw bit values are cast straight to the enum types, so a number the enum
                    // does not name is still stored as it is.
                    Input00Type = (InputTypeEnumReduced)OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 0, 3);
                    Input01Type = (InputTypeEnumReduced)OperatingOverBytes.GetValueFromByte(_userParameterBytes[4], 0, 3);
                    Input02Type = (InputTypeEnumReduced)OperatingOverBytes.GetValueFromByte(_userParameterBytes[5], 0, 3);
                    Input03Type = (InputTypeEnumReduced)OperatingOverBytes.GetValueFromByte(_userParameterBytes[6], 0, 3);
                    Input04Type = (InputTypeEnumReduced)OperatingOverBytes.GetValueFromByte(_userParameterBytes[7], 0, 3);
                    Input05Type = (InputTypeEnumReduced)OperatingOverBytes.GetValueFromByte(_userParameterBytes[8], 0, 3);
                    Input06Type = (InputTypeEnumReduced)OperatingOverBytes.GetValueFromByte(_userParameterBytes[9], 0, 3);
                    Input07Type = (InputTypeEnumReduced)OperatingOverBytes.GetValueFromByte(_userParameterBytes[10], 0, 3);

                    Input00DigitalFilter = (DigitalFilterEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 4, 5);
                    Input01DigitalFilter = (DigitalFilterEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[4], 4, 5);
                    Input02DigitalFilter = (DigitalFilterEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[5], 4, 5);
                    Input03DigitalFilter = (DigitalFilterEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[6], 4, 5);
                    Input04DigitalFilter = (DigitalFilterEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[7], 4, 5);
                    Input05DigitalFilter = (DigitalFilterEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[8], 4, 5);
                    Input06DigitalFilter = (DigitalFilterEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[9], 4, 5);
                    Input07DigitalFilter = (DigitalFilterEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[10], 4, 5);

                    // Each group reads only its own bits, so the order of these groups does not
                    // change the result.
                    Input00OpenLoopValue = (OpenLoopEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 6, 7);
                    Input01OpenLoopValue = (OpenLoopEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[4], 6, 7);
                    Input02OpenLoopValue = (OpenLoopEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[5], 6, 7);
                    Input03OpenLoopValue = (OpenLoopEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[6], 6, 7);
                    Input04OpenLoopValue = (OpenLoopEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[7], 6, 7);
                    Input05OpenLoopValue = (OpenLoopEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[8], 6, 7);
                    Input06OpenLoopValue = (OpenLoopEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[9], 6, 7);
                    Input07OpenLoopValue = (OpenLoopEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[10], 6, 7);

                }
            }
        }

        /// <summary>
        /// Packed into byte 1 only, unlike the per-input properties that follow.
        /// </summary>
        [Exportable]
        public FilterEnumExtended NoiseSuppressionFilter { get; set; }

        [Exportable]
        public InputTypeEnumReduced Input00Type { get; set; }

        [Exportable]
        public DigitalFilterEnum Input00DigitalFilter { get; set; }

        [Exportable]
        public OpenLoopEnum Input00OpenLoopValue { get; set; }

        [Exportable]
        public InputTypeEnumReduced Input01Type { get; set; }

        [Exportable]
        public DigitalFilterEnum Input01DigitalFilter { get; set; }

        [Exportable]
        public OpenLoopEnum Input01OpenLoopValue { get; set; }

        [Exportable]
        public InputTypeEnumReduced Input02Type { get; set; }

        [Exportable]
        public DigitalFilterEnum Input02DigitalFilter { get; set; }

        [Exportable]
        public OpenLoopEnum Input02OpenLoopValue { get; set; }

        [Exportable]
        public InputTypeEnumReduced Input03Type { get; set; }

        [Exportable]
        public DigitalFilterEnum Input03DigitalFilter { get; set; }

        [Exportable]
        public OpenLoopEnum Input03OpenLoopValue { get; set; }

        [Exportable]
        public InputTypeEnumReduced Input04Type { get; set; }

        [Exportable]
        public DigitalFilterEnum Input04DigitalFilter { get; set; }

        [Exportable]
        public OpenLoopEnum Input04OpenLoopValue { get; set; }

        [Exportable]
        public InputTypeEnumReduced Input05Type { get; set; }

        [Exportable]
        public DigitalFilterEnum Input05DigitalFilter { get; set; }

        [Exportable]
        public OpenLoopEnum Input05OpenLoopValue { get; set; }

        [Exportable]
        public InputTypeEnumReduced Input06Type { get; set; }

        [Exportable]
        public DigitalFilterEnum Input06DigitalFilter { get; set; }

        [Exportable]
        public OpenLoopEnum Input06OpenLoopValue { get; set; }

        [Exportable]
        public InputTypeEnumReduced Input07Type { get; set; }

        [Exportable]
        public DigitalFilterEnum Input07DigitalFilter { get; set; }

        [Exportable]
        public OpenLoopEnum Input07OpenLoopValue { get; set; }

        /// <summary>
        /// Null until SetDeviceBinding runs; nothing in this class reads it.
        /// </summary>
        public _3S.ElreVia.Core.Objects.IMetaObject MetaObject { get; private set; }

        /// <summary>
        /// Stores the meta object only. It has no effect on the parameter string or the buffer.
        /// </summary>
        public void SetDeviceBinding(_3S.ElreVia.Core.Objects.IMetaObject metaObject) {
            MetaObject = metaObject;
        }
    }
}
