/*
 * Keeps the NJ-1001 user parameter string in step with sixteen per-input filter-enable flags and
 * one filter time constant. Both directions go through a five-byte buffer: the getter packs the
 * properties into the buffer and converts it to a string, and the setter converts a string to
 * bytes and unpacks them into the properties. Nothing is updated eagerly, so the string is rebuilt
 * on every read. Bytes 0 and 1 of the buffer are never written from properties; they pass through
 * unchanged from the last accepted string.
 */
using _3S.ElreVia.Core.Objects;

using CodeBase;

using CodeBase.DeviceBinding;


using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Utilities;

namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.NextoJet
{
    /// <summary>
    /// The DP-parameter grid bindings of the NX5110NJ head derive from this class and add no
    /// members, so all of them share this byte layout.
    /// </summary>
    public class CommonNJ1001DpParametersGridBinding : IDeviceBinding
    {
        /// <summary>
        /// Expected length of the user parameter in bytes: index 2 holds the first group of flags,
        /// index 3 the second group and index 4 the time constant.
        /// </summary>
        private int _userParameterSize = 5;
        /// <summary>
        /// Last string read or written; it is overwritten on every get, so it only caches and is
        /// never used as input.
        /// </summary>
        private string _userParameter;

        /// <summary>
        /// Buffer shared by get and set; it keeps bytes 0 and 1 between calls.
        /// </summary>
        private byte[] _userParameterBytes;

        #region NJ-1001 DeviceBinding

        /// <summary>
        ///     Get/Set user parameter string
        /// </summary>
        [ParameterBind(327681, "userParameter")]
        public string UserParameter
        {
            // Rebuilds the string from the current property values each time it is read, so
            // changes to the flags or the time constant show up on the next read.
            get
            {
                // A null buffer, or one left at the wrong length by a rejected set, is replaced
                // before any index is written, so indexes 2 to 4 can never be out of range.
                if (_userParameterBytes == null || _userParameterBytes.Length != _userParameterSize)
                {
                    // The new array is all zero, so any earlier bytes 0 and 1 are lost and come
                    // out as zero in the string.
                    _userParameterBytes = new byte[_userParameterSize];
                }

                #region Second byte operation

                // Inputs 0.0 to 0.7 go into byte index 2 in order, with the second argument
                // running from position 0 to 7; the enum is passed as its integer value.
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 0, (int) Input00FilterEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 1, (int) Input01FilterEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 2, (int) Input02FilterEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 3, (int) Input03FilterEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 4, (int) Input04FilterEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 5, (int) Input05FilterEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 6, (int) Input06FilterEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 7, (int) Input07FilterEnableMask);

                #endregion Second byte operation

                #region Third byte operation

                // Inputs 1.0 to 1.7 go into byte index 3 with the same position order, so input
                // 1.n always sits at position n.
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 0, (int) Input10FilterEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 1, (int) Input11FilterEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 2, (int) Input12FilterEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 3, (int) Input13FilterEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 4, (int) Input14FilterEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 5, (int) Input15FilterEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 6, (int) Input16FilterEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 7, (int) Input17FilterEnableMask);

                #endregion Third byte operation

                #region Fourth byte operation

                // The verifier names a range of 2 to 255, which fits in a byte; the cast keeps
                // only the low eight bits, so 10 becomes byte 10 and 300 would become 44.
                _userParameterBytes[4] = (byte) InputFilterTimeConstant;

                #endregion Fourth byte operation

                // The cache is updated and returned in one step; the string format comes from
                // ParameterHelper.
                return _userParameter = ParameterHelper.ConvertByteArrayToStringParam(_userParameterBytes);
            }
            // Unpacks the incoming string into the properties only when it decodes to exactly five
            // bytes.
            set
            {
                // The string is cached before it is checked, so a rejected value still lands here,
                // but the next get replaces it.
                _userParameter = value;
                // The decoded array becomes the shared buffer, so on success its bytes 0 and 1 are
                // the ones the getter later passes through.
                _userParameterBytes = ParameterHelper.ConvertStringParamToByteArray(_userParameter);

                // With any other length, none of the properties change, and the next get finds the
                // wrong length and starts again from a zeroed buffer.
                if (_userParameterBytes.Length == _userParameterSize)
                {
                    #region Second byte operation

                    // Each position read from byte index 2 is cast directly to TrueFalseEnum,
                    // mirroring the writes in the getter.
                    Input00FilterEnableMask =
                        (TrueFalseEnum) OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 0);
                    Input01FilterEnableMask =
                        (TrueFalseEnum) OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 1);
                    Input02FilterEnableMask =
                        (TrueFalseEnum) OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 2);
                    Input03FilterEnableMask =
                        (TrueFalseEnum) OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 3);
                    Input04FilterEnableMask =
                        (TrueFalseEnum) OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 4);
                    Input05FilterEnableMask =
                        (TrueFalseEnum) OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 5);
                    Input06FilterEnableMask =
                        (TrueFalseEnum) OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 6);
                    Input07FilterEnableMask =
                        (TrueFalseEnum) OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 7);

                    #endregion Second byte operation

                    #region Third byte operation

                    // Byte index 3 maps back to inputs 1.0 to 1.7 at positions 0 to 7.
                    Input10FilterEnableMask =
                        (TrueFalseEnum) OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 0);
                    Input11FilterEnableMask =
                        (TrueFalseEnum) OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 1);
                    Input12FilterEnableMask =
                        (TrueFalseEnum) OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 2);
                    Input13FilterEnableMask =
                        (TrueFalseEnum) OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 3);
                    Input14FilterEnableMask =
                        (TrueFalseEnum) OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 4);
                    Input15FilterEnableMask =
                        (TrueFalseEnum) OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 5);
                    Input16FilterEnableMask =
                        (TrueFalseEnum) OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 6);
                    Input17FilterEnableMask =
                        (TrueFalseEnum) OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 7);

                    #endregion Third byte operation

                    #region Fourth byte operation

                    // The byte widens to an int without a range check here, so values 0 and 1 are
                    // accepted even though they fall below the range the verifier names.
                    InputFilterTimeConstant = _userParameterBytes[4];

                    #endregion Fourth byte operation
                }
            }
        }

        /// <summary>
        ///     Gets or Sets the Input 0.0 Filter Enable.
        /// </summary>
        public TrueFalseEnum Input00FilterEnableMask { get; set; }

        /// <summary>
        ///     Gets or Sets the Input 0.1 Filter Enable.
        /// </summary>
        public TrueFalseEnum Input01FilterEnableMask { get; set; }

        /// <summary>
        ///     Gets or Sets the Input 0.2 Filter Enable.
        /// </summary>
        public TrueFalseEnum Input02FilterEnableMask { get; set; }

        /// <summary>
        ///     Gets or Sets the Input 0.3 Filter Enable.
        /// </summary>
        public TrueFalseEnum Input03FilterEnableMask { get; set; }

        /// <summary>
        ///     Gets or Sets the Input 0.4 Filter Enable.
        /// </summary>
        public TrueFalseEnum Input04FilterEnableMask { get; set; }

        /// <summary>
        ///     Gets or Sets the Input 0.5 Filter Enable.
        /// </summary>
        public TrueFalseEnum Input05FilterEnableMask { get; set; }

        /// <summary>
        ///     Gets or Sets the Input 0.6 Filter Enable.
        /// </summary>
        public TrueFalseEnum Input06FilterEnableMask { get; set; }

        /// <summary>
        ///     Gets or Sets the Input 0.7 Filter Enable.
        /// </summary>
        public TrueFalseEnum Input07FilterEnableMask { get; set; }

        /// <summary>
        ///     Gets or Sets the Input 1.0 Filter Enable.
        /// </summary>
        public TrueFalseEnum Input10FilterEnableMask { get; set; }

        /// <summary>
        ///     Gets or Sets the Input 1.1 Filter Enable.
        /// </summary>
        public TrueFalseEnum Input11FilterEnableMask { get; set; }

        /// <summary>
        ///     Gets or Sets the Input 1.2 Filter Enable.
        /// </summary>
        public TrueFalseEnum Input12FilterEnableMask { get; set; }

        /// <summary>
        ///     Gets or Sets the Input 1.3 Filter Enable.
        /// </summary>
        public TrueFalseEnum Input13FilterEnableMask { get; set; }

        /// <summary>
        ///     Gets or Sets the Input 1.4 Filter Enable.
        /// </summary>
        public TrueFalseEnum Input14FilterEnableMask { get; set; }

        /// <summary>
        ///     Gets or Sets the Input 1.5 Filter Enable.
        /// </summary>
        public TrueFalseEnum Input15FilterEnableMask { get; set; }

        /// <summary>
        ///     Gets or Sets the Input 1.6 Filter Enable.
        /// </summary>
        public TrueFalseEnum Input16FilterEnableMask { get; set; }

        /// <summary>
        ///     Gets or Sets the Input 1.7 Filter Enable.
        /// </summary>
        public TrueFalseEnum Input17FilterEnableMask { get; set; }

        /// <summary>
        ///     Gets or Sets the value for the filter in ms.
        /// </summary>
        [Verifiers.RangeIntVerifier(nameof(InputFilterTimeConstant), 2, 255)]
        public int InputFilterTimeConstant { get; set; }

        #endregion NJ-1001 DeviceBinding


        /// <summary>
        ///     Gets the metaobject.
        /// </summary>
        public IMetaObject MetaObject { get; private set; }

        /// <summary>
        /// Only stores the meta object for the MetaObject property; nothing in this class reads it.
        /// </summary>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }
    }
}
