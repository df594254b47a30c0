/*
 * Holds the enable state of four rails and an input/output choice for eight positions on each
 * rail, and packs them into a six-byte user parameter string. Reading UserParameter writes every
 * property into its byte and position, then converts the bytes to a string. Assigning it converts
 * the string back to bytes and, only when exactly six bytes result, decodes every property from
 * them. Between the two directions the properties are the state that counts, because each read
 * rebuilds the bytes from them. SetDeviceBinding only records the meta object and plays no part in
 * the encoding.
 */
using _3S.ElreVia.Core.Objects;
using CodeBase.DeviceBinding;
using ImportExport.Attributes;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Utilities;

namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Ponto
{
    /// <summary>
    /// Implements IDeviceBinding; the 36 rail and position properties are the editable state, and
    /// UserParameter is their packed form.
    /// </summary>
    public class CommonPO7081DpParametersGridBinding : IDeviceBinding
    {
        /// <summary>
        /// Rail0 to Rail3 live in byte 1 of the user parameter, each at the position equal to its
        /// rail number, so Rail2 is byte 1, position 2.
        /// </summary>
        [Exportable]
        public EnableDisableEnum Rail0 { get; set; }

        [Exportable]
        public EnableDisableEnum Rail1 { get; set; }

        [Exportable]
        public EnableDisableEnum Rail2 { get; set; }

        [Exportable]
        public EnableDisableEnum Rail3 { get; set; }

        /// <summary>
        /// Position properties for rail N go to byte N + 2, at the position given by their own
        /// index; Rail0Position0 to Rail0Position7 fill byte 2, positions 0 to 7.
        /// </summary>
        [Exportable]
        public InputOutputEnum Rail0Position0 { get; set; }

        [Exportable]
        public InputOutputEnum Rail0Position1 { get; set; }

        [Exportable]
        public InputOutputEnum Rail0Position2 { get; set; }

        [Exportable]
        public InputOutputEnum Rail0Position3 { get; set; }

        [Exportable]
        public InputOutputEnum Rail0Position4 { get; set; }

        [Exportable]
        public InputOutputEnum Rail0Position5 { get; set; }

        [Exportable]
        public InputOutputEnum Rail0Position6 { get; set; }

        [Exportable]
        public InputOutputEnum Rail0Position7 { get; set; }

        /// <summary>
        /// Rail1 positions fill byte 3; for example Rail1Position6 is byte 3, position 6.
        /// </summary>
        [Exportable]
        public InputOutputEnum Rail1Position0 { get; set; }

        [Exportable]
        public InputOutputEnum Rail1Position1 { get; set; }

        [Exportable]
        public InputOutputEnum Rail1Position2 { get; set; }

        [Exportable]
        public InputOutputEnum Rail1Position3 { get; set; }

        [Exportable]
        public InputOutputEnum Rail1Position4 { get; set; }

        [Exportable]
        public InputOutputEnum Rail1Position5 { get; set; }

        [Exportable]
        public InputOutputEnum Rail1Position6 { get; set; }

        [Exportable]
        public InputOutputEnum Rail1Position7 { get; set; }

        /// <summary>
        /// Rail2 positions fill byte 4, so Rail2Position5 is read and written at byte 4, position
        /// 5.
        /// </summary>
        [Exportable]
        public InputOutputEnum Rail2Position0 { get; set; }

        [Exportable]
        public InputOutputEnum Rail2Position1 { get; set; }

        [Exportable]
        public InputOutputEnum Rail2Position2 { get; set; }

        [Exportable]
        public InputOutputEnum Rail2Position3 { get; set; }

        [Exportable]
        public InputOutputEnum Rail2Position4 { get; set; }

        [Exportable]
        public InputOutputEnum Rail2Position5 { get; set; }

        [Exportable]
        public InputOutputEnum Rail2Position6 { get; set; }

        [Exportable]
        public InputOutputEnum Rail2Position7 { get; set; }

        /// <summary>
        /// Rail3 positions fill byte 5, the last byte of the six-byte parameter.
        /// </summary>
        [Exportable]
        public InputOutputEnum Rail3Position0 { get; set; }

        [Exportable]
        public InputOutputEnum Rail3Position1 { get; set; }

        [Exportable]
        public InputOutputEnum Rail3Position2 { get; set; }

        [Exportable]
        public InputOutputEnum Rail3Position3 { get; set; }

        [Exportable]
        public InputOutputEnum Rail3Position4 { get; set; }

        [Exportable]
        public InputOutputEnum Rail3Position5 { get; set; }

        [Exportable]
        public InputOutputEnum Rail3Position6 { get; set; }

        [Exportable]
        public InputOutputEnum Rail3Position7 { get; set; }

        /// <summary>
        /// Expected byte count of the packed parameter: the getter never writes index 0, index 1
        /// holds the rail enables, and indices 2 to 5 each hold one rail's positions.
        /// </summary>
        private int _userParameterSize = 6;
        /// <summary>
        /// Caches the most recent string: the setter stores its input here and the getter stores
        /// its result.
        /// </summary>
        private string _userParameter;
        /// <summary>
        /// Working buffer shared by getter and setter; after a set it holds the decoded bytes,
        /// which is how byte 0 carries over into the next get.
        /// </summary>
        private byte[] _userParameterBytes;
        /// <summary>
        /// Binds this property to the parameter named userParameter under the given id; its string
        /// form is whatever ParameterHelper produces from the six bytes.
        /// </summary>
        [ParameterBind(327681L, "userParameter")]
        public string UserParameter
        {
            // Encodes rather than caches: every read rewrites bytes 1 to 5 from the current
            // property values, so changes made through the individual properties show up here.
            get
            {
                // Reallocates when the buffer is missing or when a set left it at another length,
                // giving six zero bytes; a buffer of the right length is reused, so byte 0 keeps
                // what the last set decoded.
                if (_userParameterBytes == null || _userParameterBytes.Length != _userParameterSize)
                {
                    _userParameterBytes = new byte[_userParameterSize];
                }

                // Each call writes one enum's integer value into the given position of byte 1;
                // positions 4 to 7 of this byte are not written here.
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[1], 0, (int) Rail0);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[1], 1, (int) Rail1);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[1], 2, (int) Rail2);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[1], 3, (int) Rail3);

                // Byte 2 takes all eight positions of rail 0, in order.
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 0, (int) Rail0Position0);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 1, (int) Rail0Position1);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 2, (int) Rail0Position2);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 3, (int) Rail0Position3);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 4, (int) Rail0Position4);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 5, (int) Rail0Position5);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 6, (int) Rail0Position6);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[2], 7, (int) Rail0Position7);

                // Byte 3 is rail 1, following the same byte = rail + 2 rule.
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 0, (int) Rail1Position0);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 1, (int) Rail1Position1);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 2, (int) Rail1Position2);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 3, (int) Rail1Position3);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 4, (int) Rail1Position4);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 5, (int) Rail1Position5);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 6, (int) Rail1Position6);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 7, (int) Rail1Position7);

                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[4], 0, (int) Rail2Position0);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[4], 1, (int) Rail2Position1);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[4], 2, (int) Rail2Position2);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[4], 3, (int) Rail2Position3);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[4], 4, (int) Rail2Position4);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[4], 5, (int) Rail2Position5);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[4], 6, (int) Rail2Position6);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[4], 7, (int) Rail2Position7);

                // Byte 5 is rail 3; indexing up to 5 is in range because the length check above
                // guarantees six bytes.
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[5], 0, (int) Rail3Position0);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[5], 1, (int) Rail3Position1);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[5], 2, (int) Rail3Position2);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[5], 3, (int) Rail3Position3);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[5], 4, (int) Rail3Position4);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[5], 5, (int) Rail3Position5);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[5], 6, (int) Rail3Position6);
                OperatingOverBytes.SetValueToByte(ref _userParameterBytes[5], 7, (int) Rail3Position7);

                // Stores the converted string as well as returning it, so the cached string
                // matches the last read.
                return _userParameter = ParameterHelper.ConvertByteArrayToStringParam(_userParameterBytes);
            }
            // Decodes only when the string converts to exactly six bytes; otherwise every property
            // keeps its previous value, and the next get discards the wrong-length buffer and
            // rebuilds from those values.
            set
            {
                // The raw value is cached even when it later turns out to have the wrong length.
                _userParameter = value;
                _userParameterBytes = ParameterHelper.ConvertStringParamToByteArray(_userParameter);
                if (_userParameterBytes.Length == _userParameterSize)
                {
                    // Reads each rail flag back from the same byte 1 position the getter wrote, so
                    // a get followed by a set gives back the same properties.
                    Rail0 = (EnableDisableEnum) OperatingOverBytes.GetValueFromByte(_userParameterBytes[1], 0);
                    Rail1 = (EnableDisableEnum) OperatingOverBytes.GetValueFromByte(_userParameterBytes[1], 1);
                    Rail2 = (EnableDisableEnum) OperatingOverBytes.GetValueFromByte(_userParameterBytes[1], 2);
                    Rail3 = (EnableDisableEnum) OperatingOverBytes.GetValueFromByte(_userParameterBytes[1], 3);

                    // Bytes 2 to 5 are decoded with the same layout the getter uses, byte = rail +
                    // 2 and position = index; byte 0 is not decoded into any property.
                    Rail0Position0 = (InputOutputEnum) OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 0);
                    Rail0Position1 = (InputOutputEnum) OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 1);
                    Rail0Position2 = (InputOutputEnum) OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 2);
                    Rail0Position3 = (InputOutputEnum) OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 3);
                    Rail0Position4 = (InputOutputEnum) OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 4);
                    Rail0Position5 = (InputOutputEnum) OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 5);
                    Rail0Position6 = (InputOutputEnum) OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 6);
                    Rail0Position7 = (InputOutputEnum) OperatingOverBytes.GetValueFromByte(_userParameterBytes[2], 7);

                    Rail1Position0 = (InputOutputEnum) OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 0);
                    Rail1Position1 = (InputOutputEnum) OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 1);
                    Rail1Position2 = (InputOutputEnum) OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 2);
                    Rail1Position3 = (InputOutputEnum) OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 3);
                    Rail1Position4 = (InputOutputEnum) OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 4);
                    Rail1Position5 = (InputOutputEnum) OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 5);
                    Rail1Position6 = (InputOutputEnum) OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 6);
                    Rail1Position7 = (InputOutputEnum) OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 7);

                    Rail2Position0 = (InputOutputEnum) OperatingOverBytes.GetValueFromByte(_userParameterBytes[4], 0);
                    Rail2Position1 = (InputOutputEnum) OperatingOverBytes.GetValueFromByte(_userParameterBytes[4], 1);
                    Rail2Position2 = (InputOutputEnum) OperatingOverBytes.GetValueFromByte(_userParameterBytes[4], 2);
                    Rail2Position3 = (InputOutputEnum) OperatingOverBytes.GetValueFromByte(_userParameterBytes[4], 3);
                    Rail2Position4 = (InputOutputEnum) OperatingOverBytes.GetValueFromByte(_userParameterBytes[4], 4);
                    Rail2Position5 = (InputOutputEnum) OperatingOverBytes.GetValueFromByte(_userParameterBytes[4], 5);
                    Rail2Position6 = (InputOutputEnum) OperatingOverBytes.GetValueFromByte(_userParameterBytes[4], 6);
                    Rail2Position7 = (InputOutputEnum) OperatingOverBytes.GetValueFromByte(_userParameterBytes[4], 7);

                    Rail3Position0 = (InputOutputEnum) OperatingOverBytes.GetValueFromByte(_userParameterBytes[5], 0);
                    Rail3Position1 = (InputOutputEnum) OperatingOverBytes.GetValueFromByte(_userParameterBytes[5], 1);
                    Rail3Position2 = (InputOutputEnum) OperatingOverBytes.GetValueFromByte(_userParameterBytes[5], 2);
                    Rail3Position3 = (InputOutputEnum) OperatingOverBytes.GetValueFromByte(_userParameterBytes[5], 3);
                    Rail3Position4 = (InputOutputEnum) OperatingOverBytes.GetValueFromByte(_userParameterBytes[5], 4);
                    Rail3Position5 = (InputOutputEnum) OperatingOverBytes.GetValueFromByte(_userParameterBytes[5], 5);
                    Rail3Position6 = (InputOutputEnum) OperatingOverBytes.GetValueFromByte(_userParameterBytes[5], 6);
                    Rail3Position7 = (InputOutputEnum) OperatingOverBytes.GetValueFromByte(_userParameterBytes[5], 7);
                }
            }
        }

        /// <summary>
        /// Set only through SetDeviceBinding, and null until that is called.
        /// </summary>
        public IMetaObject MetaObject { get; private set; }

        /// <summary>
        /// Sets a DeviceBinding
        /// </summary>
        /// <param name="metaObject">The metaObject</param>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            // Only stores the reference; no parameter values are read from or written to the meta
            // object here.
            MetaObject = metaObject;
        }
    }
}
