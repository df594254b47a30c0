/*
 * Converts between a 6-byte DP user parameter string and four channel type settings, one per byte
 * at indexes 2 to 5, each in a field passed to OperatingOverBytes. The getter writes the
 * properties into a cached buffer and returns its string form. The setter decodes the string and
 * updates the properties only when it yields exactly 6 bytes.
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
    public class CommonPO2132DpParametersGridBinding : IDeviceBinding
    {
        private string _userParameter;
        private byte[] _userParameterBytes;

        /// <summary>
        /// userParameter - DP User Parameter Data
        /// Length 6 - Byte
        /// 2-channel 0 type (3 bits)
        /// 3-channel 1 type (3 bits)
        /// 4-channel 2 type (3 bits)
        /// 5-channel 3 type (3 bits)
        /// </summary>
        [ParameterBind(327681L, "userParameter")]
        public string UserParameter
        {
            get
            {
                //init userParameterBytes array (if is null or corruptly)
                if (_userParameterBytes == null || _userParameterBytes.Length != _userParameterSize)
                {
                    // A null or wrong-sized buffer is replaced with zeros, so bytes 0 and 1, which
                    // are never written here, come out as 0.
                    _userParameterBytes = new byte[_userParameterSize];
                }

                // The arguments 0 and 3 select the three-bit field noted in the summary, and each
                // channel gets its own byte rather than sharing one.
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 0, 3, (int)Channel0Type);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 0, 3, (int)Channel1Type);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[4], 0, 3, (int)Channel2Type);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[5], 0, 3, (int)Channel3Type);

                return _userParameter = ParameterHelper.ConvertByteArrayToStringParam(_userParameterBytes);
            }
            set
            {
                _userParameter = value;
                _userParameterBytes = ParameterHelper.ConvertStringParamToByteArray(_userParameter);

                // Any other decoded length leaves the channel properties as they were, while
                // _userParameter and the buffer still take the new value; the next get then resets
                // the buffer to zeros.
                if (_userParameterBytes.Length == _userParameterSize)
                {
                    Channel0Type = (ChannelTypeEnumCompact)OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 0, 3);
                    Channel1Type = (ChannelTypeEnumCompact)OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 0, 3);
                    Channel2Type = (ChannelTypeEnumCompact)OperatingOverBytes.GetValueFromByte(_userParameterBytes[4], 0, 3);
                    Channel3Type = (ChannelTypeEnumCompact)OperatingOverBytes.GetValueFromByte(_userParameterBytes[5], 0, 3);
                }
            }
        }

        [Exportable]
        public ChannelTypeEnumCompact Channel0Type { get; set; }
        [Exportable]
        public ChannelTypeEnumCompact Channel1Type { get; set; }
        [Exportable]
        public ChannelTypeEnumCompact Channel2Type { get; set; }
        [Exportable]
        public ChannelTypeEnumCompact Channel3Type { get; set; }

        private int _userParameterSize = 6;

        public IMetaObject MetaObject { get; private set; }
        public void SetDeviceBinding(IMetaObject metaObject) { MetaObject = metaObject; }
    }
}
