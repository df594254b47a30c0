/*
 * Exposes the per-input settings of the NJ6001 as plain properties, each tied to one connector
 * parameter id so that export and import can move them between the device and files named
 * "NJ6001_Parameters". The properties hold no logic and only store what the binding layer reads or
 * writes through the ParameterBind ids. There are six inputs, each with a type and a digital
 * filter, on consecutive ids from 0x61001000.
 */
using CodeBase.DeviceBinding;
using ImportExport.Attributes;
using _3S.ElreVia.Core.Objects;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.ShapeControllers.Modules;

namespace Evsatro.Devices.ModuleBindings.Modules
{
    /// <summary>
    /// Applies to NJ6001 devices on the Nexto.CYTATRO connector, and adds the common export fields
    /// through ExportExtraCommonFields.
    /// </summary>
    [DeviceBind(typeof(NJ6001), "DeviceIdentificationId")]
    [ConnectorBind("Nexto.CYTATRO")]
    [DeviceExportable("NJ6001_Parameters", true, ExtraDataType = typeof(ExportExtraCommonFields))]
    public class NJ6001ParametersBinding : IDeviceBinding
    {
        /// <summary>
        /// Ids alternate between type and filter, so input n uses 0x61001000 + 2n for its type and
        /// the next id for its filter; input 05 lands on 0x6100100A and 0x6100100B.
        /// </summary>
        [Exportable]
        [ParameterBind(0x61001000, "Value")]
        public InputTypeEnumNextoJet Input00Type
        {
            get;
            set;
        }

        [Exportable]
        [ParameterBind(0x61001001, "Value")]
        public DigitalFilterEnum Input00DigitalFilter
        {
            get;
            set;
        }

        [Exportable]
        [ParameterBind(0x61001002, "Value")]
        public InputTypeEnumNextoJet Input01Type
        {
            get;
            set;
        }

        [Exportable]
        [ParameterBind(0x61001003, "Value")]
        public DigitalFilterEnum Input01DigitalFilter
        {
            get;
            set;
        }

        [Exportable]
        [ParameterBind(0x61001004, "Value")]
        public InputTypeEnumNextoJet Input02Type
        {
            get;
            set;
        }

        [Exportable]
        [ParameterBind(0x61001005, "Value")]
        public DigitalFilterEnum Input02DigitalFilter
        {
            get;
            set;
        }

        [Exportable]
        [ParameterBind(0x61001006, "Value")]
        public InputTypeEnumNextoJet Input03Type
        {
            get;
            set;
        }

        [Exportable]
        [ParameterBind(0x61001007, "Value")]
        public DigitalFilterEnum Input03DigitalFilter
        {
            get;
            set;
        }

        [Exportable]
        [ParameterBind(0x61001008, "Value")]
        public InputTypeEnumNextoJet Input04Type
        {
            get;
            set;
        }

        [Exportable]
        [ParameterBind(0x61001009, "Value")]
        public DigitalFilterEnum Input04DigitalFilter
        {
            get;
            set;
        }

        [Exportable]
        [ParameterBind(0x6100100A, "Value")]
        public InputTypeEnumNextoJet Input05Type
        {
            get;
            set;
        }

        [Exportable]
        [ParameterBind(0x6100100B, "Value")]
        public DigitalFilterEnum Input05DigitalFilter
        {
            get;
            set;
        }

        #region Properties

        /// <summary>
        /// Holds the device object given to SetDeviceBinding; it stays null until that call is
        /// made.
        /// </summary>
        public IMetaObject MetaObject { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Only records the device object; nothing is read from or written to the device at this
        /// point.
        /// </summary>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }

        #endregion
    }
}
