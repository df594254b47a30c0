using System;
using _3S.ElreVia.Core.Objects;
using ImportExport;
using ImportExport.Attributes;
using CodeBase.DeviceBinding;
using CodeBase.Verifiers;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Utilities;
using _3S.ElreVia.DeviceObject;

namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Nexto
{
    /// <summary>
    /// implementation of binding as a parameter
    /// </summary>
    public class CommonNX1001DpParametersGridBinding : IDeviceBinding
    {
        #region IBinding Membres

        /// <summary>
        /// Last string produced by the getter or given to the setter. The getter rebuilds it from
        /// the properties on every read.
        /// </summary>
        private string _userParameter = null;
        /// <summary>
        /// Expected length of the user-parameter block. The setter decodes only when the incoming
        /// string converts to exactly this many bytes.
        /// </summary>
        private int _userParameterSize = 8;
        /// <summary>
        /// Byte image behind UserParameter. It holds bytes 0 and 5 to 7 as they were last set,
        /// because the getter never writes them.
        /// </summary>
        private byte[] _userParameterBytes = null;

        /// <summary>
        /// Property used for setting the General parameters.
        /// </summary>
        [ParameterBind(327681, "userParameter")]
        public string UserParameter
        {
            // The getter writes the current property values into the byte image, then converts it
            // to the string parameter. Reading it has a side effect: _userParameter is
            // overwritten.
            get
            {
                // A missing buffer or one of the wrong length, for example after a short string
                // was set, is replaced by a zeroed buffer of _userParameterSize. Any bytes the
                // getter does not write are then 0.
                if (_userParameterBytes == null || _userParameterBytes.Length != _userParameterSize)
                {
                    _userParameterBytes = new byte[_userParameterSize];
                }

                // Bits 0-1 of byte 1 hold OperatingMode.
                // The setter reads those bits back into OperatingMode, so a loaded mode
                // reaches the output string.
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[1], 0, 2, (int)OperatingMode);

                //Second byte is for enabling the input filter.
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 0, (int)Input00FilterEnableMask);
                // One bit per input: bit n of byte 2 holds the filter enable for input 0n. The
                // enum value is cast to int and written as that bit.
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 1, (int)Input01FilterEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 2, (int)Input02FilterEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 3, (int)Input03FilterEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 4, (int)Input04FilterEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 5, (int)Input05FilterEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 6, (int)Input06FilterEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 7, (int)Input07FilterEnableMask);

                //Third byte is for enabling the input filter (groupe 2)
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 0, (int)Input10FilterEnableMask);
                // Byte 3 uses the same layout for inputs 10 to 17, so input 1n sits at bit n.
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 1, (int)Input11FilterEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 2, (int)Input12FilterEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 3, (int)Input13FilterEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 4, (int)Input14FilterEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 5, (int)Input15FilterEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 6, (int)Input16FilterEnableMask);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 7, (int)Input17FilterEnableMask);

                //4th byte is for input filter time constant.
                _userParameterBytes[4] = (byte)InputFilterTimeConstant;

                // The assignment keeps _userParameter in step with what was just produced.
                return _userParameter =
                       ParameterHelper.ConvertByteArrayToStringParam(_userParameterBytes);
            }
            // The setter converts the string back to bytes and fills the properties from them, the
            // reverse of the getter.
            set
            {
                _userParameter = value;
                // The converted array replaces the buffer whether or not it is valid. A
                // wrong-length result is left in place, and the next get discards it and starts
                // from a zeroed buffer.
                _userParameterBytes = ParameterHelper.ConvertStringParamToByteArray(_userParameter);

                // A string of any other length leaves every property unchanged, so a malformed
                // value is ignored silently rather than partly decoded.
                if (_userParameterBytes.Length == _userParameterSize)
                {
                    // Reads a 2-bit field starting at bit 0 of byte 1, so the value is 0 to 3.
                    OperatingMode =
                        (OperatingModeEnum)
                        OperatingOverBytes.GetValueFromByte(_userParameterBytes[1], 0, 2);
                    // The bit positions must match the getter exactly, or a value set and then
                    // read back would move between inputs.
                    Input00FilterEnableMask =
                        (TrueFalseEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 0);
                    Input01FilterEnableMask =
                        (TrueFalseEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 1);
                    Input02FilterEnableMask =
                        (TrueFalseEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 2);
                    Input03FilterEnableMask =
                        (TrueFalseEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 3);
                    Input04FilterEnableMask =
                        (TrueFalseEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 4);
                    Input05FilterEnableMask =
                        (TrueFalseEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 5);
                    Input06FilterEnableMask =
                        (TrueFalseEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 6);
                    Input07FilterEnableMask =
                        (TrueFalseEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 7);
                    Input10FilterEnableMask =
                        (TrueFalseEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 0);
                    Input11FilterEnableMask =
                        (TrueFalseEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 1);
                    Input12FilterEnableMask =
                        (TrueFalseEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 2);
                    Input13FilterEnableMask =
                        (TrueFalseEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 3);
                    Input14FilterEnableMask =
                        (TrueFalseEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 4);
                    Input15FilterEnableMask =
                        (TrueFalseEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 5);
                    Input16FilterEnableMask =
                        (TrueFalseEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 6);
                    Input17FilterEnableMask =
                        (TrueFalseEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 7);
                    // A byte gives 0 to 255. Values 0 and 1 load without complaint, even though
                    // the range verifier on the property starts at 2.
                    InputFilterTimeConstant = _userParameterBytes[4];
                }
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Get or set Operating mode.
        /// </summary>
        [Exportable]
        public OperatingModeEnum OperatingMode { get; set; }

        /// <summary>
        /// Check if the filter is Enable or Disable for Input 00.
        /// </summary>
        [Exportable]
        public TrueFalseEnum Input00FilterEnableMask { get; set; }

        /// <summary>
        /// Check if the filter is Enable or Disable for Input 01.
        /// </summary>
        [Exportable]
        public TrueFalseEnum Input01FilterEnableMask { get; set; }

        /// <summary>
        /// Check if the filter is Enable or Disable for Input 02.
        /// </summary>
        [Exportable]
        public TrueFalseEnum Input02FilterEnableMask { get; set; }

        /// <summary>
        /// Check if the filter is Enable or Disable for Input 03.
        /// </summary>
        [Exportable]
        public TrueFalseEnum Input03FilterEnableMask { get; set; }

        /// <summary>
        /// Check if the filter is Enable or Disable for Input 04.
        /// </summary>
        [Exportable]
        public TrueFalseEnum Input04FilterEnableMask { get; set; }

        /// <summary>
        /// Check if the filter is Enable or Disable for Input 05.
        /// </summary>
        [Exportable]
        public TrueFalseEnum Input05FilterEnableMask { get; set; }

        /// <summary>
        /// Check if the filter is Enable or Disable for Input 06.
        /// </summary>
        [Exportable]
        public TrueFalseEnum Input06FilterEnableMask { get; set; }

        /// <summary>
        /// Check if the filter is Enable or Disable for Input 07.
        /// </summary>
        [Exportable]
        public TrueFalseEnum Input07FilterEnableMask { get; set; }

        /// <summary>
        /// Check if the filter is Enable or Disable for Input 10.
        /// </summary>
        [Exportable]
        public TrueFalseEnum Input10FilterEnableMask { get; set; }

        /// <summary>
        /// Check if the filter is Enable or Disable for Input 11.
        /// </summary>
        [Exportable]
        public TrueFalseEnum Input11FilterEnableMask { get; set; }

        /// <summary>
        /// Check if the filter is Enable or Disable for Input 12.
        /// </summary>
        [Exportable]
        public TrueFalseEnum Input12FilterEnableMask { get; set; }

        /// <summary>
        /// Check if the filter is Enable or Disable for Input 13.
        /// </summary>
        [Exportable]
        public TrueFalseEnum Input13FilterEnableMask { get; set; }

        /// <summary>
        /// Check if the filter is Enable or Disable for Input 14.
        /// </summary>
        [Exportable]
        public TrueFalseEnum Input14FilterEnableMask { get; set; }

        /// <summary>
        /// Check if the filter is Enable or Disable for Input 15.
        /// </summary>
        [Exportable]
        public TrueFalseEnum Input15FilterEnableMask { get; set; }

        /// <summary>
        /// Check if the filter is Enable or Disable for Input 16.
        /// </summary>
        [Exportable]
        public TrueFalseEnum Input16FilterEnableMask { get; set; }

        /// <summary>
        /// Check if the filter is Enable or Disable for Input 17.
        /// </summary>
        [Exportable]
        public TrueFalseEnum Input17FilterEnableMask { get; set; }

        /// <summary>
        /// Number of input filter time constant.
        /// </summary>
        [RangeIntVerifier("InputFilterTimeConstant", 2, 0xFF)]
        [Exportable]
        public int InputFilterTimeConstant { get; set; }

        #endregion

        #region IDeviceBinding Membres

        /// <summary>
        /// tell the meta Object that will call the binding
        /// </summary>
        public IMetaObject MetaObject { get; private set; }

        /// <summary>
        /// set interface between Frame and Configuration
        /// </summary>
        /// <param name="metaObject"></param>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            // The meta object is only stored here, for use by the code that calls the binding.
            MetaObject = metaObject;
        }

        #endregion

    }
}
