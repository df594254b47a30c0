/*
 * Maps a seven-byte user parameter string onto an operating mode, eight per-input filter flags and
 * a filter time constant. Reading UserParameter packs the properties into a cached byte array and
 * converts it to a string. Assigning UserParameter converts the string back and unpacks the bytes
 * only when exactly seven result. The getter always writes 0 into the operating mode field and
 * ignores the OperatingMode property, while the setter still reads that field into OperatingMode.
 * Bytes 0, 4, 5 and 6 are never written by the getter, so they carry over from the last accepted
 * string, or stay zero in a fresh array.
 */
using CodeBase.Verifiers;
using DeviceBinding;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Utilities;
using _3S.ElreVia.Core.Objects;
using ObjectIdEnum = Evsatro.Devices.Configurations.DeviceDefinitions.Enums.ObjectIdEnum;
using DevelopingIdEnum = Evsatro.Devices.ModuleBindings.Enums.DevelopingIdEnum;
namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Nexto
{
    /// <summary>
    /// Covers only the filter flags for inputs 00 to 07 and one time constant. It has no pulse
    /// catch or period measurement fields.
    /// </summary>
    public class CommonNX1005DpParametersGridBinding : IDeviceBinding
    {
        #region Property definition
        /// <summary>
        /// Seven bytes are expected. The setter ignores any other decoded length.
        /// </summary>
        private int _userParameterSize = 7;
        private string _userParameter;
        private byte[] _userParameterBytes;
        [ParameterBind(327681L, "userParameter")]
        public string UserParameter
        {
            get
            {
                // The array from the last valid assignment is reused, so its untouched bytes 0 and
                // 4 to 6 are sent back unchanged. Otherwise a zeroed array is used.
                if (_userParameterBytes == null || _userParameterBytes.Length != _userParameterSize)
                {
                    _userParameterBytes = new byte[_userParameterSize];
                }

                // [00:01] - Operating Mode
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[1], 0, 2, 0);
                // [02:02] - Digital Input With Filter
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 0, (int)Input00FilterEnableMask);
                // Bit position arguments 0 to 7 in byte 2 follow inputs 00 to 07 in order, the
                // same as in the setter.
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 1, (int)Input01FilterEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 2, (int)Input02FilterEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 3, (int)Input03FilterEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 4, (int)Input04FilterEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 5, (int)Input05FilterEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 6, (int)Input06FilterEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 7, (int)Input07FilterEnableMask);
                // [03:03] - Input Filter
                _userParameterBytes[3] = (byte)InputFilterTimeConstant;
                // This single step stores the converted string in the cache and also returns it.
                return _userParameter = ParameterHelper.ConvertByteArrayToStringParam(_userParameterBytes);
            }
            set
            {
                _userParameter = value;
                // The buffer is replaced before the length check. A rejected string leaves the
                // properties unchanged, but the next read then starts from a zeroed array.
                _userParameterBytes = ParameterHelper.ConvertStringParamToByteArray(_userParameter);
                // Only an exact seven-byte decode updates the properties. With any other length
                // they keep their old values silently.
                if (_userParameterBytes.Length == _userParameterSize)
                {
                    // [00:01] - Operating Mode
                    OperatingMode = (OperatingModeEnum)(OperatingOverBytes.GetValueFromByte(_userParameterBytes[1], 0, 2));
                    // [02:02] - Digital Input With Filter
                    Input00FilterEnableMask = (TrueFalseEnum)(OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 0));
                    Input01FilterEnableMask = (TrueFalseEnum)(OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 1));
                    Input02FilterEnableMask = (TrueFalseEnum)(OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 2));
                    Input03FilterEnableMask = (TrueFalseEnum)(OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 3));
                    Input04FilterEnableMask = (TrueFalseEnum)(OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 4));
                    Input05FilterEnableMask = (TrueFalseEnum)(OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 5));
                    Input06FilterEnableMask = (TrueFalseEnum)(OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 6));
                    Input07FilterEnableMask = (TrueFalseEnum)(OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 7));
                    // [03:03] - Input Filter
                    InputFilterTimeConstant = _userParameterBytes[3];
                }
            }
        }
        /// <summary>
        /// The setter fills this from byte 1, but the getter writes the constant 0 there instead. A
        /// value set here is therefore not carried into the output string.
        /// </summary>
        public Enums.OperatingModeEnum OperatingMode { get; set; }
        public Enums.TrueFalseEnum Input00FilterEnableMask { get; set; }
        public Enums.TrueFalseEnum Input01FilterEnableMask { get; set; }
        public Enums.TrueFalseEnum Input02FilterEnableMask { get; set; }
        public Enums.TrueFalseEnum Input03FilterEnableMask { get; set; }
        public Enums.TrueFalseEnum Input04FilterEnableMask { get; set; }
        public Enums.TrueFalseEnum Input05FilterEnableMask { get; set; }
        public Enums.TrueFalseEnum Input06FilterEnableMask { get; set; }
        public Enums.TrueFalseEnum Input07FilterEnableMask { get; set; }
        /// <summary>
        /// The range 2 to 255 fits byte 3. The getter's byte cast keeps only the low eight bits of
        /// a larger value, so 300 would become 44.
        /// </summary>
        [RangeIntVerifier("InputFilterTimeConstant", 2, 255)]
        public int InputFilterTimeConstant { get; set; }
        /// <summary>
        /// Set only through SetDeviceBinding. The accessors do not read it.
        /// </summary>
        public IMetaObject MetaObject { get; private set; }

        /// <summary>
        /// Stores the given meta object and does nothing else.
        /// </summary>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }
        #endregion
    }
}
