using System.Diagnostics.CodeAnalysis;

using _3S.ElreVia.Core.Objects;

using CodeBase.DeviceBinding;

using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Devices.ShapeControllers.CompactPlcs;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    /// <summary>
    /// RTD inputs device binding.
    /// </summary>
    [DeviceBind(typeof(XP325), "DeviceIdentificationId","")]
    [ConnectorBind("Nexto.IO")]
    public class XP325IoRtdInputsBinding : IDeviceBinding
    {
        /// <summary>
        /// Number of channels with this property.
        /// </summary>
        public const int ChannelsCount = 2;

        /// <summary>
        /// Number of channels with this property.
        /// </summary>
        public const int PropertiesPerChannel = 2;
        
        /// <summary>
        /// Each channel spans three ids but only two are bound here; the id at offset 1 has no
        /// property. Channel n starts at 2147485186 plus its Channel constant, so the R01 filter is
        /// 2147485186 + 3 + 2 = 2147485191. TemperatureUnit sits just before this block.
        /// </summary>
        private const int ParametersPerChannel = 3;
        private const int TypeOffset = 0;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields", Justification = "Existent code will not be changed, only avoid this implementation in future code.")]
        private const int WireConfig = 1;
        private const int FilterOffset = 2;

        /// <summary>
        /// Channel1 is an id offset of one ParametersPerChannel, not a channel number.
        /// </summary>
        private const int Channel0 = 0;
        private const int Channel1 = 3;

        /// <summary>
        /// Gets or sets Temperature Unit.
        /// </summary>
        [ParameterBind(2147485185)]
        public TemperatureUnitEnum TemperatureUnit { get; set; }

        /// <summary>
        /// Gets or sets Input Type. (R00)
        /// </summary>
        [ParameterBind(2147485186)]
        public InputTypeRtdEnumNextoXpress InputTypeR00 { get; set; }

        /// <summary>
        /// Gets or sets Input Filter. (R00)
        /// </summary>
        [ParameterBind(2147485188)]
        public DigitalFilterEnum InputFilterR00 { get; set; }

        /// <summary>
        /// Gets or sets Input Type. (R01)
        /// </summary>
        [ParameterBind(2147485189)]
        public InputTypeRtdEnumNextoXpress InputTypeR01 { get; set; }

        /// <summary>
        /// Gets or sets Input Filter. (R01)
        /// </summary>
        [ParameterBind(2147485191)]
        public DigitalFilterEnum InputFilterR01 { get; set; }

        /// <summary>
        /// Gets or sets the MetaObject.
        /// </summary>
        public IMetaObject MetaObject { get; private set; }

        /// <summary>
        /// Set the meta device that this device binding object is linked to.
        /// </summary>
        /// <param name="metaObject">
        /// The MetaObject.
        /// </param>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            // The private setter makes this the only way to set MetaObject. It stays null until
            // this call.
            this.MetaObject = metaObject;
        }
    }
}
