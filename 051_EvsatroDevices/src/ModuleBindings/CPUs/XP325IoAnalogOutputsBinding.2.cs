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
    ///  XP325 binding for nexto I/O analog outputs.
    /// </summary>
    [DeviceBind(typeof(XP325), nameof(IoModuleShape.DeviceIdentificationId))]
	[ConnectorBind(NextoXpConnectorIds.CommonIoConfiguration)]
	[DeviceExportable( NextoXpConnectorImportExportIds.IoConnectorAnalogOutputs )]
	public class XP325IoAnalogOutputsBinding : IDeviceBinding
    {
		#region Constants
		/// <summary>
		/// Four analog output channels with one property each, the output type, so the channel
		/// starts are 0, 1, 2 and 3.
		/// </summary>
		public const int ChannelsCount = 4;
		public const int PropertiesPerChannel = 1;
		private const int TypeOffset = 0;
		private const int Channel0 = 0;
		/// <summary>
		/// Each channel start is the previous start plus PropertiesPerChannel. If that value
		/// changes, the later channel starts shift with it.
		/// </summary>
		private const int Channel1 = 0 + PropertiesPerChannel;
		private const int Channel2 = Channel1 + PropertiesPerChannel;
		private const int Channel3 = Channel2 + PropertiesPerChannel;
		#endregion
		#region IDeviceBinding Members

		/// <summary>
		/// Gets the tagged meta object.
		/// </summary>
		/// <value>The meta object.</value>
		public IMetaObject MetaObject
        {
            // Null until SetDeviceBinding runs.
            get;
            private set;
        }

        #endregion
        #region input parameters
        /// <summary>
        /// Gets or sets value that the output ao00 type.
        /// </summary>
        /// <value>The output AO00 type.</value>
		[Exportable]
        [ParameterBind(InputParameterIds.OutputTypeAO00)]
        public OutputTypeEnumNextoXpress OutputTypeAO00 { get; set; }

        /// <summary>
        /// Gets or sets value that the output ao01 type.
        /// </summary>
        /// <value>The output AO01 type.</value>
		[Exportable]
        [ParameterBind(InputParameterIds.OutputTypeAO01 )]
        public OutputTypeEnumNextoXpress OutputTypeAO01 { get; set; }

        /// <summary>
        /// Gets or sets value that the output ao02 type.
        /// </summary>
        /// <value>The output AO02 type.</value>
		[Exportable]
        [ParameterBind(InputParameterIds.OutputTypeAO02)]
        public OutputTypeEnumNextoXpress OutputTypeAO02 { get; set; }

        /// <summary>
        /// Gets or sets value that the output ao03 type.
        /// </summary>
        /// <value>The output AO03 type.</value>
		[Exportable]
        [ParameterBind(InputParameterIds.OutputTypeAO03)]
        public OutputTypeEnumNextoXpress OutputTypeAO03 { get; set; }

        #endregion
        #region Public Methods

        /// <summary>
        /// Sets the tagged meta object.
        /// </summary>
        /// <param name="metaObject">The meta object.</param>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            // Stores the reference as given, without a null check.
            MetaObject = metaObject;
        }
        #endregion
    }
}
