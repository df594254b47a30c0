/*
 * Keeps a Profibus user-parameter string for an NX1005 module in step with exportable properties
 * for eight input filter flags, a filter time constant and an operating mode. Reading
 * UserParameter packs the properties into a shared 7-byte buffer and converts it with
 * ParameterHelper. Writing it converts the string back and unpacks it only when it yields exactly
 * 7 bytes. The getter never writes bytes 0 and 4–6, so they keep the values of the last accepted
 * string, or zero.
 */
using _3S.ElreVia.Core.Objects;
using CodeBase.DeviceBinding;
using CodeBase.Verifiers;
using ImportExport.Attributes;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Utilities;

namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Nexto
{
    public class CommonNX1005DpParametersGridBinding : IDeviceBinding
    {
        private string _userParameter;
        /// <summary>
        /// Length the setter requires, and the length the getter reallocates to.
        /// </summary>
        private int _userParameterSize = 7;
        private byte[] _userParameterBytes;

        [ParameterBindAttribute(327681, "userParameter")]
        public string UserParameter
        {
            get
            {
                // A null or wrong-length buffer is replaced by a zeroed one, so indexes 1–3 stay
                // in range.
                if (_userParameterBytes is null || _userParameterBytes.Length != _userParameterSize)
                {
                    _userParameterBytes = new byte[_userParameterSize];
                }

                // The OperatingMode field of byte 1 is always written as 0 here, whatever
                // OperatingMode holds. A read after a write that set a nonzero mode therefore
                // returns a string with 0 in that field.
                _userParameterBytes[1].SetValueToByte(0, 2, 0);
                // Bit n of byte 2 carries the filter flag of input 0n, for example
                // Input05FilterEnableMask in bit 5.
                _userParameterBytes[2].SetValueToByte(0, (int)Input00FilterEnableMask);
                _userParameterBytes[2].SetValueToByte(1, (int)Input01FilterEnableMask);
                _userParameterBytes[2].SetValueToByte(2, (int)Input02FilterEnableMask);
                _userParameterBytes[2].SetValueToByte(3, (int)Input03FilterEnableMask);
                _userParameterBytes[2].SetValueToByte(4, (int)Input04FilterEnableMask);
                _userParameterBytes[2].SetValueToByte(5, (int)Input05FilterEnableMask);
                _userParameterBytes[2].SetValueToByte(6, (int)Input06FilterEnableMask);
                _userParameterBytes[2].SetValueToByte(7, (int)Input07FilterEnableMask);
                // Single-byte cast; the verifier range 2–255 fits, while 256 would be stored as 0.
                _userParameterBytes[3] = (byte)InputFilterTimeConstant;

                // The result is also cached in _userParameter.
                return _userParameter = ParameterHelper.ConvertByteArrayToStringParam(_userParameterBytes);
            }
            set
            {
                _userParameter = value;
                _userParameterBytes = ParameterHelper.ConvertStringParamToByteArray(_userParameter);
                // Any other length leaves the properties untouched but keeps the converted buffer,
                // which the next read replaces with a zeroed one.
                if (_userParameterBytes.Length == _userParameterSize)
                {
                    // OperatingMode is still read back from byte 1, though the getter writes 0
                    // there instead of this property.
                    OperatingMode = (OperatingModeEnum)_userParameterBytes[1].GetValueFromByte(0, 2);
                    Input00FilterEnableMask = (TrueFalseEnum)_userParameterBytes[2].GetValueFromByte(0);
                    Input01FilterEnableMask = (TrueFalseEnum)_userParameterBytes[2].GetValueFromByte(1);
                    Input02FilterEnableMask = (TrueFalseEnum)_userParameterBytes[2].GetValueFromByte(2);
                    Input03FilterEnableMask = (TrueFalseEnum)_userParameterBytes[2].GetValueFromByte(3);
                    Input04FilterEnableMask = (TrueFalseEnum)_userParameterBytes[2].GetValueFromByte(4);
                    Input05FilterEnableMask = (TrueFalseEnum)_userParameterBytes[2].GetValueFromByte(5);
                    Input06FilterEnableMask = (TrueFalseEnum)_userParameterBytes[2].GetValueFromByte(6);
                    Input07FilterEnableMask = (TrueFalseEnum)_userParameterBytes[2].GetValueFromByte(7);
                    // The full byte, 0–255, goes into the property with no range check.
                    InputFilterTimeConstant = _userParameterBytes[3];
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

        /// <summary>
        /// The range 2–255 matches the single byte at index 3.
        /// </summary>
        [Exportable]
        [RangeIntVerifier(nameof(InputFilterTimeConstant), 2, 255)]
        public int InputFilterTimeConstant { get; set; }

        public IMetaObject MetaObject { get; private set; }

        public void SetDeviceBinding(IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }
    }
}
