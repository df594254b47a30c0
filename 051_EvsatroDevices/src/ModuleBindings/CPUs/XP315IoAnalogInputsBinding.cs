using _3S.ElreVia.Core.Objects;

using DeviceBinding;

using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Devices.ShapeControllers.CompactPlcs;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    /// <summary>
    /// Analog inputs device binding.
    /// </summary>
    [DeviceBind(typeof(XP315), "DeviceIdentificationId","")]
    [ConnectorBind("Nexto.IO")]
    public class XP315IoAnalogInputsBinding : IDeviceBinding
    {
        /// <summary>
        /// Number of channels with this property.
        /// </summary>
        public const int ChannelsCount = 5;

        /// <summary>
        /// Number of channels with this property.
        /// </summary>
        public const int PropertiesPerChannel = 3;

        /// <summary>
        /// Type and filter ids alternate, two per channel. Channel n has type id 2147484673 + 2n +
        /// TypeOffset and filter id one higher. For example, channel 3 has type 2147484679 and
        /// filter 2147484680.
        /// </summary>
        private const int TypeOffset = 0;
        private const int FilterOffset = 1;
        /// <summary>
        /// The stride of two covers only the type and filter ids. The third property per channel,
        /// open circuit, sits in its own block.
        /// </summary>
        private const int ChannelsOffsetOfFirstTwoProprieties = 2;

        private const int Channel0 = 0;
        private const int Channel1 = 1;
        private const int Channel2 = 2;
        private const int Channel3 = 3;
        private const int Channel4 = 4;

        /// <summary>
        /// Open circuit ids start 10 past the first type id, which is ChannelsCount times the
        /// stride of two. That block begins right after the last filter id, 2147484682, so channel
        /// 4 is 2147484673 + 10 + 4 = 2147484687.
        /// </summary>
        private const int OpenCircuitOffset = 10;
        
        /// <summary>
        /// Open circuit ids are consecutive, so these indexes add directly to OpenCircuitOffset
        /// without the stride.
        /// </summary>
        private const int OpenCircuitChannel0 = 0;
        private const int OpenCircuitChannel1 = 1;
        private const int OpenCircuitChannel2 = 2;
        private const int OpenCircuitChannel3 = 3;
        private const int OpenCircuitChannel4 = 4;

        /// <summary>
        /// Gets or sets Input Type. (AI00)
        /// </summary>
        [ParameterBind(2147484673)]
        public InputTypeEnumNextoXpress InputTypeAI00 { get; set; }

        /// <summary>
        /// Gets or sets Input Filter. (AI00)
        /// </summary>
        [ParameterBind(2147484674)]
        public DigitalFilterEnum InputFilterAI00 { get; set; }

        /// <summary>
        /// Gets or sets Open Circuit Value. (AI00)
        /// </summary>
        [ParameterBind(2147484683, IgnoreWhenNonExistent = true)]
        public OpenCircuitEnum InputOpenCircuitValueAI00 { get; set; }

        /// <summary>
        /// Gets or sets Input Type. (AI01)
        /// </summary>
        [ParameterBind(2147484675)]
        public InputTypeEnumNextoXpress InputTypeAI01 { get; set; }

        /// <summary>
        /// Gets or sets Input Filter. (AI01)
        /// </summary>
        [ParameterBind(2147484676)]
        public DigitalFilterEnum InputFilterAI01 { get; set; }

        /// <summary>
        /// Gets or sets Open Circuit Value. (AI01)
        /// </summary>
        [ParameterBind(2147484684, IgnoreWhenNonExistent = true)]
        public OpenCircuitEnum InputOpenCircuitValueAI01 { get; set; }

        /// <summary>
        /// Gets or sets Input Type. (AI02)
        /// </summary>
        [ParameterBind(2147484677)]
        public InputTypeEnumNextoXpress InputTypeAI02 { get; set; }

        /// <summary>
        /// Gets or sets Input Filter. (AI02)
        /// </summary>
        [ParameterBind(2147484678)]
        public DigitalFilterEnum InputFilterAI02 { get; set; }

        /// <summary>
        /// Gets or sets Open Circuit Value. (AI02)
        /// </summary>
        [ParameterBind(2147484685, IgnoreWhenNonExistent = true)]
        public OpenCircuitEnum InputOpenCircuitValueAI02 { get; set; }

        /// <summary>
        /// Gets or sets Input Type. (AI03)
        /// </summary>
        [ParameterBind(2147484679)]
        public InputTypeEnumNextoXpress InputTypeAI03 { get; set; }

        /// <summary>
        /// Gets or sets Input Filter. (AI03)
        /// </summary>
        [ParameterBind(2147484680)]
        public DigitalFilterEnum InputFilterAI03 { get; set; }

        /// <summary>
        /// Gets or sets Open Circuit Value. (AI03)
        /// </summary>
        [ParameterBind(2147484686, IgnoreWhenNonExistent = true)]
        public OpenCircuitEnum InputOpenCircuitValueAI03 { get; set; }

        /// <summary>
        /// Gets or sets Input Type. (AI04)
        /// </summary>
        [ParameterBind(2147484681)]
        public InputTypeEnumNextoXpress InputTypeAI04 { get; set; }

        /// <summary>
        /// Gets or sets Input Filter. (AI04)
        /// </summary>
        [ParameterBind(2147484682)]
        public DigitalFilterEnum InputFilterAI04 { get; set; }

        /// <summary>
        /// Gets or sets Open Circuit Value. (AI04)
        /// </summary>
        [ParameterBind(2147484687, IgnoreWhenNonExistent = true)]
        public OpenCircuitEnum InputOpenCircuitValueAI04 { get; set; }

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
            // This is the only place MetaObject is set, since its setter is private. It stays null
            // until this call, and a later call replaces the earlier object.
            this.MetaObject = metaObject;
        }
    }
}
