/*
 * Packs the settings of eight inputs and a shared noise suppression filter into an eleven-byte
 * parameter string, and decodes such a string back into exportable enum properties. Input n
 * occupies byte n + 3, split by the position pairs (0,3), (4,5) and (6,7) into its type, digital
 * filter and open loop value. The noise filter sits in byte 1 at (0,3). The getter re-encodes from
 * the properties on every read, and the setter decodes only a string yielding exactly eleven
 * bytes. Both accessors must keep identical byte and position pairs for values to round-trip.
 */
using _3S.ElreVia.Core.Objects;
using CodeBase.DeviceBinding;
using ImportExport.Attributes;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Utilities;

namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.NextoJet
{
    #region UserParameters,

    /// <summary>
    /// کلاس تنظیمات گریدی مشترک ماژول نگپتیو تراشه نکستو جت
    /// </summary>
    public class CommonNJ6000DpParametersGridBinding : IDeviceBinding
    {
        /// <summary>
        /// Length that both the getter's reallocation and the setter's guard compare with. Bytes up
        /// to index 10 are addressed directly, so a smaller value would make the getter index past
        /// the end of its freshly allocated array.
        /// </summary>
        private readonly int _userParameterSize = 11;

        /// <summary>
        /// Assigned only through SetDeviceBinding; the parameter encoding never reads it.
        /// </summary>
        public IMetaObject MetaObject { get; private set; }

        /// <summary>
        /// متد ست بودن متا آبجکت
        /// </summary>
        /// <param name="metaObject">متا آبجکت هدف</param>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }

        #region InputFilterEnableMasks = "..."

        /// <summary>
        /// Cache of the last string set or produced. Each read replaces it with a new encoding of
        /// the properties.
        /// </summary>
        private string _userParameter;
        /// <summary>
        /// Shared buffer. Neither accessor writes bytes 0 and 2, so they keep the values from the
        /// last accepted string, or zero when the getter had to allocate.
        /// </summary>
        private byte[] _userParameterBytes;

        /// <summary>
        /// پارامتر گریهای گانه ماژول نگپتیو تراشه نکستو جت
        /// </summary>
        [ParameterBind(327681, "userParameter")]
        public string UserParameter
        {
            get
            {
                // A null or wrong-length buffer is replaced by a zeroed eleven-byte array before
                // any field is written. This happens, for example, after setting a string that
                // decodes to four bytes.
                if (_userParameterBytes == null || _userParameterBytes.Length != _userParameterSize)
                {
                    _userParameterBytes = new byte[_userParameterSize];
                }

                // Byte 1 holds only the noise suppression filter, at positions 0 to 3; the getter
                // leaves the rest of that byte as it was.
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[1], 0, 3, (int)NoiseSuppressionFilter);

                // The type of input n goes to positions 0 to 3 of byte n + 3; for example,
                // Input04Type lands in byte 7.
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 0, 3, (int)Input00Type);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[4], 0, 3, (int)Input01Type);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[5], 0, 3, (int)Input02Type);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[6], 0, 3, (int)Input03Type);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[7], 0, 3, (int)Input04Type);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[8], 0, 3, (int)Input05Type);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[9], 0, 3, (int)Input06Type);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[10], 0, 3, (int)Input07Type);

                // The digital filter shares each input's byte at positions 4 and 5. It must go
                // into the same slot as that input's type, so Input02DigitalFilter sits in byte 5
                // next to Input02Type.
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 4, 5, (int)Input00DigitalFilter);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[4], 4, 5, (int)Input01DigitalFilter);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[5], 4, 5, (int)Input02DigitalFilter);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[6], 4, 5, (int)Input03DigitalFilter);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[7], 4, 5, (int)Input04DigitalFilter);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[8], 4, 5, (int)Input05DigitalFilter);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[9], 4, 5, (int)Input06DigitalFilter);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[10], 4, 5, (int)Input07DigitalFilter);

                // Positions 6 and 7 complete each input byte with the open loop value. Together,
                // the type, filter and open loop pairs cover positions 0 to 7 of the byte without
                // overlap.
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 6, 7, (int)Input00OpenLoopValue);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[4], 6, 7, (int)Input01OpenLoopValue);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[5], 6, 7, (int)Input02OpenLoopValue);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[6], 6, 7, (int)Input03OpenLoopValue);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[7], 6, 7, (int)Input04OpenLoopValue);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[8], 6, 7, (int)Input05OpenLoopValue);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[9], 6, 7, (int)Input06OpenLoopValue);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[10], 6, 7, (int)Input07OpenLoopValue);

                // The encoded string is cached in _userParameter and returned, so reading changes
                // that field.
                return _userParameter = ParameterHelper.ConvertByteArrayToStringParam(_userParameterBytes);
            }
            set
            {
                // The string is stored and decoded before any length check, so a wrong-length
                // value still replaces both the cached string and the buffer.
                _userParameter = value;
                _userParameterBytes = ParameterHelper.ConvertStringParamToByteArray(_userParameter);
                // Only an eleven-byte decode updates the properties; otherwise every property
                // keeps its earlier value.
                if (_userParameterBytes.Length == _userParameterSize)
                {
                    // Reads byte 1 positions 0 to 3 back into the noise filter, the same slot the
                    // getter writes.
                    NoiseSuppressionFilter = (FilterEnumExtended)OperatingOverBytes.GetValueFromByte(_userParameterBytes[1], 0, 3);

                    // Each input's type comes from positions 0 to 3 of byte n + 3, mirroring the
                    // getter; for example, Input07Type reads byte 10.
                    Input00Type = (InputTypeEnumNextoJet)OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 0, 3);
                    Input01Type = (InputTypeEnumNextoJet)OperatingOverBytes.GetValueFromByte(_userParameterBytes[4], 0, 3);
                    Input02Type = (InputTypeEnumNextoJet)OperatingOverBytes.GetValueFromByte(_userParameterBytes[5], 0, 3);
                    Input03Type = (InputTypeEnumNextoJet)OperatingOverBytes.GetValueFromByte(_userParameterBytes[6], 0, 3);
                    Input04Type = (InputTypeEnumNextoJet)OperatingOverBytes.GetValueFromByte(_userParameterBytes[7], 0, 3);
                    Input05Type = (InputTypeEnumNextoJet)OperatingOverBytes.GetValueFromByte(_userParameterBytes[8], 0, 3);
                    Input06Type = (InputTypeEnumNextoJet)OperatingOverBytes.GetValueFromByte(_userParameterBytes[9], 0, 3);
                    Input07Type = (InputTypeEnumNextoJet)OperatingOverBytes.GetValueFromByte(_userParameterBytes[10], 0, 3);

                    // Digital filters come from positions 4 and 5 of the same per-input bytes as
                    // the types above.
                    Input00DigitalFilter = (DigitalFilterEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 4, 5);
                    Input01DigitalFilter = (DigitalFilterEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[4], 4, 5);
                    Input02DigitalFilter = (DigitalFilterEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[5], 4, 5);
                    Input03DigitalFilter = (DigitalFilterEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[6], 4, 5);
                    Input04DigitalFilter = (DigitalFilterEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[7], 4, 5);
                    Input05DigitalFilter = (DigitalFilterEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[8], 4, 5);
                    Input06DigitalFilter = (DigitalFilterEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[9], 4, 5);
                    Input07DigitalFilter = (DigitalFilterEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[10], 4, 5);

                    // Open loop values come from positions 6 and 7. The three reads for one input
                    // share a byte index, which must stay aligned with the getter's writes.
                    Input00OpenLoopValue = (OpenLoopEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 6, 7);
                    Input01OpenLoopValue = (OpenLoopEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[4], 6, 7);
                    Input02OpenLoopValue = (OpenLoopEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[5], 6, 7);
                    Input03OpenLoopValue = (OpenLoopEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[6], 6, 7);
                    Input04OpenLoopValue = (OpenLoopEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[7], 6, 7);
                    Input05OpenLoopValue = (OpenLoopEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[8], 6, 7);
                    Input06OpenLoopValue = (OpenLoopEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[9], 6, 7);
                    Input07OpenLoopValue = (OpenLoopEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[10], 6, 7);
                }
            }
        }

        /// <summary>
        /// فیلتر برای حذف نویز
        /// </summary>
        [Exportable]
        public FilterEnumExtended NoiseSuppressionFilter { get; set; }

        /// <summary>
        /// ورودی 00 نوع
        /// </summary>
        [Exportable]
        public InputTypeEnumNextoJet Input00Type { get; set; }

        /// <summary>
        /// ورودی 00 فیلتر دیجیتال
        /// </summary>
        [Exportable]
        public DigitalFilterEnum Input00DigitalFilter { get; set; }

        /// <summary>
        /// ورودی 00 مقدار حلقه باز
        /// </summary>
        [Exportable]
        public OpenLoopEnum Input00OpenLoopValue { get; set; }

        /// <summary>
        /// ورودی 01 نوع
        /// </summary>
        [Exportable]
        public InputTypeEnumNextoJet Input01Type { get; set; }

        /// <summary>
        /// ورودی 01 فیلتر دیجیتال
        /// </summary>
        [Exportable]
        public DigitalFilterEnum Input01DigitalFilter { get; set; }

        /// <summary>
        /// ورودی 01 مقدار حلقه باز
        /// </summary>
        [Exportable]
        public OpenLoopEnum Input01OpenLoopValue { get; set; }

        /// <summary>
        /// ورودی 02 نوع
        /// </summary>
        [Exportable]
        public InputTypeEnumNextoJet Input02Type { get; set; }

        /// <summary>
        /// ورودی 02 فیلتر دیجیتال
        /// </summary>
        [Exportable]
        public DigitalFilterEnum Input02DigitalFilter { get; set; }

        /// <summary>
        /// ورودی 02 مقدار حلقه باز
        /// </summary>
        [Exportable]
        public OpenLoopEnum Input02OpenLoopValue { get; set; }

        /// <summary>
        /// ورودی 03 نوع
        /// </summary>
        [Exportable]
        public InputTypeEnumNextoJet Input03Type { get; set; }

        /// <summary>
        /// ورودی 03 فیلتر دیجیتال
        /// </summary>
        [Exportable]
        public DigitalFilterEnum Input03DigitalFilter { get; set; }

        /// <summary>
        /// ورودی 03 مقدار حلقه باز
        /// </summary>
        [Exportable]
        public OpenLoopEnum Input03OpenLoopValue { get; set; }

        /// <summary>
        /// ورودی 04 نوع
        /// </summary>
        [Exportable]
        public InputTypeEnumNextoJet Input04Type { get; set; }

        /// <summary>
        /// ورودی 04 فیلتر دیجیتال
        /// </summary>
        [Exportable]
        public DigitalFilterEnum Input04DigitalFilter { get; set; }

        /// <summary>
        /// ورودی 04 مقدار حلقه باز
        /// </summary>
        [Exportable]
        public OpenLoopEnum Input04OpenLoopValue { get; set; }

        /// <summary>
        /// ورودی 05 نوع
        /// </summary>
        [Exportable]
        public InputTypeEnumNextoJet Input05Type { get; set; }

        /// <summary>
        /// ورودی 05 فیلتر دیجیتال
        /// </summary>
        [Exportable]
        public DigitalFilterEnum Input05DigitalFilter { get; set; }

        /// <summary>
        /// ورودی 05 مقدار حلقه باز
        /// </summary>
        [Exportable]
        public OpenLoopEnum Input05OpenLoopValue { get; set; }

        /// <summary>
        /// ورودی 06 نوع
        /// </summary>
        [Exportable]
        public InputTypeEnumNextoJet Input06Type { get; set; }

        /// <summary>
        /// ورودی 06 فیلتر دیجیتال
        /// </summary>
        [Exportable]
        public DigitalFilterEnum Input06DigitalFilter { get; set; }

        /// <summary>
        /// ورودی 06 مقدار حلقه باز
        /// </summary>
        [Exportable]
        public OpenLoopEnum Input06OpenLoopValue { get; set; }

        /// <summary>
        /// ورودی 07 نوع
        /// </summary>
        [Exportable]
        public InputTypeEnumNextoJet Input07Type { get; set; }

        /// <summary>
        /// ورودی 07 فیلتر دیجیتال
        /// </summary>
        [Exportable]
        public DigitalFilterEnum Input07DigitalFilter { get; set; }

        /// <summary>
        /// ورودی 07 مقدار حلقه باز
        /// </summary>
        [Exportable]
        public OpenLoopEnum Input07OpenLoopValue { get; set; }


        #endregion InputFilterEnableMasks,
    }
    #endregion UserParameters
}
