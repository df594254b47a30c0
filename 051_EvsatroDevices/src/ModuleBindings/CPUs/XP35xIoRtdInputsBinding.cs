using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.Core.Objects;

using DeviceBinding;

using CodeBase.DeviceBinding;
using Evsatro.Devices.ModuleBindings.CPUs.IOsConnector;
using Evsatro.Devices.ModuleBindings.Enums;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    /// <summary>
    /// Binds the temperature unit and, for each RTD channel, the input type and digital filter.
    /// </summary>
    [DeviceMatch(typeof(XP35xDeviceMatch))]
    public class XP35xIoRtdInputsBinding : IDeviceBinding
    {
        public const int ChannelsCount = 2;  // 2 RTD analog input channels
        public const int PropertiesPerChannel = 2;  // 2 RTD analog input properties

        // The protocol provides only one structure for holding channel related analog parameters configuration. 
        // Such structure is composed by parameters that have sense for channel configuration. (contiguously).
        // Currently it contains ChannelType, WireConfig and Filtering parameters.
        // There's room cause now there are only two RTD input channels
        private const int ParametersPerChannel = 3;  // 3

        /// <summary>
        /// A channel setting's id is 2147485186 + channel base + offset; for example, the R01
        /// filter is 2147485186 + 3 + 2 = 2147485191.
        /// </summary>
        private const int TypeOffset = 0;
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields", Justification = "Existent code will not be changed, only avoid this implementation in future code.")]
        private const int WireConfig = 1;
        private const int FilterOffset = 2;
        private const int Channel0 = 0;
        private const int Channel1 = 3;

        #region IDeviceBinding Members

        [ParameterBind(2147485185)]
        public TemperatureUnitEnum TemperatureUnit { get; set; }

        /// <summary>
        /// The ids between type and filter (2147485187 and 2147485190) sit at the wire
        /// configuration offset and are left unbound here.
        /// </summary>
        [ParameterBind(2147485186)]
        public InputTypeRtdEnumNextoXpress InputTypeR00{get; set;}

        [ParameterBind(2147485188)]
        public DigitalFilterEnum InputFilterR00 { get; set; }

        [ParameterBind(2147485189)]
        public InputTypeRtdEnumNextoXpress InputTypeR01 { get; set; }

        [ParameterBind(2147485191)]
        public DigitalFilterEnum InputFilterR01 { get; set; }

        public IMetaObject MetaObject { get; private set; }

        public void SetDeviceBinding(IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }
        #endregion
    }
}
