/*
 * Maps a seven-byte user parameter string onto an operating mode, eight filter flags, a filter
 * time constant, eight pulse catch flags, an elongation time and a period measurement flag. The
 * fields sit one byte lower than in the eight-byte layout: mode in byte 1, filter flags in byte 2,
 * time constant in byte 3, pulse catch flags in byte 4, elongation in byte 5 and period
 * measurement in byte 6. Reading UserParameter packs the properties into the cached array and
 * converts it to a string. Assigning UserParameter decodes the string and unpacks it only when
 * exactly seven bytes result. Byte 0 is never written by the getter, so it keeps its last parsed
 * value, or zero.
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
    /// There is one pulse catch flag per filter input 00 to 07. Each flag has a fixed byte and bit
    /// position argument that both accessors must agree on.
    /// </summary>
    public class CommonNX1005HscDpParametersGridBinding : IDeviceBinding
    {
        #region Property definition
        /// <summary>
        /// Seven bytes are expected. The setter ignores any other decoded length, and the getter
        /// reallocates to this size.
        /// </summary>
        private int _userParameterSize = 7;
        private string _userParameter;
        /// <summary>
        /// Shared by both accessors. The getter writes into whatever array the last assignment left
        /// here, as long as that array has the right length.
        /// </summary>
        private byte[] _userParameterBytes;
        [ParameterBind(327681L, "userParameter")]
        public string UserParameter
        {
            // Writes every property into its byte, then converts the whole array, including the
            // untouched byte 0, into the cached string.
            get
            {
                // The buffer is replaced when it is null or of the wrong length after a rejected
                // assignment. A reused buffer keeps byte 0 from the last accepted string.
                if (_userParameterBytes == null || _userParameterBytes.Length != _userParameterSize)
                {
                    _userParameterBytes = new byte[_userParameterSize];
                }

                // [00:01] - Operating Mode
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[1], 0, 2, (int)OperatingMode);
                // [02:02] - Digital Input With Filter
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 0, (int)Input00FilterEnableMask);
                // Bit position arguments 0 to 7 in byte 2 follow inputs 00 to 07. The setter reads
                // the same positions.
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 1, (int)Input01FilterEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 2, (int)Input02FilterEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 3, (int)Input03FilterEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 4, (int)Input04FilterEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 5, (int)Input05FilterEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 6, (int)Input06FilterEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 7, (int)Input07FilterEnableMask);
                // [03:03] - Input Filter
                _userParameterBytes[3] = (byte)InputFilterTimeConstant;
                // [04:05] - Pulse Catch
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[4], 0, (int)Input00PulseCatchEnableMask);
                // Byte 4 holds the pulse catch flags at bit arguments 0 to 7 for inputs 00 to 07.
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[4], 1, (int)Input01PulseCatchEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[4], 2, (int)Input02PulseCatchEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[4], 3, (int)Input03PulseCatchEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[4], 4, (int)Input04PulseCatchEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[4], 5, (int)Input05PulseCatchEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[4], 6, (int)Input06PulseCatchEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[4], 7, (int)Input07PulseCatchEnableMask);
                // The elongation time fills byte 5 whole. The cast keeps only the low eight bits,
                // so 257 would be written as 1.
                _userParameterBytes[5] = (byte)PulseCatchElongationTime;
                // [06] - Period Measurement
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[6], 0, (int)PeriodMeasurementEnableMask);
                // This single step stores the converted string in the cache and also returns it.
                return _userParameter = ParameterHelper.ConvertByteArrayToStringParam(_userParameterBytes);
            }
            set
            {
                // The raw string is stored first, whether or not its decoded length is accepted.
                _userParameter = value;
                // The shared buffer is replaced before the check. After a rejected string, the
                // next read therefore starts from a zeroed array and byte 0 is sent as zero.
                _userParameterBytes = ParameterHelper.ConvertStringParamToByteArray(_userParameter);
                // Only an exact seven-byte decode updates the properties. Otherwise all of them
                // keep their earlier values, and no error is raised.
                if (_userParameterBytes.Length == _userParameterSize)
                {
                    // [00:01] - Operating Mode
                    OperatingMode = (OperatingModeEnum)(OperatingOverBytes.GetValueFromByte(_userParameterBytes[1], 0, 2));
                    // [02:02] - Digital Input With Filter
                    Input00FilterEnableMask = (TrueFalseEnum)(OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 0));
                    // The enum casts do not check for a defined member, so a value with no named
                    // member passes through unchanged.
                    Input01FilterEnableMask = (TrueFalseEnum)(OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 1));
                    Input02FilterEnableMask = (TrueFalseEnum)(OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 2));
                    Input03FilterEnableMask = (TrueFalseEnum)(OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 3));
                    Input04FilterEnableMask = (TrueFalseEnum)(OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 4));
                    Input05FilterEnableMask = (TrueFalseEnum)(OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 5));
                    Input06FilterEnableMask = (TrueFalseEnum)(OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 6));
                    Input07FilterEnableMask = (TrueFalseEnum)(OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 7));
                    // [03:03] - Input Filter
                    InputFilterTimeConstant = _userParameterBytes[3];
                    // [04:05] - Pulse Catch
                    Input00PulseCatchEnableMask = (TrueFalseEnum)(OperatingOverBytes.GetValueFromByte(_userParameterBytes[4], 0));
                    // These offsets mirror the getter: byte 4 at bit arguments 0 to 7 for pulse
                    // catch, byte 5 whole for elongation, and byte 6 at bit argument 0 for period
                    // measurement.
                    Input01PulseCatchEnableMask = (TrueFalseEnum)(OperatingOverBytes.GetValueFromByte(_userParameterBytes[4], 1));
                    Input02PulseCatchEnableMask = (TrueFalseEnum)(OperatingOverBytes.GetValueFromByte(_userParameterBytes[4], 2));
                    Input03PulseCatchEnableMask = (TrueFalseEnum)(OperatingOverBytes.GetValueFromByte(_userParameterBytes[4], 3));
                    Input04PulseCatchEnableMask = (TrueFalseEnum)(OperatingOverBytes.GetValueFromByte(_userParameterBytes[4], 4));
                    Input05PulseCatchEnableMask = (TrueFalseEnum)(OperatingOverBytes.GetValueFromByte(_userParameterBytes[4], 5));
                    Input06PulseCatchEnableMask = (TrueFalseEnum)(OperatingOverBytes.GetValueFromByte(_userParameterBytes[4], 6));
                    Input07PulseCatchEnableMask = (TrueFalseEnum)(OperatingOverBytes.GetValueFromByte(_userParameterBytes[4], 7));
                    // The raw byte is assigned with no range check, so 0 can be stored even though
                    // the declared range starts at 1.
                    PulseCatchElongationTime = _userParameterBytes[5];
                    // [06] - Period Measurement
                    PeriodMeasurementEnableMask = (TrueFalseEnum)(OperatingOverBytes.GetValueFromByte(_userParameterBytes[6], 0));
                }
            }
        }
        /// <summary>
        /// Carried in byte 1, and packed and unpacked with the same arguments 0 and 2.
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
        /// The range 2 to 255 fits byte 3. A larger value would lose its high bits in the getter's
        /// cast, so 258 would become 2.
        /// </summary>
        [RangeIntVerifier("InputFilterTimeConstant", 2, 255)]
        public int InputFilterTimeConstant { get; set; }
        public Enums.TrueFalseEnum Input00PulseCatchEnableMask { get; set; }
        public Enums.TrueFalseEnum Input01PulseCatchEnableMask { get; set; }
        public Enums.TrueFalseEnum Input02PulseCatchEnableMask { get; set; }
        public Enums.TrueFalseEnum Input03PulseCatchEnableMask { get; set; }
        public Enums.TrueFalseEnum Input04PulseCatchEnableMask { get; set; }
        public Enums.TrueFalseEnum Input05PulseCatchEnableMask { get; set; }
        public Enums.TrueFalseEnum Input06PulseCatchEnableMask { get; set; }
        public Enums.TrueFalseEnum Input07PulseCatchEnableMask { get; set; }
        /// <summary>
        /// The range 1 to 255 matches the single byte 5 this value is packed into.
        /// </summary>
        [RangeIntVerifier("PulseCatchElongationTime", 1, 255)]
        public int PulseCatchElongationTime { get; set; }
        /// <summary>
        /// Packed at bit argument 0 of byte 6, the last byte of the block.
        /// </summary>
        public Enums.TrueFalseEnum PeriodMeasurementEnableMask { get; set; }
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
