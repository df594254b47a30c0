/*
 * Keeps a five-byte user parameter, exposed as a string under parameter id 0x50001, in sync with
 * four exported input type properties. Reading UserParameter writes each property into its own
 * byte (1 to 4), then converts the array to a string. Writing it converts the string back and
 * decodes bytes 1 to 4 into the properties, but only when the result is five bytes long. Byte 0 is
 * never written by this class, so it carries whatever the last accepted string held.
 */
using Evsatro.Devices.Configurations.Helpers;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using CodeBase.DeviceBinding;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Utilities;
using ImportExport.Attributes;
using _3S.ElreVia;

namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Nexto
{
    public class CommonNX6100DpParametersGridBinding : IDeviceBinding
    {
        private string _userParameter;
        private byte[] _userParameterBytes;
        /// <summary>
        /// Five bytes: byte 0, then one byte per input, from Input00Type in byte 1 through
        /// Input03Type in byte 4.
        /// </summary>
        private int _userParameterSize = 5;

        [ParameterBind(0x50001, "userParameter")]
        public string UserParameter
        {
            get
            {
                // Reallocating zeroes every byte, so byte 0 survives only when the stored array
                // already has five bytes.
                if (_userParameterBytes == null || _userParameterBytes.Length != _userParameterSize)
                    _userParameterBytes = new byte[_userParameterSize];

                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[1], 0, 3, (int)Input00Type);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 0, 3, (int)Input01Type);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 0, 3, (int)Input02Type);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[4], 0, 3, (int)Input03Type);

                _userParameter = ParameterHelper.ConvertByteArrayToStringParam(_userParameterBytes);
                return _userParameter;
            }
            set
            {
                _userParameter = value;
                _userParameterBytes = ParameterHelper.ConvertStringParamToByteArray(_userParameter);

                // A string of any other length leaves the four properties unchanged, and the next
                // get starts from a fresh zeroed array.
                if (_userParameterBytes.Length == _userParameterSize)
                {
                    Input00Type = (OutputTypeEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[1], 0, 3);
                    Input01Type = (OutputTypeEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 0, 3);
                    Input02Type = (OutputTypeEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 0, 3);
                    Input03Type = (OutputTypeEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[4], 0, 3);
                }
            }
        }

        [Exportable]
        public OutputTypeEnum Input00Type { get; set; }

        [Exportable]
        public OutputTypeEnum Input01Type { get; set; }

        [Exportable]
        public OutputTypeEnum Input02Type { get; set; }

        [Exportable]
        public OutputTypeEnum Input03Type { get; set; }

        #region IDeviceBinding Members

        public IMetaObject MetaObject { get; private set; }

        /// <summary>
        /// Only stores the object; nothing in this class reads it.
        /// </summary>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }

        #endregion
    }
}
