/*
 * Declares the NX2001 module's parameters as bool properties, one per bit, bound to four
 * identifiers from 0x61001000 to 0x61001003, with no whole-value or enum parameters. The first two
 * identifiers carry the FailSafeConfig properties for Group0 and Group1. The next two carry the
 * matching FailSafe properties, and each identifier uses bits 0 to 7 only. Every property is
 * exportable under the NX2001_Parameters name. The class's only behaviour is storing the meta
 * object passed to SetDeviceBinding.
 */
using _3S.ElreVia.Core.Objects;
using CodeBase.DeviceBinding;
using ImportExport.Attributes;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Devices.ShapeControllers.Modules;

namespace Evsatro.Devices.ModuleBindings.Modules
{
    #region Parameter Binding for the NX2001 module
    /// <summary>
    /// The DeviceBind and ConnectorBind values match those of the NX2001 mapping binding, which
    /// ties both classes to the same NX2001 type and connector.
    /// </summary>
    [DeviceBind(typeof(NX2001), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.CYTATRO")]
    [DeviceExportable("NX2001_Parameters", true, ExtraDataType = typeof(ExportExtraCommonFields))]
    public class NX2001ParametersBinding : IDeviceBinding
    {
        #region Binding
        /// <summary>
        /// Parameter 0x61001000 holds the Group0 config bits, mapping Bit0 through Bit7 onto
        /// FailSafeConfigGroup0Output00 through FailSafeConfigGroup0Output07.
        /// </summary>
        [ParameterBind(0x61001000, "Value/Bit0")]
        [Exportable]
        public bool FailSafeConfigGroup0Output00 { get; set; }

        [ParameterBind(0x61001000, "Value/Bit1")]
        [Exportable]
        public bool FailSafeConfigGroup0Output01 { get; set; }

        [ParameterBind(0x61001000, "Value/Bit2")]
        [Exportable]
        public bool FailSafeConfigGroup0Output02 { get; set; }

        [ParameterBind(0x61001000, "Value/Bit3")]
        [Exportable]
        public bool FailSafeConfigGroup0Output03 { get; set; }

        [ParameterBind(0x61001000, "Value/Bit4")]
        [Exportable]
        public bool FailSafeConfigGroup0Output04 { get; set; }

        [ParameterBind(0x61001000, "Value/Bit5")]
        [Exportable]
        public bool FailSafeConfigGroup0Output05 { get; set; }

        [ParameterBind(0x61001000, "Value/Bit6")]
        [Exportable]
        public bool FailSafeConfigGroup0Output06 { get; set; }

        [ParameterBind(0x61001000, "Value/Bit7")]
        [Exportable]
        public bool FailSafeConfigGroup0Output07 { get; set; }

        /// <summary>
        /// Group1 names count from 10 to 17 while the bit restarts at Bit0 in 0x61001001. So
        /// FailSafeConfigGroup1Output10 is Bit0 and FailSafeConfigGroup1Output17 is Bit7.
        /// </summary>
        [ParameterBind(0x61001001, "Value/Bit0")]
        [Exportable]
        public bool FailSafeConfigGroup1Output10 { get; set; }

        [ParameterBind(0x61001001, "Value/Bit1")]
        [Exportable]
        public bool FailSafeConfigGroup1Output11 { get; set; }

        [ParameterBind(0x61001001, "Value/Bit2")]
        [Exportable]
        public bool FailSafeConfigGroup1Output12 { get; set; }

        [ParameterBind(0x61001001, "Value/Bit3")]
        [Exportable]
        public bool FailSafeConfigGroup1Output13 { get; set; }

        [ParameterBind(0x61001001, "Value/Bit4")]
        [Exportable]
        public bool FailSafeConfigGroup1Output14 { get; set; }

        [ParameterBind(0x61001001, "Value/Bit5")]
        [Exportable]
        public bool FailSafeConfigGroup1Output15 { get; set; }

        [ParameterBind(0x61001001, "Value/Bit6")]
        [Exportable]
        public bool FailSafeConfigGroup1Output16 { get; set; }

        [ParameterBind(0x61001001, "Value/Bit7")]
        [Exportable]
        public bool FailSafeConfigGroup1Output17 { get; set; }

        /// <summary>
        /// 0x61001002 repeats the Group0 layout for the FailSafe properties. For example,
        /// FailSafeGroup0Output05 is Bit5, the same bit that FailSafeConfigGroup0Output05 uses in
        /// 0x61001000.
        /// </summary>
        [ParameterBind(0x61001002, "Value/Bit0")]
        [Exportable]
        public bool FailSafeGroup0Output00 { get; set; }

        [ParameterBind(0x61001002, "Value/Bit1")]
        [Exportable]
        public bool FailSafeGroup0Output01 { get; set; }

        [ParameterBind(0x61001002, "Value/Bit2")]
        [Exportable]
        public bool FailSafeGroup0Output02 { get; set; }

        [ParameterBind(0x61001002, "Value/Bit3")]
        [Exportable]
        public bool FailSafeGroup0Output03 { get; set; }

        [ParameterBind(0x61001002, "Value/Bit4")]
        [Exportable]
        public bool FailSafeGroup0Output04 { get; set; }

        [ParameterBind(0x61001002, "Value/Bit5")]
        [Exportable]
        public bool FailSafeGroup0Output05 { get; set; }

        [ParameterBind(0x61001002, "Value/Bit6")]
        [Exportable]
        public bool FailSafeGroup0Output06 { get; set; }

        [ParameterBind(0x61001002, "Value/Bit7")]
        [Exportable]
        public bool FailSafeGroup0Output07 { get; set; }

        /// <summary>
        /// 0x61001003 mirrors 0x61001001 bit for bit. So FailSafeGroup1Output12 and
        /// FailSafeConfigGroup1Output12 each sit on Bit2 of their own parameter.
        /// </summary>
        [ParameterBind(0x61001003, "Value/Bit0")]
        [Exportable]
        public bool FailSafeGroup1Output10 { get; set; }

        [ParameterBind(0x61001003, "Value/Bit1")]
        [Exportable]
        public bool FailSafeGroup1Output11 { get; set; }

        [ParameterBind(0x61001003, "Value/Bit2")]
        [Exportable]
        public bool FailSafeGroup1Output12 { get; set; }

        [ParameterBind(0x61001003, "Value/Bit3")]
        [Exportable]
        public bool FailSafeGroup1Output13 { get; set; }

        [ParameterBind(0x61001003, "Value/Bit4")]
        [Exportable]
        public bool FailSafeGroup1Output14 { get; set; }

        [ParameterBind(0x61001003, "Value/Bit5")]
        [Exportable]
        public bool FailSafeGroup1Output15 { get; set; }

        [ParameterBind(0x61001003, "Value/Bit6")]
        [Exportable]
        public bool FailSafeGroup1Output16 { get; set; }

        [ParameterBind(0x61001003, "Value/Bit7")]
        [Exportable]
        public bool FailSafeGroup1Output17 { get; set; }
        #endregion

        #region Implementation of IDeviceBinding Interfaces
        /// <summary>
        /// Null until SetDeviceBinding assigns it. The private setter makes that method the only
        /// writer.
        /// </summary>
        public IMetaObject MetaObject { get; private set; }

        public void SetDeviceBinding(IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }
        #endregion
    }
    #endregion
}
