/*
 * Packs sixteen per-input filter enable flags and one filter time constant into a five-byte
 * parameter string, and unpacks such a string back into exportable properties. Every read of
 * UserParameter rebuilds the bytes from the properties, so the properties are the source of truth.
 * The setter decodes a string back into them only when it yields exactly five bytes. Getter and
 * setter use the same byte and position pairs, so any layout change must be made in both.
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
    /// کلاس تنظیمات گریدی مشترک ماژول جک کارت 24v پشتی
    /// </summary>
    public class CommonNJ1001DpParametersGridBinding : IDeviceBinding
    {
        /// <summary>
        /// Expected byte count of the block. The getter's reallocation check and the setter's
        /// decode guard both compare against it, so changing it changes which strings are accepted.
        /// </summary>
        private readonly int _userParameterSize = 5;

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
        /// Holds the last string produced by the getter or passed to the setter. The getter
        /// overwrites it on every read, so a rejected string set earlier is never returned later.
        /// </summary>
        private string _userParameter;
        /// <summary>
        /// Working buffer shared by getter and setter. The getter never writes bytes 0 and 1, so
        /// after a valid five-byte string is set, those two bytes pass through unchanged when it is
        /// read back.
        /// </summary>
        private byte[] _userParameterBytes;

        /// <summary>
        /// پارامتر گریهای گانه ماژول جک کارت 24v پشتی
        /// </summary>
        [ParameterBind(327681, "userParameter")]
        public string UserParameter
        {
            get
            {
                // A null or wrong-length buffer is replaced with a zeroed five-byte array before
                // any field is written. This happens, for example, after setting a string that
                // decodes to three bytes, and in that case bytes 0 and 1 read back as zero.
                if (_userParameterBytes == null || _userParameterBytes.Length != _userParameterSize)
                {
                    _userParameterBytes = new byte[_userParameterSize];
                }

                // Byte 2 carries the flags of inputs 00 to 07 at positions 0 to 7, in input order.
                // The byte is passed by reference, so the buffer slot itself is updated.
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 0, (int)Input00FilterEnableMask);

                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 1, (int)Input01FilterEnableMask);

                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 2, (int)Input02FilterEnableMask);

                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 3, (int)Input03FilterEnableMask);

                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 4, (int)Input04FilterEnableMask);

                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 5, (int)Input05FilterEnableMask);

                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 6, (int)Input06FilterEnableMask);

                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 7, (int)Input07FilterEnableMask);

                // Byte 3 carries inputs 10 to 17 the same way, with position n for input 1n. For
                // example, Input13FilterEnableMask goes to byte 3 at position 3.
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 0, (int)Input10FilterEnableMask);

                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 1, (int)Input11FilterEnableMask);

                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 2, (int)Input12FilterEnableMask);

                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 3, (int)Input13FilterEnableMask);

                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 4, (int)Input14FilterEnableMask);

                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 5, (int)Input15FilterEnableMask);

                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 6, (int)Input16FilterEnableMask);

                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 7, (int)Input17FilterEnableMask);

                // The time constant fills all of byte 4. The cast keeps only the low eight bits,
                // so 258 would be stored as 2; the property's verifier declares the range 2 to
                // 255.
                _userParameterBytes[4] = (byte)InputFilterTimeConstant;

                // The fresh encoding is cached in _userParameter as a side effect of reading, then
                // returned.
                return _userParameter = ParameterHelper.ConvertByteArrayToStringParam(_userParameterBytes);
            }
            set
            {
                _userParameter = value;
                // The buffer takes the decoded bytes whatever their length, before the size check
                // below.
                _userParameterBytes = ParameterHelper.ConvertStringParamToByteArray(_userParameter);
                // Only an exact five-byte decode updates the properties. Any other length leaves
                // every property unchanged, and the odd-length buffer stays until the next get
                // replaces it.
                if (_userParameterBytes.Length == _userParameterSize)
                {
                    // Reads back the same byte 2 positions 0 to 7 that the getter writes, so each
                    // flag round-trips through its own position.
                    Input00FilterEnableMask = (TrueFalseEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 0);
                    Input01FilterEnableMask = (TrueFalseEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 1);
                    Input02FilterEnableMask = (TrueFalseEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 2);
                    Input03FilterEnableMask = (TrueFalseEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 3);
                    Input04FilterEnableMask = (TrueFalseEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 4);
                    Input05FilterEnableMask = (TrueFalseEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 5);
                    Input06FilterEnableMask = (TrueFalseEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 6);
                    Input07FilterEnableMask = (TrueFalseEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 7);

                    // Byte 3 positions 0 to 7 map back to inputs 10 to 17, mirroring the getter.
                    Input10FilterEnableMask = (TrueFalseEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 0);
                    Input11FilterEnableMask = (TrueFalseEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 1);
                    Input12FilterEnableMask = (TrueFalseEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 2);
                    Input13FilterEnableMask = (TrueFalseEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 3);
                    Input14FilterEnableMask = (TrueFalseEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 4);
                    Input15FilterEnableMask = (TrueFalseEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 5);
                    Input16FilterEnableMask = (TrueFalseEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 6);
                    Input17FilterEnableMask = (TrueFalseEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 7);

                    // The whole of byte 4 becomes the time constant, so the decoded value lies
                    // between 0 and 255 and is not checked against the 2 to 255 range here.
                    InputFilterTimeConstant = _userParameterBytes[4];
                }
            }
        }

        /// <summary>
        /// 0 ورودی فیلتر فعال 
        /// </summary>
        [Exportable]
        public TrueFalseEnum Input00FilterEnableMask { get; set; }

        /// <summary>
        /// 1 ورودی فیلتر فعال 
        /// </summary>
        [Exportable]
        public TrueFalseEnum Input01FilterEnableMask { get; set; }

        /// <summary>
        /// 2 ورودی فیلتر فعال 
        /// </summary>
        [Exportable]
        public TrueFalseEnum Input02FilterEnableMask { get; set; }

        /// <summary>
        /// 3 ورودی فیلتر فعال 
        /// </summary>
        [Exportable]
        public TrueFalseEnum Input03FilterEnableMask { get; set; }

        /// <summary>
        /// 4 ورودی فیلتر فعال 
        /// </summary>
        [Exportable]
        public TrueFalseEnum Input04FilterEnableMask { get; set; }

        /// <summary>
        /// 5 ورودی فیلتر فعال 
        /// </summary>
        [Exportable]
        public TrueFalseEnum Input05FilterEnableMask { get; set; }

        /// <summary>
        /// 6 ورودی فیلتر فعال 
        /// </summary>
        [Exportable]
        public TrueFalseEnum Input06FilterEnableMask { get; set; }

        /// <summary>
        /// 7 ورودی فیلتر فعال 
        /// </summary>
        [Exportable]
        public TrueFalseEnum Input07FilterEnableMask { get; set; }

        /// <summary>
        /// 10 ورودی فیلتر فعال 
        /// </summary>
        [Exportable]
        public TrueFalseEnum Input10FilterEnableMask { get; set; }

        /// <summary>
        /// 11 ورودی فیلتر فعال 
        /// </summary>
        [Exportable]
        public TrueFalseEnum Input11FilterEnableMask { get; set; }

        /// <summary>
        /// 12 ورودی فیلتر فعال 
        /// </summary>
        [Exportable]
        public TrueFalseEnum Input12FilterEnableMask { get; set; }

        /// <summary>
        /// 13 ورودی فیلتر فعال 
        /// </summary>
        [Exportable]
        public TrueFalseEnum Input13FilterEnableMask { get; set; }

        /// <summary>
        /// 14 ورودی فیلتر فعال 
        /// </summary>
        [Exportable]
        public TrueFalseEnum Input14FilterEnableMask { get; set; }

        /// <summary>
        /// 15 ورودی فیلتر فعال 
        /// </summary>
        [Exportable]
        public TrueFalseEnum Input15FilterEnableMask { get; set; }

        /// <summary>
        /// 16 ورودی فیلتر فعال 
        /// </summary>
        [Exportable]
        public TrueFalseEnum Input16FilterEnableMask { get; set; }

        /// <summary>
        /// 17 ورودی فیلتر فعال 
        /// </summary>
        [Exportable]
        public TrueFalseEnum Input17FilterEnableMask { get; set; }

        /// <summary>
        /// داده فیلتر ورودی زمان ثابت
        /// </summary>
        [Exportable]
        [CodeBase.Verifiers.RangeIntVerifier(nameof(InputFilterTimeConstant), 0b_00000010, 0b_11111111)]
        public int InputFilterTimeConstant { get; set; }

        #endregion InputFilterEnableMasks,
    }
    #endregion UserParameters
}
