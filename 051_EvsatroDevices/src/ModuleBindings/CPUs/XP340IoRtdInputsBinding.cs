/*
 * Holds the XP340's RTD temperature-input settings for its IO connector. One temperature unit is
 * shared by both channels, and each channel has its own type and filter, each bound to a device
 * parameter ID. Beyond those, the class only keeps the meta object given to SetDeviceBinding.
 */
using _3S.ElreVia.Core.Objects;
using DeviceBinding;
using System;
using System.Diagnostics.CodeAnalysis;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Devices.ShapeControllers.CompactPlcs;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    [DeviceBind(typeof(XP340), ParameterBinding.DEVICEIDENTIFICATIONID)]
    [ConnectorBind(ConnectorRepository.IO)]
    public class XP340IoRtdInputsBinding : IDeviceBinding
    {
        /// <summary>
        /// Each channel spans three parameter slots (type, wire configuration, filter), but only
        /// two of them, type and filter, have properties here. That gives four channel properties
        /// plus the shared TemperatureUnit.
        /// </summary>
        public const int ChannelsCount = 2;
        public const int PropertiesPerChannel = 2;
        private const int ParametersPerChannel = 3;

        private const int TypeOffset = 0;
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields", Justification = "Existent code will not be changed, only avoid this implementation in future code.")]
        private const int WireConfig = 1;
        private const int FilterOffset = 2;

        private const int Channel0 = 0;
        /// <summary>
        /// Channel starts are spaced by ParametersPerChannel, so Channel1 is 3 × 1 = 3.
        /// </summary>
        private const int Channel1 = ParametersPerChannel * 1;

        /// <summary>
        /// A single unit setting applies to both channels rather than one per channel.
        /// </summary>
        [ParameterBind((UInt32)ParameterIdentification.IoRtdInputsTemperatureDetectionTemperatureUnit)]
        public TemperatureUnitEnum TemperatureUnit { get; set; }

        [ParameterBind((UInt32)ParameterIdentification.IoRtdInputsTemperatureDetectionTypeChannel0)]
        public InputTypeRtdEnumNextoXpress InputTypeR00 { get; set; }
        [ParameterBind((UInt32)ParameterIdentification.IoRtdInputsTemperatureDetectionFilterChannel0)]
        public DigitalFilterEnum InputFilterR00 { get; set; }

        [ParameterBind((UInt32)ParameterIdentification.IoRtdInputsTemperatureDetectionTypeChannel1)]
        public InputTypeRtdEnumNextoXpress InputTypeR01 { get; set; }
        [ParameterBind((UInt32)ParameterIdentification.IoRtdInputsTemperatureDetectionFilterChannel1)]
        public DigitalFilterEnum InputFilterR01 { get; set; }

        /// <summary>
        /// Null until SetDeviceBinding runs, and only that method can set it.
        /// </summary>
        public IMetaObject MetaObject { get; private set; }
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }
    }
}
