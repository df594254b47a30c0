using _3S.ElreVia.Core.Objects;
using CodeBase.DeviceBinding;
using ImportExport.Attributes;

using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Devices.Properties;
using Evsatro.Devices.ShapeControllers.CompactPlcs;
using static Evsatro.Devices.DeviceConstants.Parameter.XP;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    /// <summary>
    /// XP300 binding for nexto I/O Rtd inputs.
    /// </summary>
    [DeviceBind(typeof( XP300 ), nameof(IoModuleShape.DeviceIdentificationId))]
	[ConnectorBind(NextoXpConnectorIds.CommonIoConfiguration)]
	[DeviceExportable( NextoXpConnectorImportExportIds.IoConnectorRtdInputs )]
	public class XP300IoRtdInputsBinding : IDeviceBinding
    {
		#region Constants

		/// <summary>
		/// Two RTD channels. Each exposes two properties here (type and filter), but it takes three
		/// parameter slots.
		/// </summary>
		public const int ChannelsCount = 2;
		public const int PropertiesPerChannel = 2;
		/// <summary>
		/// Per-channel slot offsets: type 0, wire configuration 1, filter 2. For example, the
		/// filter of channel 1 sits at 3 + 2 = 5.
		/// </summary>
		private const int ParametersPerChannel = 3;
		private const int TypeOffset = 0;
		private const int WireConfig = 1;
		private const int FilterOffset = 2;

		private const int Channel0 = 0;
		/// <summary>
		/// Channel 1 starts after the three slots of channel 0: 0 + 3 = 3.
		/// </summary>
		private const int Channel1 = 0 + ParametersPerChannel;
		#endregion
		#region IDeviceBinding Members

		/// <summary>
		/// Gets the tagged meta object.
		/// </summary>
		/// <value>The meta object.</value>
		public IMetaObject MetaObject
        {
            // Only SetDeviceBinding assigns this, and it stays null before that call.
            get;
            private set;
        }

        #endregion
        #region input parameters
        /// <summary>
        /// Gets or sets value that specific the temperature unit.
        /// </summary>
        /// <value>The temperature unit.</value>
		[Exportable]
        [ParameterBind(InputParameterIds.TemperatureUnit)]
        public TemperatureUnitEnum TemperatureUnit { get; set; }

        /// <summary>
        /// Gets or sets value that specific the input r00 type.
        /// </summary>
        /// <value>The input r00 type.</value>
		[Exportable]
		[ParameterBind( InputParameterIds.InputTypeR00 )]
        public InputTypeRtdEnumNextoXpress InputTypeR00 { get; set; }

        /// <summary>
        /// Gets or sets value that specific the input r00 filter.
        /// </summary>
        /// <value>The filter r00.</value>
		[Exportable]
        [ParameterBind(InputParameterIds.InputFilterR00)]
        public DigitalFilterEnum InputFilterR00 { get; set; }
 
        /// <summary>
        /// Gets or sets value that specific the input r01 type.
        /// </summary>
        /// <value>The input r01 type.</value>
		[Exportable]
		[ParameterBind( InputParameterIds.InputTypeR01 )]
        public InputTypeRtdEnumNextoXpress InputTypeR01 { get; set; }

        /// <summary>
        /// Gets or sets value that specific the input r01 filter.
        /// </summary>
        /// <value>The filter r01.</value>
		[Exportable]
		[ParameterBind(InputParameterIds.InputFilterR01)]
        public DigitalFilterEnum InputFilterR01 { get; set; }
      

        #endregion
        #region Public Methods

        /// <summary>
        /// Sets the tagged meta object.
        /// </summary>
        /// <param name="metaObject">The meta object.</param>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            // Stores the reference as given, with no null check.
            MetaObject = metaObject;
        }
        #endregion
    }
}
