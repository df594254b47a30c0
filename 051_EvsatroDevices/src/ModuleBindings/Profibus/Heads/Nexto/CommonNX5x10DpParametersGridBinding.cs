/*
 * Packs a set of head options into the user parameter string of a Profibus head and unpacks them
 * again. The options are protected properties, and derived grid bindings choose which of them to
 * make public and exportable. Reading UserParameter writes those properties into bytes 5 and 6 of
 * an eight-byte buffer and converts the buffer to a string. Assigning it parses the string back
 * into the buffer and, only when exactly eight bytes result, sets the properties from the same bit
 * positions. Bytes the options do not cover keep whatever the last assigned string held, because
 * the buffer is reused between calls.
 */
using CodeBase.DeviceBinding;
using ImportExport.Attributes;
using System;
using _3S.ElreVia.Core.Objects;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Utilities;

namespace Evsatro.Devices.ModuleBindings.Profibus.Heads.Nexto
{
    public abstract class CommonNX5x10DpParametersGridBinding : IDeviceBinding
    {
        private string _userParameter;

        /// <summary>
        /// Kept between calls so that bytes 0-4 and 7 from an assigned string survive the next read
        /// of UserParameter.
        /// </summary>
        private byte[] _userParameterBytes;

        /// <summary>
        /// Expected length of the user parameter buffer; any other length is replaced on read and
        /// ignored on write.
        /// </summary>
        private readonly int _userParameterSize = 8;

        //Byte[5]
        protected HotSwapModesEnumProfibus HotSwapMode { get; set; }

        protected EnabledDisabledEnum ConsistsOnlyDeclaredModule { get; set; }

        protected EnabledDisabledEnum StatusDiagnose { get; set; }

        protected EnabledDisabledEnum ManualSwitchOverOnlyRedundant { get; set; }

        protected EnabledDisabledEnum ChannelDiagnostic { get; set; }

        //Byte[6]
        protected BackplaneRackEnum BackplaneRack { get; set; }

        [ParameterBind(0x00050000, "userPrmData/userParameter")]
        public string UserParameter
        {
            get
            {
                // A missing or wrongly sized buffer is swapped for a new zeroed one, so in that
                // case every byte not packed below comes out as zero.
                if (_userParameterBytes == null || _userParameterBytes.Length != _userParameterSize)
                {
                    _userParameterBytes = new byte[_userParameterSize];
                }

                // Each option is written at the same positions the setter reads it from, which
                // lets a string round-trip through get and set unchanged.
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[5], 0, 1, (int)HotSwapMode);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[5], 2, (int)ConsistsOnlyDeclaredModule);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[5], 5, (int)StatusDiagnose);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[5], 6, (int)ManualSwitchOverOnlyRedundant);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[5], 7, (int)ChannelDiagnostic);

                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[6], 0, 1, (int)BackplaneRack);
                // The string produced is also cached in _userParameter before it is returned.
                return _userParameter = ParameterHelper.ConvertByteArrayToStringParam(_userParameterBytes);
            }
            set
            {
                _userParameter = value;
                // The parsed bytes replace the buffer even when their length is wrong; the next
                // read then discards them and starts again from zeros.
                _userParameterBytes = ParameterHelper.ConvertStringParamToByteArray(_userParameter);
                // With any length other than eight, the properties keep their previous values and
                // only the buffer changes.
                if (_userParameterBytes.Length == _userParameterSize)
                {
                    //Inverse of the operations above. But reuse the enum values.
                    HotSwapMode = (HotSwapModesEnumProfibus)OperatingOverBytes.GetValueFromByte(_userParameterBytes[5], 0, 1);
                    ConsistsOnlyDeclaredModule = (EnabledDisabledEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[5], 2);
                    StatusDiagnose = (EnabledDisabledEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[5], 5);
                    ManualSwitchOverOnlyRedundant = (EnabledDisabledEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[5], 6);
                    ChannelDiagnostic = (EnabledDisabledEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[5], 7);

                    //Byte[6]
                    BackplaneRack = (BackplaneRackEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[6], 0, 1);
                }
            }
        }

        /// <summary>
        /// Null until SetDeviceBinding is called.
        /// </summary>
        public IMetaObject MetaObject { get; private set; }

        public void SetDeviceBinding(IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }
    }
}
