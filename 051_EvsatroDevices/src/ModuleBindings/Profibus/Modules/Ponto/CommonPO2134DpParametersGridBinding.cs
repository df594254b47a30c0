/*
 * Converts between a 6-byte DP user parameter string and four channel type settings. Each setting
 * is stored as a whole byte at indexes 2 to 5, and bytes 0 and 1 are unused. Reading UserParameter
 * writes the properties into a cached buffer and returns it as a string. Writing it decodes the
 * string and refreshes the properties only when the result is 6 bytes long.
 */
using _3S.ElreVia.Core.Objects;
using CodeBase.DeviceBinding;
using ImportExport.Attributes;
using System;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Utilities;

namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Ponto
{
    public class CommonPO2134DpParametersGridBinding : IDeviceBinding
    {
        private string _userParameter;
        private byte[] _userParameterBytes;

        /// <summary>
        /// userParameter - DP User Parameter Data
        /// Length 6 - Byte
        /// 0-not used
        /// 1-not used
        /// 2-channel 0 (Byte)
        /// 3-channel 1 (Byte)
        /// 4-channel 2 (Byte)
        /// 5-channel 3 (Byte)
        /// </summary>
        [ParameterBind(327681L, "userParameter")]
        public string UserParameter
        {
            get
            {
                //init userParameterBytes array (if is null or corruptly)
                if (_userParameterBytes == null || _userParameterBytes.Length != _userParameterSize)
                {
                    // After this reset the unused bytes 0 and 1 start at 0 and stay there.
                    _userParameterBytes = new byte[_userParameterSize];
                }

                // Casting the enum to byte keeps only its low 8 bits, so a member must lie between
                // 0 and 255 to survive a round trip.
                _userParameterBytes[2] = (byte)Channel0Type;
                _userParameterBytes[3] = (byte)Channel1Type;
                _userParameterBytes[4] = (byte)Channel2Type;
                _userParameterBytes[5] = (byte)Channel3Type;

                return _userParameter = ParameterHelper.ConvertByteArrayToStringParam(_userParameterBytes);
            }
            set
            {
                _userParameter = value;
                _userParameterBytes = ParameterHelper.ConvertStringParamToByteArray(_userParameter);

                // For any other length the channel properties keep their old values, yet the
                // string and buffer are still replaced.
                if (_userParameterBytes.Length == _userParameterSize)
                {
                    // The cast from byte does not check that the value is a defined
                    // ChannelTypeHartEnum member, so an unknown byte becomes an unnamed enum value
                    // rather than an error.
                    Channel0Type = (ChannelTypeHartEnum)_userParameterBytes[2];
                    Channel1Type = (ChannelTypeHartEnum)_userParameterBytes[3];
                    Channel2Type = (ChannelTypeHartEnum)_userParameterBytes[4];
                    Channel3Type = (ChannelTypeHartEnum)_userParameterBytes[5];
                }
            }
        }

        [Exportable]
        public ChannelTypeHartEnum Channel0Type { get; set; }
        [Exportable]
        public ChannelTypeHartEnum Channel1Type { get; set; }
        [Exportable]
        public ChannelTypeHartEnum Channel2Type { get; set; }
        [Exportable]
        public ChannelTypeHartEnum Channel3Type { get; set; }

        private int _userParameterSize = 6;

        public IMetaObject MetaObject { get; private set; }
        public void SetDeviceBinding(IMetaObject metaObject) { MetaObject = metaObject; }
    }
}
