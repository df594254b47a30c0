/*
 * Packs the settings of four counters, with their inputs and outputs, into a ten-byte user
 * parameter and unpacks them again, exposing each setting as its own exportable property. Reading
 * UserParameter rebuilds the bytes from the current property values and turns them into the string
 * form through ParameterHelper. Writing it turns the string back into bytes and copies each field
 * into its property, but only when exactly ten bytes result. Both directions share one cached byte
 * array, so bits the getter never writes keep whatever the last ten-byte string carried. Getter
 * and setter use the same byte index and position arguments for every field, so a layout change
 * must be made in both.
 */
namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Ponto
{
	using _3S.ElreVia.Core.Objects;
	using CodeBase.DeviceBinding;
	using Evsatro.Devices.ModuleBindings.Enums;
	using CodeBase.Verifiers;
	using Evsatro.Utilities;
	using Evsatro.Devices.Configurations.Helpers;
	using ImportExport.Attributes;

	/// <summary>
	/// Byte 1 holds the counter choice for the four outputs. Bytes 2, 4, 6 and 8 each hold one
	/// counter's function, mode, filter and its after-maximum and after-minimum settings. Bytes 3,
	/// 5, 7 and 9 hold the matching input polarity, input function and output function.
	/// </summary>
	public class CommonHighSpeedCounterDpParametersGridBinding : IDeviceBinding
	{
		#region Fields

		/// <summary>
		/// Holds the string last returned by the getter or last passed to the setter, whichever
		/// came later.
		/// </summary>
		private string _userParameter;
		/// <summary>
		/// Shared by getter and setter. After a set whose string decodes to the wrong length, it
		/// keeps that length until the next get replaces it.
		/// </summary>
		private byte[] _userParameterBytes;
		/// <summary>
		/// Expected length of the byte form. A decoded string of any other length is never applied
		/// to the properties.
		/// </summary>
		private int _userParameterSize = 10;

		#endregion

		#region Properties

        /// <summary>
        /// Reading this property has side effects: it may replace the byte array, and it overwrites
        /// _userParameter with the freshly encoded string.
        /// </summary>
        [ParameterBind(327681L, "userParameter")]
		public string UserParameter
		{
			get
			{
				// A null array, or one left at the wrong length by a rejected set, is replaced
				// with a new zeroed ten-byte array, so the result then depends only on the
				// properties. For example, if the last set decoded to nine bytes, the next get
				// starts again from ten zero bytes.
				if(_userParameterBytes == null || _userParameterBytes.Length != _userParameterSize)
				{
					_userParameterBytes = new byte[_userParameterSize];
				}

				// Byte 0 is never written here, and in byte 1 only positions 4 to 7 are. Positions
				// 0 to 3 of byte 1 and all of byte 0 keep the values from the last ten-byte string
				// that was set, or zero in a fresh array.
				OperatingOverBytes.SetValueToByte(ref _userParameterBytes[1], 4, (int)CounterForOutputT0);
				OperatingOverBytes.SetValueToByte(ref _userParameterBytes[1], 5, (int)CounterForOutputT1);
				OperatingOverBytes.SetValueToByte(ref _userParameterBytes[1], 6, (int)CounterForOutputT2);
				OperatingOverBytes.SetValueToByte(ref _userParameterBytes[1], 7, (int)CounterForOutputT3);
				// Calls with a start and an end position, such as 0 and 1 here, cover fields wider
				// than one position. Calls with a single position carry one-position fields. Enum
				// values are passed as their underlying integers.
				OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 0, 1, (int)Counter0Function);
				OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 2, 3, (int)Counter0Mode);
				OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 4, 5, (int)Counter0Filter);
				OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 6, (int)Counter0AfterMaximumCount);
				OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 7, (int)Counter0AfterMinimumCount);
				// Polarity is a plain int rather than an enum, so it is passed without a cast.
				OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 0, InputI0Polarity);
				// Position 4 of this byte lies between the input function (1 to 3) and the output
				// function (5 to 7) and is never written. It therefore keeps its previously parsed
				// value; the same holds in bytes 5, 7 and 9.
				OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 1, 3, (int)InputI0Function);
				OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 5, 7, (int)OutputT0Function);
				// Counters 1 to 3 repeat counter 0's layout, moved two bytes further each time.
				// Counter n uses byte 2 + 2n for its counter fields and byte 3 + 2n for its input
				// and output fields; counter 2, for instance, uses bytes 6 and 7.
				OperatingOverBytes.SetValueToByte(ref _userParameterBytes[4], 0, 1, (int)Counter1Function);
				OperatingOverBytes.SetValueToByte(ref _userParameterBytes[4], 2, 3, (int)Counter1Mode);
				OperatingOverBytes.SetValueToByte(ref _userParameterBytes[4], 4, 5, (int)Counter1Filter);
				OperatingOverBytes.SetValueToByte(ref _userParameterBytes[4], 6, (int)Counter1AfterMaximumCount);
				OperatingOverBytes.SetValueToByte(ref _userParameterBytes[4], 7, (int)Counter1AfterMinimumCount);
				OperatingOverBytes.SetValueToByte(ref _userParameterBytes[5], 0, InputI1Polarity);
				OperatingOverBytes.SetValueToByte(ref _userParameterBytes[5], 1, 3, (int)InputI1Function);
				OperatingOverBytes.SetValueToByte(ref _userParameterBytes[5], 5, 7, (int)OutputT1Function);
				OperatingOverBytes.SetValueToByte(ref _userParameterBytes[6], 0, 1, (int)Counter2Function);
				OperatingOverBytes.SetValueToByte(ref _userParameterBytes[6], 2, 3, (int)Counter2Mode);
				OperatingOverBytes.SetValueToByte(ref _userParameterBytes[6], 4, 5, (int)Counter2Filter);
				OperatingOverBytes.SetValueToByte(ref _userParameterBytes[6], 6, (int)Counter2AfterMaximumCount);
				OperatingOverBytes.SetValueToByte(ref _userParameterBytes[6], 7, (int)Counter2AfterMinimumCount);
				OperatingOverBytes.SetValueToByte(ref _userParameterBytes[7], 0, InputI2Polarity);
				OperatingOverBytes.SetValueToByte(ref _userParameterBytes[7], 1, 3, (int)InputI2Function);
				OperatingOverBytes.SetValueToByte(ref _userParameterBytes[7], 5, 7, (int)OutputT2Function);
				OperatingOverBytes.SetValueToByte(ref _userParameterBytes[8], 0, 1, (int)Counter3Function);
				OperatingOverBytes.SetValueToByte(ref _userParameterBytes[8], 2, 3, (int)Counter3Mode);
				OperatingOverBytes.SetValueToByte(ref _userParameterBytes[8], 4, 5, (int)Counter3Filter);
				OperatingOverBytes.SetValueToByte(ref _userParameterBytes[8], 6, (int)Counter3AfterMaximumCount);
				OperatingOverBytes.SetValueToByte(ref _userParameterBytes[8], 7, (int)Counter3AfterMinimumCount);
				OperatingOverBytes.SetValueToByte(ref _userParameterBytes[9], 0, InputI3Polarity);
				OperatingOverBytes.SetValueToByte(ref _userParameterBytes[9], 1, 3, (int)InputI3Function);
				OperatingOverBytes.SetValueToByte(ref _userParameterBytes[9], 5, 7, (int)OutputT3Function);

				// The encoded string is stored in _userParameter as well as returned, so the field
				// matches the result of the latest read.
				return _userParameter = ParameterHelper.ConvertByteArrayToStringParam(_userParameterBytes);
			}
			set
			{
				// The raw string is stored before decoding, even when it later turns out to have
				// the wrong length.
				_userParameter = value;
				_userParameterBytes = ParameterHelper.ConvertStringParamToByteArray(_userParameter);

				// For any other length the setter returns without touching the properties. The
				// next get then discards these bytes and encodes afresh from the unchanged
				// properties.
				if(_userParameterBytes.Length == _userParameterSize)
				{
					// Each value is cast straight to its enum type with no range check, so a bit
					// pattern that matches no named member still ends up in the property.
					CounterForOutputT0 = (CounterForOutputT0T1)OperatingOverBytes.GetValueFromByte(_userParameterBytes[1], 4);
					CounterForOutputT1 = (CounterForOutputT0T1)OperatingOverBytes.GetValueFromByte(_userParameterBytes[1], 5);
					CounterForOutputT2 = (CounterForOutputT2T3)OperatingOverBytes.GetValueFromByte(_userParameterBytes[1], 6);
					CounterForOutputT3 = (CounterForOutputT2T3)OperatingOverBytes.GetValueFromByte(_userParameterBytes[1], 7);
					Counter0Function = (CounterFunction)OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 0, 1);
					Counter0Mode = (CounterMode)OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 2, 3);
					Counter0Filter = (CounterFilter)OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 4, 5);
					Counter0AfterMaximumCount = (CounterAfterMaximumCount)OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 6);
					Counter0AfterMinimumCount = (CounterAfterMinimumCount)OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 7);
					// The polarity is assigned exactly as read. The RangeIntVerifier on the
					// property is not applied on this path.
					InputI0Polarity = OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 0);
					InputI0Function = (InputFunction)OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 1, 3);
					OutputT0Function = (OutputFunction)OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 5, 7);
					Counter1Function = (CounterFunction)OperatingOverBytes.GetValueFromByte(_userParameterBytes[4], 0, 1);
					Counter1Mode = (CounterMode)OperatingOverBytes.GetValueFromByte(_userParameterBytes[4], 2, 3);
					Counter1Filter = (CounterFilter)OperatingOverBytes.GetValueFromByte(_userParameterBytes[4], 4, 5);
					Counter1AfterMaximumCount = (CounterAfterMaximumCount)OperatingOverBytes.GetValueFromByte(_userParameterBytes[4], 6);
					Counter1AfterMinimumCount = (CounterAfterMinimumCount)OperatingOverBytes.GetValueFromByte(_userParameterBytes[4], 7);
					InputI1Polarity = OperatingOverBytes.GetValueFromByte(_userParameterBytes[5], 0);
					InputI1Function = (InputFunction)OperatingOverBytes.GetValueFromByte(_userParameterBytes[5], 1, 3);
					OutputT1Function = (OutputFunction)OperatingOverBytes.GetValueFromByte(_userParameterBytes[5], 5, 7);
					Counter2Function = (CounterFunction)OperatingOverBytes.GetValueFromByte(_userParameterBytes[6], 0, 1);
					Counter2Mode = (CounterMode)OperatingOverBytes.GetValueFromByte(_userParameterBytes[6], 2, 3);
					Counter2Filter = (CounterFilter)OperatingOverBytes.GetValueFromByte(_userParameterBytes[6], 4, 5);
					Counter2AfterMaximumCount = (CounterAfterMaximumCount)OperatingOverBytes.GetValueFromByte(_userParameterBytes[6], 6);
					Counter2AfterMinimumCount = (CounterAfterMinimumCount)OperatingOverBytes.GetValueFromByte(_userParameterBytes[6], 7);
					InputI2Polarity = OperatingOverBytes.GetValueFromByte(_userParameterBytes[7], 0);
					InputI2Function = (InputFunction)OperatingOverBytes.GetValueFromByte(_userParameterBytes[7], 1, 3);
					OutputT2Function = (OutputFunction)OperatingOverBytes.GetValueFromByte(_userParameterBytes[7], 5, 7);
					Counter3Function = (CounterFunction)OperatingOverBytes.GetValueFromByte(_userParameterBytes[8], 0, 1);
					Counter3Mode = (CounterMode)OperatingOverBytes.GetValueFromByte(_userParameterBytes[8], 2, 3);
					Counter3Filter = (CounterFilter)OperatingOverBytes.GetValueFromByte(_userParameterBytes[8], 4, 5);
					Counter3AfterMaximumCount = (CounterAfterMaximumCount)OperatingOverBytes.GetValueFromByte(_userParameterBytes[8], 6);
					Counter3AfterMinimumCount = (CounterAfterMinimumCount)OperatingOverBytes.GetValueFromByte(_userParameterBytes[8], 7);
					InputI3Polarity = OperatingOverBytes.GetValueFromByte(_userParameterBytes[9], 0);
					InputI3Function = (InputFunction)OperatingOverBytes.GetValueFromByte(_userParameterBytes[9], 1, 3);
					OutputT3Function = (OutputFunction)OperatingOverBytes.GetValueFromByte(_userParameterBytes[9], 5, 7);
				}
			}
		}

        /// <summary>
        /// Stored at position 4 of byte 1. Outputs T0 and T1 share one enum type, and outputs T2
        /// and T3 share another.
        /// </summary>
        [Exportable]
        public CounterForOutputT0T1 CounterForOutputT0 { get; set; }

        [Exportable]
        public CounterForOutputT0T1 CounterForOutputT1 { get; set; }

        [Exportable]
        public CounterForOutputT2T3 CounterForOutputT2 { get; set; }

        [Exportable]
        public CounterForOutputT2T3 CounterForOutputT3 { get; set; }

        [Exportable]
        public CounterFunction Counter0Function { get; set; }

        [Exportable]
        public CounterMode Counter0Mode { get; set; }

        [Exportable]
        public CounterFilter Counter0Filter { get; set; }

        [Exportable]
        public CounterAfterMaximumCount Counter0AfterMaximumCount { get; set; }

        [Exportable]
        public CounterAfterMinimumCount Counter0AfterMinimumCount { get; set; }

        /// <summary>
        /// The verifier limits the polarity to 0 or 1, which fits the single position it takes in
        /// byte 3.
        /// </summary>
        [Exportable]
        [RangeIntVerifier("InputI0Polarity", 0, 1)]
        public int InputI0Polarity { get; set; }

        [Exportable]
        public InputFunction InputI0Function { get; set; }

        [Exportable]
        public OutputFunction OutputT0Function { get; set; }

        [Exportable]
        public CounterFunction Counter1Function { get; set; }

        [Exportable]
        public CounterMode Counter1Mode { get; set; }

        [Exportable]
        public CounterFilter Counter1Filter { get; set; }

        [Exportable]
        public CounterAfterMaximumCount Counter1AfterMaximumCount { get; set; }

        [Exportable]
        public CounterAfterMinimumCount Counter1AfterMinimumCount { get; set; }

        [Exportable]
        [RangeIntVerifier("InputI1Polarity", 0, 1)]
        public int InputI1Polarity { get; set; }

        [Exportable]
        public InputFunction InputI1Function { get; set; }

        [Exportable]
        public OutputFunction OutputT1Function { get; set; }

        [Exportable]
        public CounterFunction Counter2Function { get; set; }

        [Exportable]
        public CounterMode Counter2Mode { get; set; }

        [Exportable]
        public CounterFilter Counter2Filter { get; set; }

        [Exportable]
        public CounterAfterMaximumCount Counter2AfterMaximumCount { get; set; }

        [Exportable]
        public CounterAfterMinimumCount Counter2AfterMinimumCount { get; set; }

        [Exportable]
        [RangeIntVerifier("InputI2Polarity", 0, 1)]
        public int InputI2Polarity { get; set; }

        [Exportable]
        public InputFunction InputI2Function { get; set; }

        [Exportable]
        public OutputFunction OutputT2Function { get; set; }

        [Exportable]
        public CounterFunction Counter3Function { get; set; }

        [Exportable]
        public CounterMode Counter3Mode { get; set; }

        [Exportable]
        public CounterFilter Counter3Filter { get; set; }

        [Exportable]
        public CounterAfterMaximumCount Counter3AfterMaximumCount { get; set; }

        [Exportable]
        public CounterAfterMinimumCount Counter3AfterMinimumCount { get; set; }

        [Exportable]
        [RangeIntVerifier("InputI3Polarity", 0, 1)]
        public int InputI3Polarity { get; set; }

        [Exportable]
        public InputFunction InputI3Function { get; set; }

        [Exportable]
        public OutputFunction OutputT3Function { get; set; }

        /// <summary>
        /// Has a private setter, so within this class it changes only through SetDeviceBinding.
        /// </summary>
        public IMetaObject MetaObject { get; private set; }

		#endregion Properties

		#region Methods

		/// <summary>
		/// Stores the given meta object and does nothing else.
		/// </summary>
		public void SetDeviceBinding(IMetaObject metaObject)
		{
			MetaObject = metaObject;
		}

		#endregion Methods
	}
}
