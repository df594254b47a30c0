/*
 * Converts between a ten-byte device user-parameter string and typed settings: an update time in
 * byte 1, and a reduced channel type plus a filter for each of eight channels in bytes 2 to 9. The
 * getter packs the current property values into a cached buffer and converts it to the string form
 * with ParameterHelper. The setter converts a string back to bytes and unpacks it only when the
 * result is exactly ten bytes long. The getter writes into the same buffer the setter filled, so
 * byte 0 and any bits of bytes 1 to 9 not covered by a field keep their values from the last
 * accepted string.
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
    public class CommonPO1113DpParametersGridBinding : IDeviceBinding
    {
        #region private values

        /// <summary>
        /// Expected decoded length in bytes. Only byte 1 and bytes 2 to 9 are mapped to properties
        /// here.
        /// </summary>
        private int _userParameterSize = 10;
        /// <summary>
        /// Cached string form. Every read of UserParameter overwrites it with the repacked value.
        /// </summary>
        private string _userParameter;
        /// <summary>
        /// Working buffer used by both accessors. The getter changes it in place.
        /// </summary>
        private byte[] _userParameterBytes;

        #endregion private values
        #region properties

        /// <summary>
        /// Each field below must be packed and unpacked with the same byte index and position
        /// arguments, or reading the string back after assigning it will alter settings.
        /// </summary>
        [ParameterBind(0x50001, "userParameter")]   
        public string UserParameter   
        {   
            get   
            {
                // A null buffer (before any assignment) or one of the wrong length (after a
                // rejected string) becomes ten zero bytes. Unwritten bits then read as zero.
                if (_userParameterBytes == null || _userParameterBytes.Length != _userParameterSize)
                {
                    _userParameterBytes = new byte[_userParameterSize];
                }

                // Only the update time lives in byte 1, at position 3. Other parts of byte 1 pass
                // through untouched from whatever the buffer already held.
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[1], 3, (int)this.UpdateTime);
                // The channel type uses positions 0 and 3 here, not 0 and 4, matching the reduced
                // enum. Channel n sits in byte n + 2, so Channel6Type goes to byte 8.
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 0, 3, (int)this.Channel0Type);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 0, 3, (int)this.Channel1Type);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[4], 0, 3, (int)this.Channel2Type);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[5], 0, 3, (int)this.Channel3Type);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[6], 0, 3, (int)this.Channel4Type);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[7], 0, 3, (int)this.Channel5Type);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[8], 0, 3, (int)this.Channel6Type);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[9], 0, 3, (int)this.Channel7Type);
                // The filter shares its channel's byte, using positions 5 and 6.
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 5, 6, (int)this.Channel0Filter);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 5, 6, (int)this.Channel1Filter);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[4], 5, 6, (int)this.Channel2Filter);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[5], 5, 6, (int)this.Channel3Filter);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[6], 5, 6, (int)this.Channel4Filter);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[7], 5, 6, (int)this.Channel5Filter);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[8], 5, 6, (int)this.Channel6Filter);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[9], 5, 6, (int)this.Channel7Filter);

                // Reading the property also updates _userParameter.
                return _userParameter = ParameterHelper.ConvertByteArrayToStringParam(_userParameterBytes);
            }
            set   
            {
                // The text is kept even when rejected below, until the next read replaces it.
                _userParameter = value;
                _userParameterBytes = ParameterHelper.ConvertStringParamToByteArray(_userParameter);
                // For any other length, no property changes, and the next read rebuilds a zeroed
                // buffer from the existing values.
                if (_userParameterBytes.Length == _userParameterSize)
                {
                    this.UpdateTime = (UpdateTimeEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[1], 3);
                    // The cast does not validate the number against ChannelTypeEnumReduced, so
                    // undefined values are kept as numbers.
                    this.Channel0Type = (ChannelTypeEnumReduced)OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 0, 3);
                    this.Channel1Type = (ChannelTypeEnumReduced)OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 0, 3);
                    this.Channel2Type = (ChannelTypeEnumReduced)OperatingOverBytes.GetValueFromByte(_userParameterBytes[4], 0, 3);
                    this.Channel3Type = (ChannelTypeEnumReduced)OperatingOverBytes.GetValueFromByte(_userParameterBytes[5], 0, 3);
                    this.Channel4Type = (ChannelTypeEnumReduced)OperatingOverBytes.GetValueFromByte(_userParameterBytes[6], 0, 3);
                    this.Channel5Type = (ChannelTypeEnumReduced)OperatingOverBytes.GetValueFromByte(_userParameterBytes[7], 0, 3);
                    this.Channel6Type = (ChannelTypeEnumReduced)OperatingOverBytes.GetValueFromByte(_userParameterBytes[8], 0, 3);
                    this.Channel7Type = (ChannelTypeEnumReduced)OperatingOverBytes.GetValueFromByte(_userParameterBytes[9], 0, 3);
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
        /// These are plain auto-properties. An edit only reaches the string the next time
        /// UserParameter is read.
        /// </summary>
        [Exportable]
        public UpdateTimeEnum UpdateTime { get; set; }

        /// <summary>
        /// Channel types use the reduced enum, which pairs with the 0 and 3 position arguments
        /// above.
        /// </summary>
        [Exportable]
        public ChannelTypeEnumReduced Channel0Type { get; set; }

        [Exportable]
        public ChannelFilterEnum Channel0Filter { get; set; }

        [Exportable]
        public ChannelTypeEnumReduced Channel1Type { get; set; }

        [Exportable]
        public ChannelFilterEnum Channel1Filter { get; set; }

        [Exportable]
        public ChannelTypeEnumReduced Channel2Type { get; set; }

        [Exportable]
        public ChannelFilterEnum Channel2Filter { get; set; }

        [Exportable]
        public ChannelTypeEnumReduced Channel3Type { get; set; }

        [Exportable]
        public ChannelFilterEnum Channel3Filter { get; set; }

        [Exportable]
        public ChannelTypeEnumReduced Channel4Type { get; set; }

        [Exportable]
        public ChannelFilterEnum Channel4Filter { get; set; }

        [Exportable]
        public ChannelTypeEnumReduced Channel5Type { get; set; }

        [Exportable]
        public ChannelFilterEnum Channel5Filter { get; set; }

        [Exportable]
        public ChannelTypeEnumReduced Channel6Type { get; set; }

        [Exportable]
        public ChannelFilterEnum Channel6Filter { get; set; }

        [Exportable]
        public ChannelTypeEnumReduced Channel7Type { get; set; }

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
        /// Stores the given meta object with no validation.
        /// </summary>
        public void SetDeviceBinding(IMetaObject metaObject)   
        {   
            this.MetaObject = metaObject;   
        }
    }
}
