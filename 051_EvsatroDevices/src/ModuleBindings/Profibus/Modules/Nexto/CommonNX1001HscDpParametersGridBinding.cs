/*
 * Maps an eight-byte user parameter, exchanged as a string through the bound parameter, onto typed
 * properties: an operating mode, sixteen filter flags, a filter time constant, eight pulse catch
 * flags, an elongation time and a period measurement flag. Reading UserParameter packs the current
 * property values into the cached byte array and converts that array to a string. Assigning
 * UserParameter converts the string back to bytes and unpacks them into the properties, but only
 * when exactly eight bytes result. Both directions share the same cached array, so anything the
 * getter does not write, such as byte 0, keeps what the last accepted string carried.
 * SetDeviceBinding only stores the meta object it is given.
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
    /// Each property below sits at a fixed byte of the parameter block, and each flag also at a
    /// fixed bit position argument within that byte. The getter and the setter must use the same
    /// offsets for every field.
    /// </summary>
    public class CommonNX1001HscDpParametersGridBinding : IDeviceBinding
    {
        #region Property definition
        /// <summary>
        /// Expected length of the block. The getter's reallocation check and the setter's
        /// acceptance check both compare against it, so a string that decodes to any other length
        /// never reaches the properties.
        /// </summary>
        private int _userParameterSize = 8;
        /// <summary>
        /// Holds the last string assigned or produced. The getter overwrites it on every read, so
        /// it is a cache and never the source of the values.
        /// </summary>
        private string _userParameter;
        /// <summary>
        /// Working bytes shared by both accessors. The setter replaces this array with whatever the
        /// string decodes to, even when the length is wrong. The getter then throws that array away
        /// and starts from a zeroed one.
        /// </summary>
        private byte[] _userParameterBytes;
        /// <summary>
        /// The attribute ties this string to parameter 327681, named userParameter.
        /// </summary>
        [ParameterBind(327681L, "userParameter")]
        public string UserParameter
        {
            // Builds the string from the properties: it makes sure an eight-byte buffer exists,
            // writes each field at its offset, then converts and caches the result.
            get
            {
                // The buffer is replaced when it is null, because nothing has been assigned yet,
                // or when it has the wrong length after a rejected assignment. A valid buffer is
                // reused, so byte 0 keeps the value it had when last parsed.
                if (_userParameterBytes == null || _userParameterBytes.Length != _userParameterSize)
                {
                    // A fresh array is all zeros, so on the first read every byte not written
                    // below, such as byte 0, is sent as zero.
                    _userParameterBytes = new byte[_userParameterSize];
                }

                // [00:01] - Operating Mode
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[1], 0, 2, (int)OperatingMode);
                // [02:02] - Digital Input With Filter
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 0, (int)Input00FilterEnableMask);
                // Bit position arguments 0 to 7 in byte 2 follow input numbers 00 to 07 in order.
                // Changing one index here needs the same change in the setter.
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 1, (int)Input01FilterEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 2, (int)Input02FilterEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 3, (int)Input03FilterEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 4, (int)Input04FilterEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 5, (int)Input05FilterEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 6, (int)Input06FilterEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 7, (int)Input07FilterEnableMask);
                // Byte 3 holds the second group of inputs, 10 to 17, at bit position arguments 0
                // to 7 in the same order.
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 0, (int)Input10FilterEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 1, (int)Input11FilterEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 2, (int)Input12FilterEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 3, (int)Input13FilterEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 4, (int)Input14FilterEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 5, (int)Input15FilterEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 6, (int)Input16FilterEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 7, (int)Input17FilterEnableMask);
                // [04:04] - Input Filter
                _userParameterBytes[4] = (byte)InputFilterTimeConstant;
                // [05:06] - Pulse Catch
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[5], 0, (int)Input00PulseCatchEnableMask);
                // Byte 5 holds pulse catch flags for inputs 00 to 07 only, one per bit position
                // argument 0 to 7. There are no pulse catch properties for inputs 10 to 17.
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[5], 1, (int)Input01PulseCatchEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[5], 2, (int)Input02PulseCatchEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[5], 3, (int)Input03PulseCatchEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[5], 4, (int)Input04PulseCatchEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[5], 5, (int)Input05PulseCatchEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[5], 6, (int)Input06PulseCatchEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[5], 7, (int)Input07PulseCatchEnableMask);
                // The elongation time fills byte 6 whole. The byte cast keeps only the low eight
                // bits in an unchecked context, so 257 would go out as 1.
                _userParameterBytes[6] = (byte)PulseCatchElongationTime;
                // [07] - Period Measurement
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[7], 0, (int)PeriodMeasurementEnableMask);
                // This single step stores the converted string in the cache and also returns it.
                return _userParameter = ParameterHelper.ConvertByteArrayToStringParam(_userParameterBytes);
            }
            // Parses a string into the properties. The string itself is stored even when its
            // decoded length is rejected.
            set
            {
                _userParameter = value;
                // The shared buffer is replaced before the length check. A rejected string
                // therefore still discards the previous bytes, and the next read starts from
                // zeros.
                _userParameterBytes = ParameterHelper.ConvertStringParamToByteArray(_userParameter);
                // Only an exact eight-byte decode updates the properties. Any other length leaves
                // every property at its previous value, and no error is raised.
                if (_userParameterBytes.Length == _userParameterSize)
                {
                    // [00:01] - Operating Mode
                    OperatingMode = (OperatingModeEnum)(OperatingOverBytes.GetValueFromByte(_userParameterBytes[1], 0, 2));
                    // [02:02] - Digital Input With Filter
                    Input00FilterEnableMask = (TrueFalseEnum)(OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 0));
                    // The enum casts do not check for a defined member, so a value with no named
                    // member is stored as is.
                    Input01FilterEnableMask = (TrueFalseEnum)(OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 1));
                    Input02FilterEnableMask = (TrueFalseEnum)(OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 2));
                    Input03FilterEnableMask = (TrueFalseEnum)(OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 3));
                    Input04FilterEnableMask = (TrueFalseEnum)(OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 4));
                    Input05FilterEnableMask = (TrueFalseEnum)(OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 5));
                    Input06FilterEnableMask = (TrueFalseEnum)(OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 6));
                    Input07FilterEnableMask = (TrueFalseEnum)(OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 7));
                    Input10FilterEnableMask = (TrueFalseEnum)(OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 0));
                    Input11FilterEnableMask = (TrueFalseEnum)(OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 1));
                    Input12FilterEnableMask = (TrueFalseEnum)(OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 2));
                    Input13FilterEnableMask = (TrueFalseEnum)(OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 3));
                    Input14FilterEnableMask = (TrueFalseEnum)(OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 4));
                    Input15FilterEnableMask = (TrueFalseEnum)(OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 5));
                    Input16FilterEnableMask = (TrueFalseEnum)(OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 6));
                    Input17FilterEnableMask = (TrueFalseEnum)(OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 7));
                    // [04:04] - Input Filter
                    InputFilterTimeConstant = _userParameterBytes[4];
                    // [05:06] - Pulse Catch
                    Input00PulseCatchEnableMask = (TrueFalseEnum)(OperatingOverBytes.GetValueFromByte(_userParameterBytes[5], 0));
                    // These offsets mirror the getter: byte 5 at bit arguments 0 to 7 for pulse
                    // catch, byte 6 whole for the elongation time, and byte 7 at bit argument 0
                    // for period measurement. A layout change must be made in both accessors.
                    Input01PulseCatchEnableMask = (TrueFalseEnum)(OperatingOverBytes.GetValueFromByte(_userParameterBytes[5], 1));
                    Input02PulseCatchEnableMask = (TrueFalseEnum)(OperatingOverBytes.GetValueFromByte(_userParameterBytes[5], 2));
                    Input03PulseCatchEnableMask = (TrueFalseEnum)(OperatingOverBytes.GetValueFromByte(_userParameterBytes[5], 3));
                    Input04PulseCatchEnableMask = (TrueFalseEnum)(OperatingOverBytes.GetValueFromByte(_userParameterBytes[5], 4));
                    Input05PulseCatchEnableMask = (TrueFalseEnum)(OperatingOverBytes.GetValueFromByte(_userParameterBytes[5], 5));
                    Input06PulseCatchEnableMask = (TrueFalseEnum)(OperatingOverBytes.GetValueFromByte(_userParameterBytes[5], 6));
                    Input07PulseCatchEnableMask = (TrueFalseEnum)(OperatingOverBytes.GetValueFromByte(_userParameterBytes[5], 7));
                    // The raw byte is assigned with no range check, so any value from 0 to 255 can
                    // land here.
                    PulseCatchElongationTime = _userParameterBytes[6];
                    // [07] - Period Measurement
                    PeriodMeasurementEnableMask = (TrueFalseEnum)(OperatingOverBytes.GetValueFromByte(_userParameterBytes[7], 0));
                }
            }
        }
        /// <summary>
        /// Carried in byte 1, and written and read with the same arguments 0 and 2 in both
        /// accessors.
        /// </summary>
        public Enums.OperatingModeEnum OperatingMode { get; set; }
        /// <summary>
        /// The sixteen filter flags map to byte 2 for inputs 00 to 07 and to byte 3 for inputs 10
        /// to 17, one bit argument each.
        /// </summary>
        public Enums.TrueFalseEnum Input00FilterEnableMask { get; set; }
        public Enums.TrueFalseEnum Input01FilterEnableMask { get; set; }
        public Enums.TrueFalseEnum Input02FilterEnableMask { get; set; }
        public Enums.TrueFalseEnum Input03FilterEnableMask { get; set; }
        public Enums.TrueFalseEnum Input04FilterEnableMask { get; set; }
        public Enums.TrueFalseEnum Input05FilterEnableMask { get; set; }
        public Enums.TrueFalseEnum Input06FilterEnableMask { get; set; }
        public Enums.TrueFalseEnum Input07FilterEnableMask { get; set; }
        public Enums.TrueFalseEnum Input10FilterEnableMask { get; set; }
        public Enums.TrueFalseEnum Input11FilterEnableMask { get; set; }
        public Enums.TrueFalseEnum Input12FilterEnableMask { get; set; }
        public Enums.TrueFalseEnum Input13FilterEnableMask { get; set; }
        public Enums.TrueFalseEnum Input14FilterEnableMask { get; set; }
        public Enums.TrueFalseEnum Input15FilterEnableMask { get; set; }
        public Enums.TrueFalseEnum Input16FilterEnableMask { get; set; }
        public Enums.TrueFalseEnum Input17FilterEnableMask { get; set; }
        /// <summary>
        /// The range 2 to 255 fits the single byte 4 this value is packed into. The getter's byte
        /// cast would keep only the low eight bits of anything larger, so 258 would be written as
        /// 2.
        /// </summary>
        [RangeIntVerifier("InputFilterTimeConstant", 2, 255)]
        public int InputFilterTimeConstant { get; set; }
        /// <summary>
        /// Pulse catch flags exist for inputs 00 to 07 only, and all of them sit in byte 5.
        /// </summary>
        public Enums.TrueFalseEnum Input00PulseCatchEnableMask { get; set; }
        public Enums.TrueFalseEnum Input01PulseCatchEnableMask { get; set; }
        public Enums.TrueFalseEnum Input02PulseCatchEnableMask { get; set; }
        public Enums.TrueFalseEnum Input03PulseCatchEnableMask { get; set; }
        public Enums.TrueFalseEnum Input04PulseCatchEnableMask { get; set; }
        public Enums.TrueFalseEnum Input05PulseCatchEnableMask { get; set; }
        public Enums.TrueFalseEnum Input06PulseCatchEnableMask { get; set; }
        public Enums.TrueFalseEnum Input07PulseCatchEnableMask { get; set; }
        /// <summary>
        /// The range 1 to 255 matches the single byte 6 this value is packed into.
        /// </summary>
        [RangeIntVerifier("PulseCatchElongationTime", 1, 255)]
        public int PulseCatchElongationTime { get; set; }
        /// <summary>
        /// Packed at bit argument 0 of byte 7, the last byte of the block.
        /// </summary>
        public Enums.TrueFalseEnum PeriodMeasurementEnableMask { get; set; }
        /// <summary>
        /// Set only through SetDeviceBinding. Neither parameter accessor reads it.
        /// </summary>
        public IMetaObject MetaObject { get; private set; }

        /// <summary>
        /// Stores the given meta object and does nothing else. Passing null leaves MetaObject null.
        /// </summary>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }
        #endregion
    }
}
