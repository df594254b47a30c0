/*
 * Declares a binding object for the fail-safe settings of an NX2020 module: 32 boolean properties
 * with no logic of their own, whose attributes carry the whole mapping by pairing each property
 * with a parameter id and a bit path. The properties fall into four groups of eight. Each group
 * uses one of the consecutive parameter ids 1627394048 to 1627394051, with bits 0 to 7 in order.
 * MetaObject is null until SetDeviceBinding is called, so code that needs it must call that method
 * first.
 */
using _3S.ElreVia.Core.Objects;
using CodeBase.DeviceBinding;
using ImportExport.Attributes;
using Evsatro.Devices.ShapeControllers.Modules;

namespace Evsatro.Devices.ModuleBindings.Modules
{
    /// <summary>
    /// Binds the fail-safe settings of an NX2020 module on the Nexto.CYTATRO connector. Each group of
    /// eight outputs shares one device parameter, and each property maps to one bit of that
    /// parameter's value.
    /// </summary>
    [DeviceBind(typeof(NX2020), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.CYTATRO")]
    [DeviceExportable("NX2020_Parameters", true, ExtraDataType = typeof(ExportExtraCommonFields))]
    public class NX2020ParametersBinding : IDeviceBinding
    {
        #region FailSafeConfigGroup0Output

        /// <summary>
        /// The two Config groups use ids 1627394048 and 1627394049, and the two plain FailSafe
        /// groups use 1627394050 and 1627394051. Moving a property to another group means changing
        /// its id, not just its name.
        /// </summary>
        [ParameterBind(1627394048L, "Value/Bit0")]
        [Exportable]
        public bool FailSafeConfigGroup0Output00 { get; set; }

        [ParameterBind(1627394048L, "Value/Bit1")]
        [Exportable]
        public bool FailSafeConfigGroup0Output01 { get; set; }

        [ParameterBind(1627394048L, "Value/Bit2")]
        [Exportable]
        public bool FailSafeConfigGroup0Output02 { get; set; }

        [ParameterBind(1627394048L, "Value/Bit3")]
        [Exportable]
        public bool FailSafeConfigGroup0Output03 { get; set; }

        [ParameterBind(1627394048L, "Value/Bit4")]
        [Exportable]
        public bool FailSafeConfigGroup0Output04 { get; set; }

        [ParameterBind(1627394048L, "Value/Bit5")]
        [Exportable]
        public bool FailSafeConfigGroup0Output05 { get; set; }

        [ParameterBind(1627394048L, "Value/Bit6")]
        [Exportable]
        public bool FailSafeConfigGroup0Output06 { get; set; }

        [ParameterBind(1627394048L, "Value/Bit7")]
        [Exportable]
        public bool FailSafeConfigGroup0Output07 { get; set; }
        #endregion

        #region FailSafeConfigGroup1Output

        /// <summary>
        /// The name suffixes 10 to 17 in this group do not follow the bit numbers: Output10 reads
        /// Bit0 and Output17 reads Bit7. The bit path, not the name, decides which bit a property
        /// holds.
        /// </summary>
        [ParameterBind(1627394049L, "Value/Bit0")]
        [Exportable]
        public bool FailSafeConfigGroup1Output10 { get; set; }

        [ParameterBind(1627394049L, "Value/Bit1")]
        [Exportable]
        public bool FailSafeConfigGroup1Output11 { get; set; }

        [ParameterBind(1627394049L, "Value/Bit2")]
        [Exportable]
        public bool FailSafeConfigGroup1Output12 { get; set; }

        [ParameterBind(1627394049L, "Value/Bit3")]
        [Exportable]
        public bool FailSafeConfigGroup1Output13 { get; set; }

        [ParameterBind(1627394049L, "Value/Bit4")]
        [Exportable]
        public bool FailSafeConfigGroup1Output14 { get; set; }

        [ParameterBind(1627394049L, "Value/Bit5")]
        [Exportable]
        public bool FailSafeConfigGroup1Output15 { get; set; }

        [ParameterBind(1627394049L, "Value/Bit6")]
        [Exportable]
        public bool FailSafeConfigGroup1Output16 { get; set; }

        [ParameterBind(1627394049L, "Value/Bit7")]
        [Exportable]
        public bool FailSafeConfigGroup1Output17 { get; set; }
        #endregion

        #region FailSafeGroup0Output

        /// <summary>
        /// The plain FailSafe groups repeat the same bit layout on their own parameter ids.
        /// FailSafeGroup0Output05 and FailSafeConfigGroup0Output05 both read bit 5, but of two
        /// different parameter values.
        /// </summary>
        [ParameterBind(1627394050L, "Value/Bit0")]
        [Exportable]
        public bool FailSafeGroup0Output00 { get; set; }

        [ParameterBind(1627394050L, "Value/Bit1")]
        [Exportable]
        public bool FailSafeGroup0Output01 { get; set; }

        [ParameterBind(1627394050L, "Value/Bit2")]
        [Exportable]
        public bool FailSafeGroup0Output02 { get; set; }

        [ParameterBind(1627394050L, "Value/Bit3")]
        [Exportable]
        public bool FailSafeGroup0Output03 { get; set; }

        [ParameterBind(1627394050L, "Value/Bit4")]
        [Exportable]
        public bool FailSafeGroup0Output04 { get; set; }

        [ParameterBind(1627394050L, "Value/Bit5")]
        [Exportable]
        public bool FailSafeGroup0Output05 { get; set; }

        [ParameterBind(1627394050L, "Value/Bit6")]
        [Exportable]
        public bool FailSafeGroup0Output06 { get; set; }

        [ParameterBind(1627394050L, "Value/Bit7")]
        [Exportable]
        public bool FailSafeGroup0Output07 { get; set; }
        #endregion

        #region FailSafeGroup1Output

        /// <summary>
        /// This group is named like the second Config group, so Output1N maps to BitN of
        /// 1627394051.
        /// </summary>
        [ParameterBind(1627394051L, "Value/Bit0")]
        [Exportable]
        public bool FailSafeGroup1Output10 { get; set; }

        [ParameterBind(1627394051L, "Value/Bit1")]
        [Exportable]
        public bool FailSafeGroup1Output11 { get; set; }

        [ParameterBind(1627394051L, "Value/Bit2")]
        [Exportable]
        public bool FailSafeGroup1Output12 { get; set; }

        [ParameterBind(1627394051L, "Value/Bit3")]
        [Exportable]
        public bool FailSafeGroup1Output13 { get; set; }

        [ParameterBind(1627394051L, "Value/Bit4")]
        [Exportable]
        public bool FailSafeGroup1Output14 { get; set; }

        [ParameterBind(1627394051L, "Value/Bit5")]
        [Exportable]
        public bool FailSafeGroup1Output15 { get; set; }

        [ParameterBind(1627394051L, "Value/Bit6")]
        [Exportable]
        public bool FailSafeGroup1Output16 { get; set; }

        [ParameterBind(1627394051L, "Value/Bit7")]
        [Exportable]
        public bool FailSafeGroup1Output17 { get; set; }
        #endregion

        #region IDeviceBinding Members

        /// <summary>
        /// Holds the object SetDeviceBinding last received and is null before the first call. The
        /// private setter makes that method the only way to change it.
        /// </summary>
        public IMetaObject MetaObject { get; private set; }

        /// <summary>
        /// Stores the reference as given, so passing null clears MetaObject and a second call
        /// replaces the earlier object.
        /// </summary>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }

        #endregion
    }
}
