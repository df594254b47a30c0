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
	public class CommonPO1010DpParametersGridBinding : IDeviceBinding
	{
		#region Fields

		private string _userParameter;
		private byte[] _userParameterBytes;
		/// <summary>
		/// Two bytes are used, but only bits 0-2 of byte 1 are mapped. Byte 0 passes through
		/// unchanged when the length matches.
		/// </summary>
		private int _userParameterSize = 2;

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
				if(_userParameterBytes == null || _userParameterBytes.Length != _userParameterSize)
				{
					_userParameterBytes = new byte[_userParameterSize];
				}

				// The 3-bit field holds filter values 0 to 7. Higher bits of the enum value would
				// not fit the field.
				OperatingOverBytes.SetValueToByte(ref _userParameterBytes[1], 0, 2, (int)ModuleFilter);

				return _userParameter = ParameterHelper.ConvertByteArrayToStringParam(_userParameterBytes);
			}
			set
			{
				_userParameter = value;

				_userParameterBytes = ParameterHelper.ConvertStringParamToByteArray(_userParameter);

				// A string that does not decode to exactly 2 bytes leaves ModuleFilter unchanged.
				// The next read replaces byte 0 with zero.
				if(_userParameterBytes.Length == _userParameterSize)
				{
					ModuleFilter = (ModuleFilter)OperatingOverBytes.GetValueFromByte(_userParameterBytes[1], 0, 2);
				}
			}
		}

		/// <summary>
		/// Gets or sets verifying the correct input filter module according to the configuration
		/// </summary>
        [Exportable]
        public ModuleFilter ModuleFilter { get; set; }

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
