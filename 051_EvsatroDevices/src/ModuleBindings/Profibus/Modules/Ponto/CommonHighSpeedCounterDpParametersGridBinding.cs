/*
 * Maps a ten-byte user-parameter block, exchanged as a string, onto typed properties for four
 * counters, each with one input and one output. The UserParameter getter packs the current
 * property values into a byte buffer and converts it to a string. The setter converts a string
 * back to bytes and unpacks them into the properties, but only when exactly ten bytes arrive. Both
 * accessors share the byte buffer, so bits neither of them touches carry over while it holds ten
 * bytes. SetDeviceBinding only records the meta object the binding is attached to.
 */
using _3S.ElreVia.Core.Objects;
using CodeBase.Verifiers;
using DeviceBinding;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Utilities;

namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Ponto
{
    /// <summary>
    /// For counter n (0 to 3), byte 2 + 2n holds its counter settings and byte 3 + 2n its input In
    /// and output Tn settings; counter 2, for example, uses bytes 6 and 7. Byte 1 holds the four
    /// output-to-counter selections, and byte 0 is not mapped to any property.
    /// </summary>
    public class CommonHighSpeedCounterDpParametersGridBinding : IDeviceBinding
    {
        /// <summary>
        /// Required buffer length. Both accessors compare against it, and the setter decodes
        /// nothing from a string that does not convert to exactly this many bytes.
        /// </summary>
        private int _userParameterSize = 10;

        /// <summary>
        /// Holds the last string produced by the getter or passed to the setter.
        /// </summary>
        string _userParameter;

        /// <summary>
        /// Byte form shared by both accessors and kept between calls, so unmapped bits carry over
        /// from the last ten-byte string set. These are all of byte 0 and position 4 of bytes 3, 5,
        /// 7 and 9.
        /// </summary>
        byte[] _userParameterBytes;


        /// <summary>
        /// Rebuilt from the properties on every read, so a property change shows up in the next
        /// read without a separate sync step.
        /// </summary>
        [ParameterBind(327681, "userParameter")]
        public string UserParameter
        {
            get
            {
                // A missing or wrong-length buffer, as left behind after the setter received a
                // short string, is replaced by a zeroed one; unmapped bits then read as zero.
                if (_userParameterBytes == null || _userParameterBytes.Length != _userParameterSize) _userParameterBytes = new byte[_userParameterSize];

                // Positions 4 to 7 of byte 1 select the counter for outputs T0 to T3. T0/T1 and
                // T2/T3 use different enum types, so each pair chooses from its own set of values.
                _userParameterBytes[1].SetValueToByte(4, (int)CounterForOutputT0);
                _userParameterBytes[1].SetValueToByte(5, (int)CounterForOutputT1);
                _userParameterBytes[1].SetValueToByte(6, (int)CounterForOutputT2);
                _userParameterBytes[1].SetValueToByte(7, (int)CounterForOutputT3);

                // Counter 0 settings go in byte 2: function at positions 0 to 1, mode at 2 to 3
                // and filter at 4 to 5. The after-maximum and after-minimum choices take the
                // single positions 6 and 7. Bytes 4, 6 and 8 repeat this layout.
                _userParameterBytes[2].SetValueToByte(0, 1, (int)Counter0Function);
                _userParameterBytes[2].SetValueToByte(2, 3, (int)Counter0Mode);
                _userParameterBytes[2].SetValueToByte(4, 5, (int)Counter0Filter);
                _userParameterBytes[2].SetValueToByte(6, (int)Counter0AfterMaximumCount);
                _userParameterBytes[2].SetValueToByte(7, (int)Counter0AfterMinimumCount);
                // Byte 3 carries input polarity at position 0, input function at 1 to 3 and output
                // function at 5 to 7; position 4 is left as it was.
                _userParameterBytes[3].SetValueToByte(0, InputI0Polarity);
                _userParameterBytes[3].SetValueToByte(1, 3, (int)InputI0Function);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 5, 7, (int)OutputT0Function);

                // Counter 1 and its I1/T1 settings use bytes 4 and 5, laid out like bytes 2 and 3.
                _userParameterBytes[4].SetValueToByte(0, 1, (int)Counter1Function);
                _userParameterBytes[4].SetValueToByte(2, 3, (int)Counter1Mode);
                _userParameterBytes[4].SetValueToByte(4, 5, (int)Counter1Filter);
                _userParameterBytes[4].SetValueToByte(6, (int)Counter1AfterMaximumCount);
                _userParameterBytes[4].SetValueToByte(7, (int)Counter1AfterMinimumCount);
                _userParameterBytes[5].SetValueToByte(0, InputI1Polarity);
                _userParameterBytes[5].SetValueToByte(1, 3, (int)InputI1Function);
                _userParameterBytes[5].SetValueToByte(5, 7, (int)OutputT1Function);

                // Counter 2 and its I2/T2 settings use bytes 6 and 7.
                _userParameterBytes[6].SetValueToByte(0, 1, (int)Counter2Function);
                _userParameterBytes[6].SetValueToByte(2, 3, (int)Counter2Mode);
                _userParameterBytes[6].SetValueToByte(4, 5, (int)Counter2Filter);
                _userParameterBytes[6].SetValueToByte(6, (int)Counter2AfterMaximumCount);
                _userParameterBytes[6].SetValueToByte(7, (int)Counter2AfterMinimumCount);
                _userParameterBytes[7].SetValueToByte(0, InputI2Polarity);
                _userParameterBytes[7].SetValueToByte(1, 3, (int)InputI2Function);
                _userParameterBytes[7].SetValueToByte(5, 7, (int)OutputT2Function);

                // Counter 3 uses bytes 8 and 9, reaching index 9, the last of the ten bytes.
                _userParameterBytes[8].SetValueToByte(0, 1, (int)Counter3Function);
                _userParameterBytes[8].SetValueToByte(2, 3, (int)Counter3Mode);
                _userParameterBytes[8].SetValueToByte(4, 5, (int)Counter3Filter);
                _userParameterBytes[8].SetValueToByte(6, (int)Counter3AfterMaximumCount);
                _userParameterBytes[8].SetValueToByte(7, (int)Counter3AfterMinimumCount);
                _userParameterBytes[9].SetValueToByte(0, InputI3Polarity);
                _userParameterBytes[9].SetValueToByte(1, 3, (int)InputI3Function);
                _userParameterBytes[9].SetValueToByte(5, 7, (int)OutputT3Function);

                // Stores the converted string in _userParameter before returning it.
                return _userParameter = ParameterHelper.ConvertByteArrayToStringParam(_userParameterBytes);
            }
            set
            {
                // The raw string is kept even when the length check below rejects it.
                _userParameter = value;
                _userParameterBytes = ParameterHelper.ConvertStringParamToByteArray(_userParameter);
                // With any other length, every typed property keeps its old value. The buffer now
                // has the wrong length, so the next read rebuilds it zeroed from the properties
                // and returns a string that replaces the rejected one.
                if (_userParameterBytes.Length == _userParameterSize)
                {
                    // Decoding reads the same bytes and bit positions the getter writes. The enum
                    // casts do not check that a value is a defined member of the enum.
                    CounterForOutputT0 = (CounterForOutputT0T1)(_userParameterBytes[1].GetValueFromByte(4));
                    CounterForOutputT1 = (CounterForOutputT0T1)(_userParameterBytes[1].GetValueFromByte(5));
                    CounterForOutputT2 = (CounterForOutputT2T3)(_userParameterBytes[1].GetValueFromByte(6));
                    CounterForOutputT3 = (CounterForOutputT2T3)(_userParameterBytes[1].GetValueFromByte(7));

                    Counter0Function = (CounterFunction)(_userParameterBytes[2].GetValueFromByte(0, 1));
                    Counter0Mode = (CounterMode)(_userParameterBytes[2].GetValueFromByte(2, 3));
                    Counter0Filter = (CounterFilter)(_userParameterBytes[2].GetValueFromByte(4, 5));
                    Counter0AfterMaximumCount = (CounterAfterMaximumCount)(_userParameterBytes[2].GetValueFromByte(6));
                    Counter0AfterMinimumCount = (CounterAfterMinimumCount)(_userParameterBytes[2].GetValueFromByte(7));
                    // Polarity stays a plain int taken from a single bit, which matches the 0 to 1
                    // range declared on its property.
                    InputI0Polarity = _userParameterBytes[3].GetValueFromByte(0);
                    InputI0Function = (InputFunction)(_userParameterBytes[3].GetValueFromByte(1, 3));
                    OutputT0Function = (OutputFunction)(_userParameterBytes[3].GetValueFromByte(5, 7));

                    Counter1Function = (CounterFunction)(_userParameterBytes[4].GetValueFromByte(0, 1));
                    Counter1Mode = (CounterMode)(_userParameterBytes[4].GetValueFromByte(2, 3));
                    Counter1Filter = (CounterFilter)(_userParameterBytes[4].GetValueFromByte(4, 5));
                    Counter1AfterMaximumCount = (CounterAfterMaximumCount)(_userParameterBytes[4].GetValueFromByte(6));
                    Counter1AfterMinimumCount = (CounterAfterMinimumCount)(_userParameterBytes[4].GetValueFromByte(7));
                    InputI1Polarity = _userParameterBytes[5].GetValueFromByte(0);
                    InputI1Function = (InputFunction)(_userParameterBytes[5].GetValueFromByte(1, 3));
                    OutputT1Function = (OutputFunction)(_userParameterBytes[5].GetValueFromByte(5, 7));

                    Counter2Function = (CounterFunction)(_userParameterBytes[6].GetValueFromByte(0, 1));
                    Counter2Mode = (CounterMode)(_userParameterBytes[6].GetValueFromByte(2, 3));
                    Counter2Filter = (CounterFilter)(_userParameterBytes[6].GetValueFromByte(4, 5));
                    Counter2AfterMaximumCount = (CounterAfterMaximumCount)(_userParameterBytes[6].GetValueFromByte(6));
                    Counter2AfterMinimumCount = (CounterAfterMinimumCount)(_userParameterBytes[6].GetValueFromByte(7));
                    InputI2Polarity = _userParameterBytes[7].GetValueFromByte(0);
                    InputI2Function = (InputFunction)(_userParameterBytes[7].GetValueFromByte(1, 3));
                    OutputT2Function = (OutputFunction)(_userParameterBytes[7].GetValueFromByte(5, 7));

                    Counter3Function = (CounterFunction)(_userParameterBytes[8].GetValueFromByte(0, 1));
                    Counter3Mode = (CounterMode)(_userParameterBytes[8].GetValueFromByte(2, 3));
                    Counter3Filter = (CounterFilter)(_userParameterBytes[8].GetValueFromByte(4, 5));
                    Counter3AfterMaximumCount = (CounterAfterMaximumCount)(_userParameterBytes[8].GetValueFromByte(6));
                    Counter3AfterMinimumCount = (CounterAfterMinimumCount)(_userParameterBytes[8].GetValueFromByte(7));
                    InputI3Polarity = _userParameterBytes[9].GetValueFromByte(0);
                    InputI3Function = (InputFunction)(_userParameterBytes[9].GetValueFromByte(1, 3));
                    OutputT3Function = (OutputFunction)(_userParameterBytes[9].GetValueFromByte(5, 7));

                }
            }
        }
        /// <summary>
        /// Typed views of the parameter bytes. Setting one does not change the buffer until
        /// UserParameter is next read.
        /// </summary>
        public CounterForOutputT0T1 CounterForOutputT0 { get; set; }
        public CounterForOutputT0T1 CounterForOutputT1 { get; set; }
        public CounterForOutputT2T3 CounterForOutputT2 { get; set; }
        public CounterForOutputT2T3 CounterForOutputT3 { get; set; }

        public CounterFunction Counter0Function { get; set; }
        public CounterMode Counter0Mode { get; set; }
        public CounterFilter Counter0Filter { get; set; }
        public CounterAfterMaximumCount Counter0AfterMaximumCount { get; set; }
        public CounterAfterMinimumCount Counter0AfterMinimumCount { get; set; }
        /// <summary>
        /// Declares a 0 to 1 range for the verifier, matching the single bit this value occupies in
        /// byte 3; the other three polarities use the same range.
        /// </summary>
        [RangeIntVerifier("InputI0Polarity", 0, 1)]
        public int InputI0Polarity { get; set; }
        public InputFunction InputI0Function { get; set; }
        public OutputFunction OutputT0Function { get; set; }

        public CounterFunction Counter1Function { get; set; }
        public CounterMode Counter1Mode { get; set; }
        public CounterFilter Counter1Filter { get; set; }
        public CounterAfterMaximumCount Counter1AfterMaximumCount { get; set; }
        public CounterAfterMinimumCount Counter1AfterMinimumCount { get; set; }
        [RangeIntVerifier("InputI1Polarity", 0, 1)]
        public int InputI1Polarity { get; set; }
        public InputFunction InputI1Function { get; set; }
        public OutputFunction OutputT1Function { get; set; }

        public CounterFunction Counter2Function { get; set; }
        public CounterMode Counter2Mode { get; set; }
        public CounterFilter Counter2Filter { get; set; }
        public CounterAfterMaximumCount Counter2AfterMaximumCount { get; set; }
        public CounterAfterMinimumCount Counter2AfterMinimumCount { get; set; }
        [RangeIntVerifier("InputI2Polarity", 0, 1)]
        public int InputI2Polarity { get; set; }
        public InputFunction InputI2Function { get; set; }
        public OutputFunction OutputT2Function { get; set; }

        public CounterFunction Counter3Function { get; set; }
        public CounterMode Counter3Mode { get; set; }
        public CounterFilter Counter3Filter { get; set; }
        public CounterAfterMaximumCount Counter3AfterMaximumCount { get; set; }
        public CounterAfterMinimumCount Counter3AfterMinimumCount { get; set; }
        [RangeIntVerifier("InputI3Polarity", 0, 1)]
        public int InputI3Polarity { get; set; }
        public InputFunction InputI3Function { get; set; }
        public OutputFunction OutputT3Function { get; set; }

        #region IDeviceBinding 成员

        /// <summary>
        /// Has a private setter, so only SetDeviceBinding assigns it.
        /// </summary>
        public IMetaObject MetaObject { get; private set; }

        /// <summary>
        /// Replaces any previously stored meta object and changes no other state of the binding.
        /// </summary>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            this.MetaObject = metaObject;
        }

        #endregion
    }
}
