/*
 * Keeps a Profibus user-parameter string for an NX1001 HSC module in step with a set of exportable
 * typed properties, one per setting. Reading UserParameter packs the current property values into
 * an 8-byte buffer and turns it into the string form through ParameterHelper. Writing it converts
 * the string back to bytes and unpacks them into the properties, but only when exactly 8 bytes
 * come out. The byte buffer is shared by the two accessors, so bits that a read does not touch
 * keep whatever the last accepted write put there. MetaObject is set only through
 * SetDeviceBinding.
 */
using _3S.ElreVia.Core.Objects;
using CodeBase.DeviceBinding;
using CodeBase.Verifiers;
using ImportExport.Attributes;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Utilities;

namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Nexto
{
    public class CommonNX1001HscDpParametersGridBinding : IDeviceBinding
    {
        /// <summary>
        /// Holds the last string returned by the getter or passed to the setter.
        /// </summary>
        private string _userParameter;
        /// <summary>
        /// Expected buffer length: the setter accepts a string only if it converts to this many
        /// bytes, and the getter reallocates whenever the buffer has any other length.
        /// </summary>
        private int _userParameterSize = 8;
        /// <summary>
        /// Buffer shared by the getter and setter. The getter never writes byte 0 or any bits
        /// outside the fields listed below, so those carry over from the last accepted string, or
        /// stay zero in a freshly allocated buffer.
        /// </summary>
        private byte[] _userParameterBytes;

        /// <summary>
        /// The attribute ties this string to the device parameter named userParameter; the typed
        /// properties below are views onto its bytes.
        /// </summary>
        [ParameterBindAttribute(327681, "userParameter")]
        public string UserParameter
        {
            get
            {
                // The buffer is null before any write and has the wrong length after a rejected
                // write. In either case it is replaced by a zeroed 8-byte array before packing, so
                // indexes 1 to 7 below stay in range.
                if (_userParameterBytes is null || _userParameterBytes.Length != _userParameterSize)
                {
                    _userParameterBytes = new byte[_userParameterSize];
                }

                // Layout: byte 1 holds OperatingMode in the field selected by (0, 2). Byte 2 holds
                // the filter flags of inputs 00–07 and byte 3 those of inputs 10–17. Byte 4 is the
                // filter time constant, byte 5 the pulse-catch flags of inputs 00–07, byte 6 the
                // elongation time, and bit 0 of byte 7 period measurement. The setter reads the
                // same positions.
                _userParameterBytes[1].SetValueToByte(0, 2, (int)OperatingMode);
                // Each TrueFalseEnum is cast to int and written to a single bit, and the last
                // digit of the input name picks that bit. For example, Input03FilterEnableMask
                // goes to bit 3 of byte 2 and Input13FilterEnableMask to bit 3 of byte 3.
                _userParameterBytes[2].SetValueToByte(0, (int)Input00FilterEnableMask);
                _userParameterBytes[2].SetValueToByte(1, (int)Input01FilterEnableMask);
                _userParameterBytes[2].SetValueToByte(2, (int)Input02FilterEnableMask);
                _userParameterBytes[2].SetValueToByte(3, (int)Input03FilterEnableMask);
                _userParameterBytes[2].SetValueToByte(4, (int)Input04FilterEnableMask);
                _userParameterBytes[2].SetValueToByte(5, (int)Input05FilterEnableMask);
                _userParameterBytes[2].SetValueToByte(6, (int)Input06FilterEnableMask);
                _userParameterBytes[2].SetValueToByte(7, (int)Input07FilterEnableMask);
                _userParameterBytes[3].SetValueToByte(0, (int)Input10FilterEnableMask);
                _userParameterBytes[3].SetValueToByte(1, (int)Input11FilterEnableMask);
                _userParameterBytes[3].SetValueToByte(2, (int)Input12FilterEnableMask);
                _userParameterBytes[3].SetValueToByte(3, (int)Input13FilterEnableMask);
                _userParameterBytes[3].SetValueToByte(4, (int)Input14FilterEnableMask);
                _userParameterBytes[3].SetValueToByte(5, (int)Input15FilterEnableMask);
                _userParameterBytes[3].SetValueToByte(6, (int)Input16FilterEnableMask);
                _userParameterBytes[3].SetValueToByte(7, (int)Input17FilterEnableMask);
                // The cast keeps only the low 8 bits, and the verifier range 2–255 fits in one
                // byte; an unchecked value of 300 would be stored as 44.
                _userParameterBytes[4] = (byte)InputFilterTimeConstant;
                _userParameterBytes[5].SetValueToByte(0, (int)Input00PulseCatchEnableMask);
                _userParameterBytes[5].SetValueToByte(1, (int)Input01PulseCatchEnableMask);
                _userParameterBytes[5].SetValueToByte(2, (int)Input02PulseCatchEnableMask);
                _userParameterBytes[5].SetValueToByte(3, (int)Input03PulseCatchEnableMask);
                _userParameterBytes[5].SetValueToByte(4, (int)Input04PulseCatchEnableMask);
                _userParameterBytes[5].SetValueToByte(5, (int)Input05PulseCatchEnableMask);
                _userParameterBytes[5].SetValueToByte(6, (int)Input06PulseCatchEnableMask);
                _userParameterBytes[5].SetValueToByte(7, (int)Input07PulseCatchEnableMask);
                // Uses the same single-byte cast as byte 4, here with the verifier range 1–255.
                _userParameterBytes[6] = (byte)PulseCatchElongationTime;
                // Only bit 0 of byte 7 is written; its other bits keep what the buffer already
                // held.
                _userParameterBytes[7].SetValueToByte(0, (int)PeriodMeasurementEnableMask);

                // The packed string is cached in _userParameter as well as returned, so the field
                // matches the last read.
                return _userParameter = ParameterHelper.ConvertByteArrayToStringParam(_userParameterBytes);
            }
            set
            {
                // The raw string is stored even if its length is rejected below.
                _userParameter = value;
                _userParameterBytes = ParameterHelper.ConvertStringParamToByteArray(_userParameter);
                // A string that converts to any other length leaves every typed property
                // unchanged. The stored buffer then has the wrong length, so the next read
                // discards it and rebuilds the string from the old property values.
                if (_userParameterBytes.Length == _userParameterSize)
                {
                    // Reads back the same field of byte 1 that the getter fills, using the same
                    // (0, 2) selector.
                    OperatingMode = (OperatingModeEnum)_userParameterBytes[1].GetValueFromByte(0, 2);
                    Input00FilterEnableMask = (TrueFalseEnum)_userParameterBytes[2].GetValueFromByte(0);
                    Input01FilterEnableMask = (TrueFalseEnum)_userParameterBytes[2].GetValueFromByte(1);
                    Input02FilterEnableMask = (TrueFalseEnum)_userParameterBytes[2].GetValueFromByte(2);
                    Input03FilterEnableMask = (TrueFalseEnum)_userParameterBytes[2].GetValueFromByte(3);
                    Input04FilterEnableMask = (TrueFalseEnum)_userParameterBytes[2].GetValueFromByte(4);
                    Input05FilterEnableMask = (TrueFalseEnum)_userParameterBytes[2].GetValueFromByte(5);
                    Input06FilterEnableMask = (TrueFalseEnum)_userParameterBytes[2].GetValueFromByte(6);
                    Input07FilterEnableMask = (TrueFalseEnum)_userParameterBytes[2].GetValueFromByte(7);
                    Input10FilterEnableMask = (TrueFalseEnum)_userParameterBytes[3].GetValueFromByte(0);
                    Input11FilterEnableMask = (TrueFalseEnum)_userParameterBytes[3].GetValueFromByte(1);
                    Input12FilterEnableMask = (TrueFalseEnum)_userParameterBytes[3].GetValueFromByte(2);
                    Input13FilterEnableMask = (TrueFalseEnum)_userParameterBytes[3].GetValueFromByte(3);
                    Input14FilterEnableMask = (TrueFalseEnum)_userParameterBytes[3].GetValueFromByte(4);
                    Input15FilterEnableMask = (TrueFalseEnum)_userParameterBytes[3].GetValueFromByte(5);
                    Input16FilterEnableMask = (TrueFalseEnum)_userParameterBytes[3].GetValueFromByte(6);
                    Input17FilterEnableMask = (TrueFalseEnum)_userParameterBytes[3].GetValueFromByte(7);
                    // The whole byte is taken as an int from 0 to 255, with no range check at this
                    // point.
                    InputFilterTimeConstant = _userParameterBytes[4];
                    Input00PulseCatchEnableMask = (TrueFalseEnum)_userParameterBytes[5].GetValueFromByte(0);
                    Input01PulseCatchEnableMask = (TrueFalseEnum)_userParameterBytes[5].GetValueFromByte(1);
                    Input02PulseCatchEnableMask = (TrueFalseEnum)_userParameterBytes[5].GetValueFromByte(2);
                    Input03PulseCatchEnableMask = (TrueFalseEnum)_userParameterBytes[5].GetValueFromByte(3);
                    Input04PulseCatchEnableMask = (TrueFalseEnum)_userParameterBytes[5].GetValueFromByte(4);
                    Input05PulseCatchEnableMask = (TrueFalseEnum)_userParameterBytes[5].GetValueFromByte(5);
                    Input06PulseCatchEnableMask = (TrueFalseEnum)_userParameterBytes[5].GetValueFromByte(6);
                    Input07PulseCatchEnableMask = (TrueFalseEnum)_userParameterBytes[5].GetValueFromByte(7);
                    // Byte 6 is likewise copied whole, 0 to 255.
                    PulseCatchElongationTime = _userParameterBytes[6];
                    PeriodMeasurementEnableMask = (TrueFalseEnum)_userParameterBytes[7].GetValueFromByte(0);
                }
            }
        }

        [Exportable]
        public OperatingModeEnum OperatingMode { get; set; }

        [Exportable]
        public TrueFalseEnum Input00FilterEnableMask { get; set; }

        [Exportable]
        public TrueFalseEnum Input01FilterEnableMask { get; set; }

        [Exportable]
        public TrueFalseEnum Input02FilterEnableMask { get; set; }

        [Exportable]
        public TrueFalseEnum Input03FilterEnableMask { get; set; }

        [Exportable]
        public TrueFalseEnum Input04FilterEnableMask { get; set; }

        [Exportable]
        public TrueFalseEnum Input05FilterEnableMask { get; set; }

        [Exportable]
        public TrueFalseEnum Input06FilterEnableMask { get; set; }

        [Exportable]
        public TrueFalseEnum Input07FilterEnableMask { get; set; }

        [Exportable]
        public TrueFalseEnum Input10FilterEnableMask { get; set; }

        [Exportable]
        public TrueFalseEnum Input11FilterEnableMask { get; set; }

        [Exportable]
        public TrueFalseEnum Input12FilterEnableMask { get; set; }

        [Exportable]
        public TrueFalseEnum Input13FilterEnableMask { get; set; }

        [Exportable]
        public TrueFalseEnum Input14FilterEnableMask { get; set; }

        [Exportable]
        public TrueFalseEnum Input15FilterEnableMask { get; set; }

        [Exportable]
        public TrueFalseEnum Input16FilterEnableMask { get; set; }

        [Exportable]
        public TrueFalseEnum Input17FilterEnableMask { get; set; }

        /// <summary>
        /// The range 2 to 255 keeps the value within the single byte (index 4) it occupies in the
        /// parameter buffer.
        /// </summary>
        [Exportable]
        [RangeIntVerifier(nameof(InputFilterTimeConstant), 2, 255)]
        public int InputFilterTimeConstant { get; set; }

        [Exportable]
        public TrueFalseEnum Input00PulseCatchEnableMask { get; set; }

        [Exportable]
        public TrueFalseEnum Input01PulseCatchEnableMask { get; set; }

        [Exportable]
        public TrueFalseEnum Input02PulseCatchEnableMask { get; set; }

        [Exportable]
        public TrueFalseEnum Input03PulseCatchEnableMask { get; set; }

        [Exportable]
        public TrueFalseEnum Input04PulseCatchEnableMask { get; set; }

        [Exportable]
        public TrueFalseEnum Input05PulseCatchEnableMask { get; set; }

        [Exportable]
        public TrueFalseEnum Input06PulseCatchEnableMask { get; set; }

        [Exportable]
        public TrueFalseEnum Input07PulseCatchEnableMask { get; set; }

        /// <summary>
        /// The range 1 to 255 likewise keeps the value within one byte of the buffer (index 6).
        /// </summary>
        [Exportable]
        [RangeIntVerifier(nameof(PulseCatchElongationTime), 1, 255)]
        public int PulseCatchElongationTime { get; set; }

        [Exportable]
        public TrueFalseEnum PeriodMeasurementEnableMask { get; set; }

        public IMetaObject MetaObject { get; private set; }

        /// <summary>
        /// Stores the meta object handed in through IDeviceBinding and exposes it through
        /// MetaObject.
        /// </summary>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }
    }
}
