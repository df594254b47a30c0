/*
 * Maps one exportable setting, AutoTesting, to and from a one-byte user parameter string. The
 * getter writes the setting at position 6 of byte 0 in the cached byte array and returns the
 * string made from that array. The setter decodes a string and updates AutoTesting only when
 * exactly one byte results. The other positions of the byte keep whatever the last one-byte string
 * carried.
 */
namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Ponto
{
	using _3S.ElreVia.Core.Objects;
	using CodeBase.DeviceBinding;
	using Evsatro.Devices.ModuleBindings.Enums;
	using Evsatro.Utilities;
	using Evsatro.Devices.Configurations.Helpers;
	using ImportExport.Attributes;

	/// <summary>
	/// Class implements reading and writing of parameters for the module
	/// </summary>
	public class CommonPO1006DpParametersGridBinding : IDeviceBinding
	{
		#region Fields

		private string _userParameter;
		private byte[] _userParameterBytes;
		private int _userParameterSize = 1;

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets User Parameters
		/// </summary>
        [ParameterBind(327681L, "userParameter")]
		public string UserParameter
		{
			get
			{
				// A missing array, or one left at the wrong length by a rejected set, is replaced
				// by a single zero byte before the setting is written.
				if(_userParameterBytes == null || _userParameterBytes.Length != _userParameterSize)
				{
					_userParameterBytes = new byte[_userParameterSize];
				}

				OperatingOverBytes.SetValueToByte(ref _userParameterBytes[0], 6, (int)AutoTesting);

				return _userParameter = ParameterHelper.ConvertByteArrayToStringParam(_userParameterBytes);
			}
			set
			{
				_userParameter = value;

				_userParameterBytes = ParameterHelper.ConvertStringParamToByteArray(_userParameter);

				// A string that decodes to any other length leaves AutoTesting unchanged; the next
				// get then encodes afresh.
				if(_userParameterBytes.Length == _userParameterSize)
				{
					AutoTesting = (EnableDisableEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[0], 6);
				}
			}
		}

		/// <summary>
		/// Gets or sets configurating input channel self-test
		/// </summary>
        [Exportable]
        public EnableDisableEnum AutoTesting { get; set; }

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
