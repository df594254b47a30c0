/*
 * Converts a ten-byte user-parameter string to and from a type and a filter setting for each of
 * eight channels. Reading UserParameter packs each channel's settings into its own byte of a
 * shared buffer and returns the buffer as a string. Assigning UserParameter unpacks input that
 * converts to exactly ten bytes back into the properties. The getter never writes bytes 0 and 1,
 * so their contents carry over only from the last valid assignment, or stay zero in a fresh
 * buffer. SetDeviceBinding only records the meta object.
 */
using _3S.ElreVia.Core.Objects;
using CodeBase.DeviceBinding;
using ImportExport.Attributes;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Utilities;

namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Ponto
{
    public class CommonPO1213DpParametersGridBinding : IDeviceBinding
    {
        /// <summary>
        /// Required block length. It sizes the buffer the getter allocates and is the only input
        /// length the setter decodes.
        /// </summary>
        private int _userParameterSize = 10;

        /// <summary>
        /// Every read overwrites this with the packed result, so an assigned string is not returned
        /// as it was given.
        /// </summary>
        private string _userParameter;
        /// <summary>
        /// Buffer shared by both accessors. Bytes 0 and 1, and bits outside the packed ranges, keep
        /// the last ten-byte assignment's contents.
        /// </summary>
        private byte[] _userParameterBytes;

        [ParameterBind(327681L, "userParameter")]
        public string UserParameter
        {
            get
            {
                // A missing buffer or one of the wrong length is replaced by ten zero bytes;
                // otherwise the existing buffer is reused and its unpacked bits survive.
                if (_userParameterBytes == null || _userParameterBytes.Length != _userParameterSize)
                {
                    _userParameterBytes = new byte[_userParameterSize];
                }

                // Channel n uses byte n + 2, with its type in the 0 to 3 range. This range is
                // narrower than the one ChannelTypeEnum-based layouts use, to match the reduced
                // type enum.
                _userParameterBytes[2].SetValueToByte(0, 3, (int)Channel0Type);
                _userParameterBytes[3].SetValueToByte(0, 3, (int)Channel1Type);
                _userParameterBytes[4].SetValueToByte(0, 3, (int)Channel2Type);
                _userParameterBytes[5].SetValueToByte(0, 3, (int)Channel3Type);
                _userParameterBytes[6].SetValueToByte(0, 3, (int)Channel4Type);
                _userParameterBytes[7].SetValueToByte(0, 3, (int)Channel5Type);
                _userParameterBytes[8].SetValueToByte(0, 3, (int)Channel6Type);
                _userParameterBytes[9].SetValueToByte(0, 3, (int)Channel7Type);

                // Filters share each channel byte in the 5 to 6 range, which does not overlap the
                // type range.
                _userParameterBytes[2].SetValueToByte(5, 6, (int)Channel0Filter);
                _userParameterBytes[3].SetValueToByte(5, 6, (int)Channel1Filter);
                _userParameterBytes[4].SetValueToByte(5, 6, (int)Channel2Filter);
                _userParameterBytes[5].SetValueToByte(5, 6, (int)Channel3Filter);
                _userParameterBytes[6].SetValueToByte(5, 6, (int)Channel4Filter);
                _userParameterBytes[7].SetValueToByte(5, 6, (int)Channel5Filter);
                _userParameterBytes[8].SetValueToByte(5, 6, (int)Channel6Filter);
                _userParameterBytes[9].SetValueToByte(5, 6, (int)Channel7Filter);

                // The packed buffer is converted to its string form and cached before it is
                // returned.
                return _userParameter = _userParameterBytes.ConvertByteArrayToStringParam();
            }
            set
            {
                // The raw value is kept even when its length is wrong, until the next read
                // replaces it.
                _userParameter = value;
                _userParameterBytes = _userParameter.ConvertStringParamToByteArray();
                // Input of any other length is not decoded, so all sixteen properties stay as they
                // were. For example, a twelve-byte string is ignored, and the next read rebuilds a
                // ten-byte buffer.
                if (_userParameterBytes.Length == _userParameterSize)
                {
                    // The 0 to 3 range of bytes 2 to 9 is cast straight to the reduced type enum.
                    // Values with no named member are kept as their numeric value.
                    Channel0Type = (ChannelTypeEnumReduced)_userParameterBytes[2].GetValueFromByte(0, 3);
                    Channel1Type = (ChannelTypeEnumReduced)_userParameterBytes[3].GetValueFromByte(0, 3);
                    Channel2Type = (ChannelTypeEnumReduced)_userParameterBytes[4].GetValueFromByte(0, 3);
                    Channel3Type = (ChannelTypeEnumReduced)_userParameterBytes[5].GetValueFromByte(0, 3);
                    Channel4Type = (ChannelTypeEnumReduced)_userParameterBytes[6].GetValueFromByte(0, 3);
                    Channel5Type = (ChannelTypeEnumReduced)_userParameterBytes[7].GetValueFromByte(0, 3);
                    Channel6Type = (ChannelTypeEnumReduced)_userParameterBytes[8].GetValueFromByte(0, 3);
                    Channel7Type = (ChannelTypeEnumReduced)_userParameterBytes[9].GetValueFromByte(0, 3);

                    // Filters are read from the same channel bytes as the types, in the 5 to 6
                    // range.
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
        /// Decoded view of the block. Changes here reach the string only when UserParameter is read
        /// again.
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

        public IMetaObject MetaObject { get; private set; }

        /// <summary>
        /// Only records the meta object; the parameter buffer is untouched.
        /// </summary>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }
    }
}
