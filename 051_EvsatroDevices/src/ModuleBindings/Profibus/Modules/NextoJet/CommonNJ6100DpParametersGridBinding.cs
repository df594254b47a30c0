/*
 * Maps the NJ6100 module's five-byte user parameter string to four exportable type settings and
 * back. The setter parses the string into a byte array and decodes bytes 1 to 4, but only when the
 * array has exactly five bytes. The getter packs the four settings back into those bytes and
 * reconverts the array. Byte 0 is never written here, so it keeps what the last valid parse held,
 * or zero after a reset.
 */
using CodeBase.DeviceBinding;
using _3S.ElreVia.Core.Objects;
using ImportExport.Attributes;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Utilities;

namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.NextoJet
{
    public class CommonNJ6100DpParametersGridBinding : IDeviceBinding
    {
        #region Machine Generated Code


        private string _userParameter;

        private byte[] _userParameterBytes;
        /// <summary>
        /// Fixed at 5; both the getter's reset and the setter's length check compare against it.
        /// </summary>
        private int _userParameterSize = 5;
        [ParameterBind(327681, "userParameter")]
        public string UserParameter
        {
            get
            {
                // A wrongly sized array, such as one left by a setter given a string of another
                // length, is replaced by zeros, and any parsed byte 0 is lost.
                if (_userParameterBytes == null || _userParameterBytes.Length != _userParameterSize)
                {
                    _userParameterBytes = new byte[_userParameterSize];
                }
                // Each setting uses the overload taking 0 and 3 in its own byte, Input00Type in
                // byte 1 through Input03Type in byte 4, matching the setter's reads.
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[1], 0, 3, (int)Input00Type);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 0, 3, (int)Input01Type);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 0, 3, (int)Input02Type);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[4], 0, 3, (int)Input03Type);
                return _userParameter = ParameterHelper.ConvertByteArrayToStringParam(_userParameterBytes);
            }
            set
            {
                _userParameter = value;
                _userParameterBytes = ParameterHelper.ConvertStringParamToByteArray(_userParameter);

                if (_userParameterBytes.Length == _userParameterSize)
                {
                    Input00Type = (OutputTypeEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[1], 0, 3);
                    Input01Type = (OutputTypeEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 0, 3);
                    Input02Type = (OutputTypeEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 0, 3);
                    Input03Type = (OutputTypeEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[4], 0, 3);
                }
            }
        }

        [Exportable] public OutputTypeEnum Input00Type { get; set; }

        [Exportable] public OutputTypeEnum Input01Type { get; set; }

        [Exportable] public OutputTypeEnum Input02Type { get; set; }

        [Exportable] public OutputTypeEnum Input03Type { get; set; }

        #endregion

        #region IDeviceBinding Members

        public IMetaObject MetaObject { get; private set; }

        public void SetDeviceBinding(IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }

        #endregion
    }

}
