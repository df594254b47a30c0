/*
 * Maps two enable/disable settings to and from a one-byte user parameter string.
 * InputChannelAutoTest sits at position 6 of byte 0 and ExternalDcPowerSupplyDiag at position 7.
 * The getter writes both into the cached bytes and returns the string. The setter reads both back
 * only when the decoded string is exactly one byte long.
 */
namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Ponto
{
	using _3S.ElreVia.Core.Objects;
	using CodeBase.DeviceBinding;
	using Evsatro.Devices.ModuleBindings.Enums;
	using Evsatro.Utilities;
	using Evsatro.Devices.Configurations.Helpers;
	using ImportExport.Attributes;

	public class CommonPO100xVdcOptoDpParametersGridBinding : IDeviceBinding
	{
		#region Fields

		private string _userParameter;
		private byte[] _userParameterBytes;
		private int _userParameterSize = 1;

		#endregion

		#region Properties

        [ParameterBind(327681L, "userParameter")]
		public string UserParameter
		{
			get
			{
				// A null array, or one of the wrong length left by a rejected set, is replaced by
				// a single zero byte.
				if(_userParameterBytes == null || _userParameterBytes.Length != _userParameterSize)
				{
					_userParameterBytes = new byte[_userParameterSize];
				}

				// The two flags share byte 0. Positions 0 to 5 are never written, so they keep
				// what the last one-byte string carried.
				OperatingOverBytes.SetValueToByte(ref _userParameterBytes[0], 6, (int)InputChannelAutoTest);
				OperatingOverBytes.SetValueToByte(ref _userParameterBytes[0], 7, (int)ExternalDcPowerSupplyDiag);

				return _userParameter = ParameterHelper.ConvertByteArrayToStringParam(_userParameterBytes);
			}
			set
			{
				_userParameter = value;
				_userParameterBytes = ParameterHelper.ConvertStringParamToByteArray(_userParameter);

				// For any other length both properties keep their old values.
				if(_userParameterBytes.Length == _userParameterSize)
				{
					InputChannelAutoTest = (EnableDisableEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[0], 6);
					ExternalDcPowerSupplyDiag = (EnableDisableEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[0], 7);
				}
			}
		}

        [Exportable]
        public EnableDisableEnum InputChannelAutoTest { get; set; }

        [Exportable]
        public EnableDisableEnum ExternalDcPowerSupplyDiag { get; set; }

        public IMetaObject MetaObject { get; private set; }

		#endregion Properties

		#region Methods

		public void SetDeviceBinding(IMetaObject metaObject)
		{
			MetaObject = metaObject;
		}

		#endregion Methods
	}
}
