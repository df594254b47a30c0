/*
 * Converts between a ten-byte device user-parameter string and a type and filter for each of eight
 * channels, with channel n in byte n + 2. The getter packs the properties into a cached buffer and
 * converts it to the string form with ParameterHelper. The setter converts a string back and
 * unpacks it only if exactly ten bytes result. No module-wide setting is mapped, so the getter
 * never writes bytes 0 and 1. Those bytes keep what the last accepted string held, or stay zero
 * after a fresh buffer is created.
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
    public class CommonPO1114DpParametersGridBinding : IDeviceBinding
    {
        #region private values

        /// <summary>
        /// Expected decoded length in bytes. Only bytes 2 to 9 are mapped to properties here.
        /// </summary>
        private int _userParameterSize = 10;
        /// <summary>
        /// Cached string form. It is overwritten with the repacked value on each read of
        /// UserParameter.
        /// </summary>
        private string _userParameter;
        /// <summary>
        /// Working buffer shared by the getter and the setter. The getter writes into it in place,
        /// so unmapped bytes survive a round trip.
        /// </summary>
        private byte[] _userParameterBytes;

        #endregion private values
        #region properties

        /// <summary>
        /// The getter and the setter must use the same byte index and position arguments for every
        /// channel field to keep values stable across a round trip.
        /// </summary>
        [ParameterBind(0x50001, "userParameter")]   
        public string UserParameter   
        {   
            get   
            {
                // A null or wrong-length buffer is replaced with ten zero bytes. In that case
                // bytes 0 and 1 of the result are zero.
                if (_userParameterBytes == null || _userParameterBytes.Length != _userParameterSize)
                {
                    _userParameterBytes = new byte[_userParameterSize];
                }

                // The type uses positions 0 and 3 of the channel's byte. For example, Channel2Type
                // is written to byte 4.
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 0, 3, (int)this.Channel0Type);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 0, 3, (int)this.Channel1Type);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[4], 0, 3, (int)this.Channel2Type);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[5], 0, 3, (int)this.Channel3Type);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[6], 0, 3, (int)this.Channel4Type);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[7], 0, 3, (int)this.Channel5Type);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[8], 0, 3, (int)this.Channel6Type);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[9], 0, 3, (int)this.Channel7Type);
                // The filter goes into the same byte as its channel's type, with positions 5 and
                // 6.
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 5, 6, (int)this.Channel0Filter);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 5, 6, (int)this.Channel1Filter);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[4], 5, 6, (int)this.Channel2Filter);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[5], 5, 6, (int)this.Channel3Filter);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[6], 5, 6, (int)this.Channel4Filter);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[7], 5, 6, (int)this.Channel5Filter);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[8], 5, 6, (int)this.Channel6Filter);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[9], 5, 6, (int)this.Channel7Filter);

                // Reading the property refreshes _userParameter as well.
                return _userParameter = ParameterHelper.ConvertByteArrayToStringParam(_userParameterBytes);
            }
            set   
            {
                // The raw text is stored even if it is rejected below. The next read replaces it.
                _userParameter = value;
                _userParameterBytes = ParameterHelper.ConvertStringParamToByteArray(_userParameter);
                // For any length other than ten, all channel properties keep their previous
                // values. The next read packs them into a new zeroed buffer.
                if (_userParameterBytes.Length == _userParameterSize)
                {
                    // The HART input enums are cast without a range check, so a value with no
                    // defined member is kept as its number.
                    this.Channel0Type = (ChannelTypeHartInputEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 0, 3);
                    this.Channel1Type = (ChannelTypeHartInputEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 0, 3);
                    this.Channel2Type = (ChannelTypeHartInputEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[4], 0, 3);
                    this.Channel3Type = (ChannelTypeHartInputEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[5], 0, 3);
                    this.Channel4Type = (ChannelTypeHartInputEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[6], 0, 3);
                    this.Channel5Type = (ChannelTypeHartInputEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[7], 0, 3);
                    this.Channel6Type = (ChannelTypeHartInputEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[8], 0, 3);
                    this.Channel7Type = (ChannelTypeHartInputEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[9], 0, 3);
                    // The filter enum for these channels is also the HART input variant, decoded
                    // from positions 5 and 6.
                    this.Channel0Filter = (ChannelFilterHartInputEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 5, 6);
                    this.Channel1Filter = (ChannelFilterHartInputEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 5, 6);
                    this.Channel2Filter = (ChannelFilterHartInputEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[4], 5, 6);
                    this.Channel3Filter = (ChannelFilterHartInputEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[5], 5, 6);
                    this.Channel4Filter = (ChannelFilterHartInputEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[6], 5, 6);
                    this.Channel5Filter = (ChannelFilterHartInputEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[7], 5, 6);
                    this.Channel6Filter = (ChannelFilterHartInputEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[8], 5, 6);
                    this.Channel7Filter = (ChannelFilterHartInputEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[9], 5, 6);
                }

            }
        }

        /// <summary>
        /// These are plain auto-properties. Editing one changes the string only on the next read of
        /// UserParameter.
        /// </summary>
        [Exportable]
        public ChannelTypeHartInputEnum Channel0Type { get; set; }

        [Exportable]
        public ChannelFilterHartInputEnum Channel0Filter { get; set; }

        [Exportable]
        public ChannelTypeHartInputEnum Channel1Type { get; set; }

        [Exportable]
        public ChannelFilterHartInputEnum Channel1Filter { get; set; }

        [Exportable]
        public ChannelTypeHartInputEnum Channel2Type { get; set; }

        [Exportable]
        public ChannelFilterHartInputEnum Channel2Filter { get; set; }

        [Exportable]
        public ChannelTypeHartInputEnum Channel3Type { get; set; }

        [Exportable]
        public ChannelFilterHartInputEnum Channel3Filter { get; set; }

        [Exportable]
        public ChannelTypeHartInputEnum Channel4Type { get; set; }

        [Exportable]
        public ChannelFilterHartInputEnum Channel4Filter { get; set; }

        [Exportable]
        public ChannelTypeHartInputEnum Channel5Type { get; set; }

        [Exportable]
        public ChannelFilterHartInputEnum Channel5Filter { get; set; }

        [Exportable]
        public ChannelTypeHartInputEnum Channel6Type { get; set; }

        [Exportable]
        public ChannelFilterHartInputEnum Channel6Filter { get; set; }

        [Exportable]
        public ChannelTypeHartInputEnum Channel7Type { get; set; }

        [Exportable]
        public ChannelFilterHartInputEnum Channel7Filter { get; set; }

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
        /// Keeps the passed meta object exactly as given, including null.
        /// </summary>
        public void SetDeviceBinding(IMetaObject metaObject)   
        {   
            this.MetaObject = metaObject;   
        }
    }
}
