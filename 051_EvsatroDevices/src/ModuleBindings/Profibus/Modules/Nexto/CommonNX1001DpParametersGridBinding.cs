/*
 * Converts between one packed device parameter string and a set of typed settings that a grid can
 * edit one by one. Reading UserParameter builds an 8-byte buffer from the current property values
 * and turns it into the string form. Writing UserParameter turns the string into bytes and, only
 * when there are exactly 8, loads every typed property from them. Both accessors share the byte
 * buffer and the cached string, so a get after a set starts from the bytes that set produced.
 */
using _3S.ElreVia.Core.Objects;

using Evsatro.Utilities;
using Evsatro.Devices.ModuleBindings.Enums;

using CodeBase.Verifiers;

using DeviceBinding;


namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Nexto
{
    public class CommonNX1001DpParametersGridBinding : IDeviceBinding
    {
        #region Private Fields
        private string _userParameter;
        /// <summary>
        /// Working buffer shared by both accessors of UserParameter. Bytes the getter does not
        /// write keep what a fresh allocation or the last set left in them.
        /// </summary>
        private byte[] _userParameterBytes;
        /// <summary>
        /// Expected buffer length in bytes. Only bytes 1 to 4 carry fields; bytes 0 and 5 to 7 pass
        /// through unchanged.
        /// </summary>
        private int _userParameterSize = 8;
        #endregion

        #region Parameter
        /// <summary>
        /// Binds this string to the device parameter named userParameter. The string is the stored
        /// form, and the typed properties below are its editable view.
        /// </summary>
        [ParameterBind(327681L, "userParameter")]
        public string UserParameter
        {
            get
            {
                // A missing buffer, or one of another length left by a set with a bad string, is
                // replaced by a zeroed 8-byte array, so unwritten bytes then read as 0.
                if (_userParameterBytes == null || _userParameterBytes.Length != _userParameterSize)
                    _userParameterBytes = new byte[_userParameterSize];

                // OperatingMode is passed with arguments 0 and 2, matching the 2-bit field noted
                // on the property.
                _userParameterBytes[1].SetValueToByte(0, 2, (byte)OperatingMode);
                // Byte 2 holds one enable flag for each of inputs 00 to 07, with input 0n at bit
                // n. Byte 3 follows the same pattern for inputs 10 to 17.
                _userParameterBytes[2].SetValueToByte(0, (byte)Input00FilterEnableMask);
                _userParameterBytes[2].SetValueToByte(1, (byte)Input01FilterEnableMask);
                _userParameterBytes[2].SetValueToByte(2, (byte)Input02FilterEnableMask);
                _userParameterBytes[2].SetValueToByte(3, (byte)Input03FilterEnableMask);
                _userParameterBytes[2].SetValueToByte(4, (byte)Input04FilterEnableMask);
                _userParameterBytes[2].SetValueToByte(5, (byte)Input05FilterEnableMask);
                _userParameterBytes[2].SetValueToByte(6, (byte)Input06FilterEnableMask);
                _userParameterBytes[2].SetValueToByte(7, (byte)Input07FilterEnableMask);
                _userParameterBytes[3].SetValueToByte(0, (byte)Input10FilterEnableMask);
                _userParameterBytes[3].SetValueToByte(1, (byte)Input11FilterEnableMask);
                _userParameterBytes[3].SetValueToByte(2, (byte)Input12FilterEnableMask);
                _userParameterBytes[3].SetValueToByte(3, (byte)Input13FilterEnableMask);
                _userParameterBytes[3].SetValueToByte(4, (byte)Input14FilterEnableMask);
                _userParameterBytes[3].SetValueToByte(5, (byte)Input15FilterEnableMask);
                _userParameterBytes[3].SetValueToByte(6, (byte)Input16FilterEnableMask);
                _userParameterBytes[3].SetValueToByte(7, (byte)Input17FilterEnableMask);
                // The time constant fills all of byte 4. Values in the verifier range of 2 to 255
                // fit a byte, so 200, for example, is stored as 200.
                _userParameterBytes[4] = (byte)InputFilterTimeConstant;

                // Caches and returns in one step, so reading the property also updates the private
                // string.
                return _userParameter = Configurations.Helpers.ParameterHelper.ConvertByteArrayToStringParam(_userParameterBytes);
            }
            set
            {
                _userParameter = value;
                // The converted bytes are kept even when their length is wrong, which makes the
                // next get discard them and start from zeros.
                _userParameterBytes = Configurations.Helpers.ParameterHelper.ConvertStringParamToByteArray(_userParameter);

                // Any length other than 8 leaves every typed property at its previous value.
                if (_userParameterBytes.Length == _userParameterSize)
                {
                    // Each read uses the same byte and bit arguments as the matching write in the
                    // getter, so a set followed by a get keeps these fields.
                    OperatingMode = (OperatingModeEnum)_userParameterBytes[1].GetValueFromByte(0, 2);
                    Input00FilterEnableMask = (TrueFalseEnum)_userParameterBytes[2].GetValueFromByte(0);
                    Input01FilterEnableMask = (TrueFalseEnum)_userParameterBytes[2].GetValueFromByte(1);
                    Input02FilterEnableMask = (TrueFalseEnum)_userParameterBytes[2].GetValueFromByte(2);
                    Input03FilterEnableMask = (TrueFalseEnum)_userParameterBytes[2].GetValueFromByte(3);
                    Input04FilterEnableMask = (TrueFalseEnum)_userParameterBytes[2].GetValueFromByte(4);
                    Input05FilterEnableMask = (TrueFalseEnum)_userParameterBytes[2].GetValueFromByte(5);
                    Input06FilterEnableMask = (TrueFalseEnum)_userParameterBytes[2].GetValueFromByte(6);
                    Input07FilterEnableMask = (TrueFalseEnum)_userParameterBytes[2].GetValueFromByte(7);
                    Input10FilterEnableMask = (TrueFalseEnum)_userParameterBytes[3].GetValueFromByte(0);
                    Input11FilterEnableMask = (TrueFalseEnum)_userParameterBytes[3].GetValueFromByte(1);
                    Input12FilterEnableMask = (TrueFalseEnum)_userParameterBytes[3].GetValueFromByte(2);
                    Input13FilterEnableMask = (TrueFalseEnum)_userParameterBytes[3].GetValueFromByte(3);
                    Input14FilterEnableMask = (TrueFalseEnum)_userParameterBytes[3].GetValueFromByte(4);
                    Input15FilterEnableMask = (TrueFalseEnum)_userParameterBytes[3].GetValueFromByte(5);
                    Input16FilterEnableMask = (TrueFalseEnum)_userParameterBytes[3].GetValueFromByte(6);
                    Input17FilterEnableMask = (TrueFalseEnum)_userParameterBytes[3].GetValueFromByte(7);
                    InputFilterTimeConstant = _userParameterBytes[4];
                }
            }
        }

        public OperatingModeEnum OperatingMode { get; set; }// 2 bits, 1 byte
        public TrueFalseEnum Input00FilterEnableMask { get; set; }// 1 bits, 1 byte
        public TrueFalseEnum Input01FilterEnableMask { get; set; }// 1 bits, 1 byte
        public TrueFalseEnum Input02FilterEnableMask { get; set; }// 1 bits, 1 byte
        public TrueFalseEnum Input03FilterEnableMask { get; set; }// 1 bits, 1 byte
        public TrueFalseEnum Input04FilterEnableMask { get; set; }// 1 bits, 1 byte
        public TrueFalseEnum Input05FilterEnableMask { get; set; }// 1 bits, 1 byte
        public TrueFalseEnum Input06FilterEnableMask { get; set; }// 1 bits, 1 byte
        public TrueFalseEnum Input07FilterEnableMask { get; set; }// 1 bits, 1 byte
        public TrueFalseEnum Input10FilterEnableMask { get; set; }// 1 bits, 1 byte
        public TrueFalseEnum Input11FilterEnableMask { get; set; }// 1 bits, 1 byte
        public TrueFalseEnum Input12FilterEnableMask { get; set; }// 1 bits, 1 byte
        public TrueFalseEnum Input13FilterEnableMask { get; set; }// 1 bits, 1 byte
        public TrueFalseEnum Input14FilterEnableMask { get; set; }// 1 bits, 1 byte
        public TrueFalseEnum Input15FilterEnableMask { get; set; }// 1 bits, 1 byte
        public TrueFalseEnum Input16FilterEnableMask { get; set; }// 1 bits, 1 byte
        public TrueFalseEnum Input17FilterEnableMask { get; set; }// 1 bits, 1 byte
        /// <summary>
        /// The range is checked by the verifier, not by this class. The UserParameter setter can
        /// store any byte value here, including 0 and 1.
        /// </summary>
        [RangeIntVerifier(nameof(InputFilterTimeConstant), 2, 255)]
        public int InputFilterTimeConstant { get; set; }// 8 bits, 1 byte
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
