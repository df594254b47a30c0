/*
 * Maps ExternalDcPowerSupplyDiag to and from a one-byte user parameter string, with the setting at
 * position 7 of byte 0. The getter writes it into the cached bytes and returns the resulting
 * string. The setter updates the property only when the decoded string is exactly one byte long.
 */
namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Ponto
{
	using _3S.ElreVia.Core.Objects;
	using CodeBase.DeviceBinding;
	using Evsatro.Devices.ModuleBindings.Enums;
	using Evsatro.Utilities;
	using Evsatro.Devices.Configurations.Helpers;
	using ImportExport.Attributes;

	public class CommonPO100xVacOptoDpParametersGridBinding : IDeviceBinding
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
				if(_userParameterBytes == null || _userParameterBytes.Length != _userParameterSize)
				{
					_userParameterBytes = new byte[_userParameterSize];
				}

				// Only position 7 is written, so positions 0 to 6 keep the values from the last
				// one-byte string that was set.
				OperatingOverBytes.SetValueToByte(ref _userParameterBytes[0], 7, (int)ExternalDcPowerSupplyDiag);

				return _userParameter = ParameterHelper.ConvertByteArrayToStringParam(_userParameterBytes);
			}
			set
			{
				_userParameter = value;
				_userParameterBytes = ParameterHelper.ConvertStringParamToByteArray(_userParameter);

				if(_userParameterBytes.Length == _userParameterSize)
				{
					// The cast performs no range check.
					ExternalDcPowerSupplyDiag = (EnableDisableEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[0], 7);
				}
			}
		}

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
