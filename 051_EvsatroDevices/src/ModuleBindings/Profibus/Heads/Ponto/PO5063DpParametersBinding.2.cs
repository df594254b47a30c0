/*
 * Converts the Ponto head's user parameter string into six typed, exportable settings and back,
 * for blocks of 5 or 8 bytes. The string is parsed into a byte array that is kept between calls.
 * Reading the string repacks the typed settings into the third-last and second-last bytes and
 * reconverts the whole array, so the other bytes keep what the last valid parse held. Each device
 * id gets a grid binding on this class and a second binding on the common head parameters.
 */
using CodeBase.DeviceBinding;
using ImportExport.Attributes;
using Evsatro.Devices.Configurations.Helpers;
using _3S.ElreVia.Core.Objects;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Utilities;

namespace Evsatro.Devices.ModuleBindings.Profibus.Heads.Ponto
{
    /// <summary>
    /// Subclasses supply only UserParameterSize; every byte offset below is counted from the end of
    /// the array.
    /// </summary>
    public abstract class CommonPO506xDpParametersGridBinding : IDeviceBinding
    {
        #region Machine Generated Code

        private string _userParameter;
        private byte[] _userParameterBytes;
        public abstract int UserParameterSize { get; }
        [ParameterBind(327680, "userPrmData/userParameter")]
        public string UserParameter
        {
            get
            {
                // A missing or wrongly sized array is replaced by zeros, which also drops bytes
                // left by a setter call whose string had the wrong length.
                if (_userParameterBytes == null || _userParameterBytes.Length != UserParameterSize)
                {
                    _userParameterBytes = new byte[UserParameterSize];
                }
                // With size 5 the settings land in bytes 2 and 3, and with size 8 in bytes 5 and
                // 6; the last byte is never written here.
                var lastHexaByte = _userParameterBytes.Length - 1;
                // SystemPowerUp uses the overload taking 0 and 1, while the four flags below take
                // the single positions 5, 4, 6 and 7 of the same byte.
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[lastHexaByte - 2], 0, 1, (int)SystemPowerUp);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[lastHexaByte - 2], 5, (int)StatusDiagnose);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[lastHexaByte - 2], 4, (int)OutputDisablingPermission);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[lastHexaByte - 2], 6, (int)ManualSwitchOverOnlyRedundant);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[lastHexaByte - 2], 7, (int)ChannelDiagnostic);
                // These writes must match the setter's reads position for position, or a value
                // will not survive a round trip through the string.
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[lastHexaByte - 1], 0, 7, (int)MasterFaultSustainTime);


                return _userParameter = ParameterHelper.ConvertByteArrayToStringParam(_userParameterBytes);
            }
            set
            {
                _userParameter = value;
                _userParameterBytes = ParameterHelper.ConvertStringParamToByteArray(_userParameter);

                // When the parsed length differs from UserParameterSize, the typed properties keep
                // their old values, and the next getter call throws away the parsed bytes.
                if (_userParameterBytes.Length == UserParameterSize)
                {
                    var lastHexaByte = _userParameterBytes.Length - 1;
                    SystemPowerUp = (SystemPowerUp)OperatingOverBytes.GetValueFromByte(_userParameterBytes[lastHexaByte - 2], 0, 1);
                    StatusDiagnose = (EnableDisableOppositeLogic)OperatingOverBytes.GetValueFromByte(_userParameterBytes[lastHexaByte - 2], 5);
                    OutputDisablingPermission = (EnableDisableEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[lastHexaByte - 2], 4);
                    ManualSwitchOverOnlyRedundant = (EnableDisableEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[lastHexaByte - 2], 6);
                    ChannelDiagnostic = (EnableDisableOppositeLogic)OperatingOverBytes.GetValueFromByte(_userParameterBytes[lastHexaByte - 2], 7);
                    MasterFaultSustainTime = (MasterFaultSustainTime)OperatingOverBytes.GetValueFromByte(_userParameterBytes[lastHexaByte - 1], 0, 7);
                }
            }
        }

        [Exportable] public SystemPowerUp SystemPowerUp { get; set; }

        [Exportable] public EnableDisableOppositeLogic StatusDiagnose { get; set; }

        [Exportable] public EnableDisableEnum OutputDisablingPermission { get; set; }

        [Exportable] public EnableDisableEnum ManualSwitchOverOnlyRedundant { get; set; }

        [Exportable] public EnableDisableOppositeLogic ChannelDiagnostic { get; set; }

        [Exportable] public MasterFaultSustainTime MasterFaultSustainTime { get; set; }

        #endregion

        #region IDeviceBinding Members

        public IMetaObject MetaObject { get; private set; }

        public void SetDeviceBinding(IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }

        #endregion
    }

    [DeviceBind("059A 5063", "")]
    [ConnectorBind("Common.DP")]
    [DeviceExportable("PO5063_DpParametersGrid")]
    public class PO5063DpParametersGridBinding : CommonPO506xDpParametersGridBinding
    {
        /// <summary>
        /// Five-byte block; PO5064 and PO5065 below use eight, with the same layout counted from
        /// the end.
        /// </summary>
        public override int UserParameterSize => 5;
    }

    [DeviceBind("0BAF 5064", "")]
    [ConnectorBind("Common.DP")]
    [DeviceExportable("PO5064_DpParametersGrid")]
    public class PO5064DpParametersGridBinding : CommonPO506xDpParametersGridBinding
    {
        public override int UserParameterSize => 8;
    }

    /// <summary>
    /// Same device id and connector as the grid binding above, adding the common head parameters.
    /// </summary>
    [DeviceBind("059A 5063", "")]
    [ConnectorBind("Common.DP")]
    [DeviceExportable("PO5063_DpParameters")]
    public class PO5063DpParametersBinding : CommonProfibusHeadsDpParametersBinding
    {
    }

    [DeviceBind("0BAF 5064", "")]
    [ConnectorBind("Common.DP")]
    [DeviceExportable("PO5064_DpParameters")]
    public class PO5064DpParametersBinding : CommonProfibusHeadsDpParametersBinding
    {
    }

    [DeviceBind("0BB0 5065", "")]
    [ConnectorBind("Common.DP")]
    [DeviceExportable("PO5065_DpParametersGrid")]
    public class PO5065DpParametersGridBinding : CommonPO506xDpParametersGridBinding
    {
        public override int UserParameterSize => 8;
    }

    [DeviceBind("0BB0 5065", "")]
    [ConnectorBind("Common.DP")]
    [DeviceExportable("PO5065_DpParameters")]
    public class PO5065DpParametersBinding : CommonProfibusHeadsDpParametersBinding
    {
    }
}
