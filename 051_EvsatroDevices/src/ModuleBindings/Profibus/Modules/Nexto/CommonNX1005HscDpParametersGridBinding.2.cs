/*
 * Converts between a 7-byte user-parameter string and a set of typed settings. Reading
 * UserParameter packs the current property values into a reused byte buffer and turns it into a
 * string through ParameterHelper. Writing it parses the string back into bytes and unpacks every
 * field into its property, but only when exactly 7 bytes come back. Both directions use the same
 * byte and bit positions. Byte 0, bits 3 to 7 of byte 1 and bits 1 to 7 of byte 6 belong to no
 * property, so they pass through from the last accepted string.
 */
using CodeBase.DeviceBinding;
using CodeBase.Verifiers;
using ImportExport.Attributes;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Utilities;

namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Nexto
{
    public class CommonNX1005HscDpParametersGridBinding : IDeviceBinding
    {
        /// <summary>
        /// Expected buffer length in bytes. The getter reallocates to this size, and the setter
        /// unpacks fields only when the parsed array has exactly this many bytes.
        /// </summary>
        private int _userParameterSize = 7;
        private string _userParameter;
        /// <summary>
        /// Working buffer shared by both accessors. The getter writes into it in place, so any bit
        /// no property writes keeps its value from the last parsed string, or zero after a
        /// reallocation.
        /// </summary>
        private byte[] _userParameterBytes;

        /// <summary>
        /// The typed properties below are an unpacked view of this string. Only reading or writing
        /// this property copies values between the two forms.
        /// </summary>
        [ParameterBind(327681L, "userParameter")]
        public string UserParameter {
            get {
                // A null buffer is replaced with a zeroed 7-byte array before packing. So is one
                // left at another length by a setter call whose string did not parse to 7 bytes.
                if (_userParameterBytes == null || _userParameterBytes.Length != _userParameterSize)
                {
                    _userParameterBytes = new byte[_userParameterSize];
                }
                // OperatingMode takes bits 0 to 2 of byte 1, so the field holds values 0 to 7. The
                // setter reads the same three bits back.
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[1], 0, 2, (int)OperatingMode);
                // Byte 2 holds one filter-enable flag per input, with input n at bit n. For
                // example, enabling only inputs 0 and 3 sets bits 0 and 3.
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 0, (int)Input00FilterEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 1, (int)Input01FilterEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 2, (int)Input02FilterEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 3, (int)Input03FilterEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 4, (int)Input04FilterEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 5, (int)Input05FilterEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 6, (int)Input06FilterEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 7, (int)Input07FilterEnableMask);
                // Stored as the whole of byte 3. The verifier range of 2 to 255 fits in a byte,
                // but the cast keeps only the low 8 bits of a larger value, so 300 would be stored
                // as 44.
                _userParameterBytes[3] = (byte)InputFilterTimeConstant;
                // Byte 4 repeats byte 2's layout for the pulse-catch flags, with input n at bit n.
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[4], 0, (int)Input00PulseCatchEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[4], 1, (int)Input01PulseCatchEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[4], 2, (int)Input02PulseCatchEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[4], 3, (int)Input03PulseCatchEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[4], 4, (int)Input04PulseCatchEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[4], 5, (int)Input05PulseCatchEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[4], 6, (int)Input06PulseCatchEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[4], 7, (int)Input07PulseCatchEnableMask);
                // Whole byte 5, with a verifier range of 1 to 255 and the same 8-bit cast as byte
                // 3.
                _userParameterBytes[5] = (byte)PulseCatchElongationTime;
                // Only bit 0 of byte 6 is packed. Its other bits keep whatever the buffer already
                // held.
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[6], 0, (int)PeriodMeasurementEnableMask);
                // The converted string is also cached in _userParameter, so the field matches the
                // last value read or written.
                return _userParameter = ParameterHelper.ConvertByteArrayToStringParam(_userParameterBytes);
            }
            set {
                _userParameter = value;
                // The parsed array replaces the buffer even when its length is wrong. In that case
                // no property changes, and the next read reallocates a zeroed buffer, dropping
                // those bytes.
                _userParameterBytes = ParameterHelper.ConvertStringParamToByteArray(_userParameter);

                if (_userParameterBytes.Length == _userParameterSize)
                {
                    // Each field is read from the same bits the getter writes, so these fields
                    // pack back to the same bits on the next read.
                    OperatingMode = (OperatingModeEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[1], 0, 2);
                    Input00FilterEnableMask = (TrueFalseEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 0);
                    Input01FilterEnableMask = (TrueFalseEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 1);
                    Input02FilterEnableMask = (TrueFalseEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 2);
                    Input03FilterEnableMask = (TrueFalseEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 3);
                    Input04FilterEnableMask = (TrueFalseEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 4);
                    Input05FilterEnableMask = (TrueFalseEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 5);
                    Input06FilterEnableMask = (TrueFalseEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 6);
                    Input07FilterEnableMask = (TrueFalseEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 7);
                    // Byte values 0 and 1 are assigned here as they are, even though the verifier
                    // range starts at 2; nothing in this setter checks that range.
                    InputFilterTimeConstant = _userParameterBytes[3];
                    Input00PulseCatchEnableMask = (TrueFalseEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[4], 0);
                    Input01PulseCatchEnableMask = (TrueFalseEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[4], 1);
                    Input02PulseCatchEnableMask = (TrueFalseEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[4], 2);
                    Input03PulseCatchEnableMask = (TrueFalseEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[4], 3);
                    Input04PulseCatchEnableMask = (TrueFalseEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[4], 4);
                    Input05PulseCatchEnableMask = (TrueFalseEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[4], 5);
                    Input06PulseCatchEnableMask = (TrueFalseEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[4], 6);
                    Input07PulseCatchEnableMask = (TrueFalseEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[4], 7);
                    PulseCatchElongationTime = _userParameterBytes[5];
                    PeriodMeasurementEnableMask = (TrueFalseEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[6], 0);
                }
            }
        }

        [Exportable]
        public OperatingModeEnum OperatingMode { get; set; }

        [Exportable]
        public TrueFalseEnum Input00FilterEnableMask { get; set; }

        [Exportable]
        public TrueFalseEnum Input01FilterEnableMask { get; set; }

        [Exportable]
        public TrueFalseEnum Input02FilterEnableMask { get; set; }

        [Exportable]
        public TrueFalseEnum Input03FilterEnableMask { get; set; }

        [Exportable]
        public TrueFalseEnum Input04FilterEnableMask { get; set; }

        [Exportable]
        public TrueFalseEnum Input05FilterEnableMask { get; set; }

        [Exportable]
        public TrueFalseEnum Input06FilterEnableMask { get; set; }

        [Exportable]
        public TrueFalseEnum Input07FilterEnableMask { get; set; }

        [RangeIntVerifier(nameof(InputFilterTimeConstant), 2, 255)]
        [Exportable]
        public int InputFilterTimeConstant { get; set; }

        [Exportable]
        public TrueFalseEnum Input00PulseCatchEnableMask { get; set; }

        [Exportable]
        public TrueFalseEnum Input01PulseCatchEnableMask { get; set; }

        [Exportable]
        public TrueFalseEnum Input02PulseCatchEnableMask { get; set; }

        [Exportable]
        public TrueFalseEnum Input03PulseCatchEnableMask { get; set; }

        [Exportable]
        public TrueFalseEnum Input04PulseCatchEnableMask { get; set; }

        [Exportable]
        public TrueFalseEnum Input05PulseCatchEnableMask { get; set; }

        [Exportable]
        public TrueFalseEnum Input06PulseCatchEnableMask { get; set; }

        [Exportable]
        public TrueFalseEnum Input07PulseCatchEnableMask { get; set; }

        [RangeIntVerifier(nameof(PulseCatchElongationTime), 1, 255)]
        [Exportable]
        public int PulseCatchElongationTime { get; set; }

        [Exportable]
        public TrueFalseEnum PeriodMeasurementEnableMask { get; set; }

        /// <summary>
        /// Null until SetDeviceBinding is called.
        /// </summary>
        public _3S.ElreVia.Core.Objects.IMetaObject MetaObject { get; private set; }

        /// <summary>
        /// Only stores the meta object. It does not touch the parameter buffer or any property.
        /// </summary>
        public void SetDeviceBinding(_3S.ElreVia.Core.Objects.IMetaObject metaObject) {
            MetaObject = metaObject;
        }
    }
}
