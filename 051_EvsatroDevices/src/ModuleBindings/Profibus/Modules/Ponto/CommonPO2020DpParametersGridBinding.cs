/*
 * Maps a one-byte user-parameter string to a single on/off diagnostic setting. The setting is
 * packed when UserParameter is read, and unpacked when an assigned string converts to exactly one
 * byte. SetDeviceBinding just stores the meta object.
 */
using _3S.ElreVia.Core.Objects;
using CodeBase.DeviceBinding;
using ImportExport.Attributes;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Utilities;

namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Ponto
{
    public class CommonPO2020DpParametersGridBinding : IDeviceBinding
    {
        /// <summary>
        /// Both accessors compare the buffer and the decoded input against this one-byte length.
        /// </summary>
        private int _userParameterSize = 1;

        private string _userParameter;
        private byte[] _userParameterBytes;

        [ParameterBind(327681L, "userParameter")]
        public string UserParameter
        {
            get
            {
                if (_userParameterBytes == null || _userParameterBytes.Length != _userParameterSize)
                {
                    _userParameterBytes = new byte[_userParameterSize];
                }

                // Only position 7 is written, so the other bits of byte 0 keep the last assigned
                // value, or zero in a fresh buffer.
                _userParameterBytes[0].SetValueToByte(7, (int)DiagnosticEnabling);

                return _userParameter = _userParameterBytes.ConvertByteArrayToStringParam();
            }
            set
            {
                _userParameter = value;
                _userParameterBytes = _userParameter.ConvertStringParamToByteArray();
                // Input of any other length is not decoded and DiagnosticEnabling keeps its
                // previous value. The next read then starts from a new zero byte.
                if (_userParameterBytes.Length == _userParameterSize)
                {
                    DiagnosticEnabling = (OnOffEnum)_userParameterBytes[0].GetValueFromByte(7);
                }
            }
        }

        [Exportable]
        public OnOffEnum DiagnosticEnabling { get; set; }

        public IMetaObject MetaObject { get; private set; }

        public void SetDeviceBinding(IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }
    }
}
