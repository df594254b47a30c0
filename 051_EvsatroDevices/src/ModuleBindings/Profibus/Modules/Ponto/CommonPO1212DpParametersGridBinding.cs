/*
 * Converts a ten-byte user-parameter block, held as a string in the bound userParameter parameter,
 * to and from typed settings: three module-wide settings, plus a type and a filter for each of
 * eight channels. Reading UserParameter packs the current property values into a shared byte
 * buffer and returns the buffer as a string. Assigning UserParameter converts the string back to
 * bytes and, only when exactly ten arrive, unpacks them into the properties. The string, the
 * buffer and the properties are shared state that only these two accessors keep in step.
 * SetDeviceBinding only records the meta object.
 */
using _3S.ElreVia.Core.Objects;
using CodeBase.DeviceBinding;
using ImportExport.Attributes;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Utilities;

namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Ponto
{
    public class CommonPO1212DpParametersGridBinding : IDeviceBinding
    {
        /// <summary>
        /// Expected block length. The getter allocates a buffer of this size, and the setter
        /// decodes only input that converts to exactly this many bytes.
        /// </summary>
        private int _userParameterSize = 10;

        /// <summary>
        /// Last string read or assigned. Every read overwrites it with a freshly packed string, so
        /// an assigned value is not handed back unchanged.
        /// </summary>
        private string _userParameter;
        /// <summary>
        /// Working buffer shared by both accessors. Byte 0, and any bits the getter does not write,
        /// keep what the last ten-byte assignment contained, or zero in a newly allocated buffer.
        /// </summary>
        private byte[] _userParameterBytes;

        /// <summary>
        /// The parameter binding reads and writes this string form, and the typed properties below
        /// are the editable view of it.
        /// </summary>
        [ParameterBind(327681L, "userParameter")]
        public string UserParameter
        {
            get
            {
                // The buffer is reallocated only when none exists or the last assignment left a
                // different length. For example, after a four-byte string is assigned, the next
                // read starts from ten zero bytes; a matching buffer is reused instead.
                if (_userParameterBytes == null || _userParameterBytes.Length != _userParameterSize)
                {
                    _userParameterBytes = new byte[_userParameterSize];
                }

                // Byte 1 holds the module-wide settings: the temperature unit at position 0, the
                // RTD curve at position 2 and the filter across positions 3 to 4, as the call
                // arguments give them.
                _userParameterBytes[1].SetValueToByte(0, (int)TemperatureUnit);
                _userParameterBytes[1].SetValueToByte(3, 4, (int)Filter);
                _userParameterBytes[1].SetValueToByte(2, (int)RtdCurve);

                // Bytes 2 to 9 each belong to one channel in order, so channel n uses byte n + 2.
                // Each channel type goes in the 0 to 4 range of its byte.
                _userParameterBytes[2].SetValueToByte(0, 4, (int)Channel0Type);
                _userParameterBytes[3].SetValueToByte(0, 4, (int)Channel1Type);
                _userParameterBytes[4].SetValueToByte(0, 4, (int)Channel2Type);
                _userParameterBytes[5].SetValueToByte(0, 4, (int)Channel3Type);
                _userParameterBytes[6].SetValueToByte(0, 4, (int)Channel4Type);
                _userParameterBytes[7].SetValueToByte(0, 4, (int)Channel5Type);
                _userParameterBytes[8].SetValueToByte(0, 4, (int)Channel6Type);
                _userParameterBytes[9].SetValueToByte(0, 4, (int)Channel7Type);

                // Each channel filter shares the same channel byte but uses the 5 to 6 range,
                // which lies outside the type range.
                _userParameterBytes[2].SetValueToByte(5, 6, (int)Channel0Filter);
                _userParameterBytes[3].SetValueToByte(5, 6, (int)Channel1Filter);
                _userParameterBytes[4].SetValueToByte(5, 6, (int)Channel2Filter);
                _userParameterBytes[5].SetValueToByte(5, 6, (int)Channel3Filter);
                _userParameterBytes[6].SetValueToByte(5, 6, (int)Channel4Filter);
                _userParameterBytes[7].SetValueToByte(5, 6, (int)Channel5Filter);
                _userParameterBytes[8].SetValueToByte(5, 6, (int)Channel6Filter);
                _userParameterBytes[9].SetValueToByte(5, 6, (int)Channel7Filter);

                // The packed buffer is converted to its string form and cached in _userParameter
                // before it is returned.
                return _userParameter = _userParameterBytes.ConvertByteArrayToStringParam();
            }
            set
            {
                // The raw string is stored even if it has the wrong length, but the next read
                // replaces it with a string packed from the properties.
                _userParameter = value;
                _userParameterBytes = _userParameter.ConvertStringParamToByteArray();
                // Input of any other length is not decoded, so all nineteen properties keep their
                // previous values. For example, a nine-byte string is left in the buffer, and the
                // next read discards it.
                if (_userParameterBytes.Length == _userParameterSize)
                {
                    // Decoding reads the same positions the getter writes. Extracted numbers are
                    // cast straight to the enums, so a bit pattern with no named member is kept as
                    // its plain numeric value.
                    TemperatureUnit = (TemperatureUnitCompactEnum)_userParameterBytes[1].GetValueFromByte(0);
                    Filter = (FilterEnumMixed)_userParameterBytes[1].GetValueFromByte(3, 4);
                    RtdCurve = (RtdCurveEnum)_userParameterBytes[1].GetValueFromByte(2);
                    Channel0Type = (ChannelTypeEnum)_userParameterBytes[2].GetValueFromByte(0, 4);
                    Channel1Type = (ChannelTypeEnum)_userParameterBytes[3].GetValueFromByte(0, 4);
                    Channel2Type = (ChannelTypeEnum)_userParameterBytes[4].GetValueFromByte(0, 4);
                    Channel3Type = (ChannelTypeEnum)_userParameterBytes[5].GetValueFromByte(0, 4);
                    Channel4Type = (ChannelTypeEnum)_userParameterBytes[6].GetValueFromByte(0, 4);
                    Channel5Type = (ChannelTypeEnum)_userParameterBytes[7].GetValueFromByte(0, 4);
                    Channel6Type = (ChannelTypeEnum)_userParameterBytes[8].GetValueFromByte(0, 4);
                    Channel7Type = (ChannelTypeEnum)_userParameterBytes[9].GetValueFromByte(0, 4);

                    // Filters come from the 5 to 6 range of the same channel bytes 2 to 9 that
                    // hold the types.
                    Channel0Filter = (ChannelFilterEnum)_userParameterBytes[2].GetValueFromByte(5, 6);
                    Channel1Filter = (ChannelFilterEnum)_userParameterBytes[3].GetValueFromByte(5, 6);
                    Channel2Filter = (ChannelFilterEnum)_userParameterBytes[4].GetValueFromByte(5, 6);
                    Channel3Filter = (ChannelFilterEnum)_userParameterBytes[5].GetValueFromByte(5, 6);
                    Channel4Filter = (ChannelFilterEnum)_userParameterBytes[6].GetValueFromByte(5, 6);
                    Channel5Filter = (ChannelFilterEnum)_userParameterBytes[7].GetValueFromByte(5, 6);
                    Channel6Filter = (ChannelFilterEnum)_userParameterBytes[8].GetValueFromByte(5, 6);
                    Channel7Filter = (ChannelFilterEnum)_userParameterBytes[9].GetValueFromByte(5, 6);
                }
            }
        }

        /// <summary>
        /// These nineteen properties are the decoded view of the block. A change to any of them
        /// reaches the string only when UserParameter is next read.
        /// </summary>
        [Exportable]
        public TemperatureUnitCompactEnum TemperatureUnit { get; set; }

        [Exportable]
        public FilterEnumMixed Filter { get; set; }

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

        /// <summary>
        /// Set only through SetDeviceBinding; nothing else in this class reads it.
        /// </summary>
        public IMetaObject MetaObject { get; private set; }

        /// <summary>
        /// Only stores the object and does not touch the buffer, so binding and parameter decoding
        /// do not depend on each other's order.
        /// </summary>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }
    }
}
