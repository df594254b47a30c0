/*
 * Converts between a ten-byte device user-parameter string and typed settings. Byte 1 holds a
 * temperature unit, an update time and an RTD curve, and bytes 2 to 9 each hold one channel's type
 * and filter. Reading UserParameter packs the current property values into a cached byte buffer
 * and turns it into the string form with ParameterHelper. Assigning UserParameter converts the
 * string back to bytes and unpacks the fields, but only when exactly ten bytes come out. The
 * buffer is shared by both directions, so bits the getter never writes, including all of byte 0,
 * keep whatever the last accepted string held.
 */
using CodeBase.DeviceBinding;
using _3S.ElreVia.Core.Objects;
using ImportExport.Attributes;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Utilities;
using _3S.ElreVia.Core;
namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Ponto
{
    /// <summary>
    /// Binds the user parameters of a device to properties of the
    /// protocol object.
    /// </summary>
    public class CommonPO1112DpParametersGridBinding : IDeviceBinding
    {
        #region private values

        /// <summary>
        /// Expected decoded length in bytes. Byte 0 is never written here, byte 1 holds the
        /// module-wide settings and bytes 2 to 9 hold channels 0 to 7. Strings that decode to any
        /// other length are not unpacked.
        /// </summary>
        private int _userParameterSize = 10;
        /// <summary>
        /// Cached string form. Every read of UserParameter overwrites it, so after a read it
        /// matches the packed buffer rather than the text last assigned.
        /// </summary>
        private string _userParameter;
        /// <summary>
        /// Working buffer used by both accessors. The getter changes it in place, so it is not
        /// rebuilt from scratch on each read.
        /// </summary>
        private byte[] _userParameterBytes;

        #endregion private values
        #region properties

        /// <summary>
        /// The typed properties below are the decoded view of this string. The getter and the
        /// setter must use identical byte indexes and position arguments for each field, or a round
        /// trip through the string will change values.
        /// </summary>
        [ParameterBind(0x50001, "userParameter")]   
        public string UserParameter   
        {   
            get   
            {
                // A null buffer, meaning nothing has been assigned yet, or one of the wrong
                // length, left by a rejected string, is replaced by ten zero bytes. Any bits not
                // written below then read as zero.
                if (_userParameterBytes == null || _userParameterBytes.Length != _userParameterSize)
                {
                    _userParameterBytes = new byte[_userParameterSize];
                }

                // The three module-wide settings share byte 1 at positions 0, 3 and 2. Other parts
                // of byte 1 are left as they are in the buffer.
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[1], 0, (int)this.TemperatureUnit);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[1], 3, (int)this.UpdateTime);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[1], 2, (int)this.RtdCurve);
                // Channel n goes in byte n + 2; for example, Channel3Type is written to byte 5
                // with positions 0 and 4. The matching filter is written to the same byte with
                // positions 5 and 6 further down.
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 0, 4, (int)this.Channel0Type);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 0, 4, (int)this.Channel1Type);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[4], 0, 4, (int)this.Channel2Type);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[5], 0, 4, (int)this.Channel3Type);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[6], 0, 4, (int)this.Channel4Type);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[7], 0, 4, (int)this.Channel5Type);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[8], 0, 4, (int)this.Channel6Type);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[9], 0, 4, (int)this.Channel7Type);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 5, 6, (int)this.Channel0Filter);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 5, 6, (int)this.Channel1Filter);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[4], 5, 6, (int)this.Channel2Filter);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[5], 5, 6, (int)this.Channel3Filter);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[6], 5, 6, (int)this.Channel4Filter);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[7], 5, 6, (int)this.Channel5Filter);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[8], 5, 6, (int)this.Channel6Filter);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[9], 5, 6, (int)this.Channel7Filter);

                // The assignment also refreshes _userParameter as a side effect of reading the
                // property.
                return _userParameter = ParameterHelper.ConvertByteArrayToStringParam(_userParameterBytes);
            }
            set   
            {
                // The raw text is stored even if it is rejected below. It is replaced by the
                // repacked string on the next read.
                _userParameter = value;
                _userParameterBytes = ParameterHelper.ConvertStringParamToByteArray(_userParameter);
                // For any length other than ten, every typed property keeps its previous value.
                // The next read then packs those values into a fresh zeroed buffer, which drops
                // the rejected bytes.
                if (_userParameterBytes.Length == _userParameterSize)
                {
                    // Casting an int to an enum does not check it against the defined members. A
                    // bit pattern with no matching member is therefore kept as that number.
                    this.TemperatureUnit = (TemperatureUnitCompactEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[1], 0);
                    this.UpdateTime = (UpdateTimeEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[1], 3);
                    this.RtdCurve = (RtdCurveEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[1], 2);
                    this.Channel0Type = (ChannelTypeEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 0, 4);
                    this.Channel1Type = (ChannelTypeEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 0, 4);
                    this.Channel2Type = (ChannelTypeEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[4], 0, 4);
                    this.Channel3Type = (ChannelTypeEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[5], 0, 4);
                    this.Channel4Type = (ChannelTypeEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[6], 0, 4);
                    this.Channel5Type = (ChannelTypeEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[7], 0, 4);
                    this.Channel6Type = (ChannelTypeEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[8], 0, 4);
                    this.Channel7Type = (ChannelTypeEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[9], 0, 4);
                    this.Channel0Filter = (ChannelFilterEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 5, 6);
                    this.Channel1Filter = (ChannelFilterEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 5, 6);
                    this.Channel2Filter = (ChannelFilterEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[4], 5, 6);
                    this.Channel3Filter = (ChannelFilterEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[5], 5, 6);
                    this.Channel4Filter = (ChannelFilterEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[6], 5, 6);
                    this.Channel5Filter = (ChannelFilterEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[7], 5, 6);
                    this.Channel6Filter = (ChannelFilterEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[8], 5, 6);
                    this.Channel7Filter = (ChannelFilterEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[9], 5, 6);
                }

            }
        }

        /// <summary>
        /// These are plain auto-properties. Changing one does not touch the byte buffer, and the
        /// change only shows in the string on the next read of UserParameter.
        /// </summary>
        [Exportable]
        public TemperatureUnitCompactEnum TemperatureUnit { get; set; }

        [Exportable]
        public UpdateTimeEnum UpdateTime { get; set; }

        [Exportable]
        public RtdCurveEnum RtdCurve { get; set; }

        [Exportable]
        public ChannelTypeEnum Channel0Type { get; set; }

        [Exportable]
        public ChannelFilterEnum Channel0Filter { get; set; }

        [Exportable]
        public ChannelTypeEnum Channel1Type { get; set; }

        [Exportable]
        public ChannelFilterEnum Channel1Filter { get; set; }

        [Exportable]
        public ChannelTypeEnum Channel2Type { get; set; }

        [Exportable]
        public ChannelFilterEnum Channel2Filter { get; set; }

        [Exportable]
        public ChannelTypeEnum Channel3Type { get; set; }

        [Exportable]
        public ChannelFilterEnum Channel3Filter { get; set; }

        [Exportable]
        public ChannelTypeEnum Channel4Type { get; set; }

        [Exportable]
        public ChannelFilterEnum Channel4Filter { get; set; }

        [Exportable]
        public ChannelTypeEnum Channel5Type { get; set; }

        [Exportable]
        public ChannelFilterEnum Channel5Filter { get; set; }

        [Exportable]
        public ChannelTypeEnum Channel6Type { get; set; }

        [Exportable]
        public ChannelFilterEnum Channel6Filter { get; set; }

        [Exportable]
        public ChannelTypeEnum Channel7Type { get; set; }

        [Exportable]
        public ChannelFilterEnum Channel7Filter { get; set; }

        #endregion properties

        /// <summary>
        /// The setter is private, so SetDeviceBinding is the only way to assign this.
        /// </summary>
        public IMetaObject MetaObject   
        {   
            get;   
            private set;   
        }   
        /// <summary>
        /// Stores the argument as given, with no check, so a null argument leaves MetaObject null.
        /// </summary>
        public void SetDeviceBinding(IMetaObject metaObject)   
        {   
            this.MetaObject = metaObject;   
        }
    }
}
