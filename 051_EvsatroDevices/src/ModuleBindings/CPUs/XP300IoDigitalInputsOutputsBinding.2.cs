/*
 * Holds the XP300 CPU's digital input filter settings as plain properties: one filter time
 * constant and sixteen per-input enable flags, each tagged with a ParameterBind id and Exportable.
 * The class attributes tie it to the XP300 device type, the common I/O configuration connector and
 * the digital-inputs export id. MetaObject stays null until SetDeviceBinding is called.
 */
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
	/// XP300 binding for nexto I/O inputs.
	/// </summary>
	[DeviceBind(typeof( XP300 ), nameof(IoModuleShape.DeviceIdentificationId))]
	[ConnectorBind(NextoXpConnectorIds.CommonIoConfiguration)]
	[DeviceExportable(NextoXpConnectorImportExportIds.IoConnectorDigitalInputs)]
	public class XP300IoDigitalInputsOutputsBinding : IDeviceBinding
	{
		#region IDeviceBinding Members

		/// <summary>
		/// Gets the tagged meta object.
		/// </summary>
		/// <value>The meta object.</value>
		public IMetaObject MetaObject
		{
			// Returns the reference passed to the latest SetDeviceBinding call; as with any
			// auto-property it is null before that call.
			get;
			// Private, so within this class only SetDeviceBinding writes the tagged meta object.
			private set;
		}

		#endregion

		#region Input Parameters

		/// <summary>
		/// A plain int with no range check in this class; a new instance holds 0 until something
		/// sets it.
		/// </summary>
		[Exportable]
		[ParameterBind(InputParameterIds.InputFilterTimeConstant)]
		public int InputFilterTimeConstant { get; set; }

		/// <summary>
		/// Every per-input filter below follows this pattern: one EnabledDisabledEnum property
		/// bound to its own InputParameterIds entry, holding the enum's zero value on a new
		/// instance.
		/// </summary>
		[Exportable]
		[ParameterBind(InputParameterIds.InputFilterI00)]
		public EnabledDisabledEnum InputFilterI00 { get; set; }

		[Exportable]
		[ParameterBind(InputParameterIds.InputFilterI01)]
		public EnabledDisabledEnum InputFilterI01 { get; set; }

		[Exportable]
		[ParameterBind(InputParameterIds.InputFilterI02)]
		public EnabledDisabledEnum InputFilterI02 { get; set; }

		[Exportable]
		[ParameterBind(InputParameterIds.InputFilterI03)]
		public EnabledDisabledEnum InputFilterI03 { get; set; }

		[Exportable]
		[ParameterBind(InputParameterIds.InputFilterI04)]
		public EnabledDisabledEnum InputFilterI04 { get; set; }

		[Exportable]
		[ParameterBind(InputParameterIds.InputFilterI05)]
		public EnabledDisabledEnum InputFilterI05 { get; set; }

		[Exportable]
		[ParameterBind(InputParameterIds.InputFilterI06)]
		public EnabledDisabledEnum InputFilterI06 { get; set; }

		[Exportable]
		[ParameterBind(InputParameterIds.InputFilterI07)]
		public EnabledDisabledEnum InputFilterI07 { get; set; }

		/// <summary>
		/// Numbering jumps from I07 to I10, with no I08 or I09 properties, so the second group of
		/// eight inputs starts here.
		/// </summary>
		[Exportable]
		[ParameterBind(InputParameterIds.InputFilterI10)]
		public EnabledDisabledEnum InputFilterI10 { get; set; }

		[Exportable]
		[ParameterBind(InputParameterIds.InputFilterI11)]
		public EnabledDisabledEnum InputFilterI11 { get; set; }

		[Exportable]
		[ParameterBind(InputParameterIds.InputFilterI12)]
		public EnabledDisabledEnum InputFilterI12 { get; set; }

		[Exportable]
		[ParameterBind(InputParameterIds.InputFilterI13)]
		public EnabledDisabledEnum InputFilterI13 { get; set; }

		[Exportable]
		[ParameterBind(InputParameterIds.InputFilterI14)]
		public EnabledDisabledEnum InputFilterI14 { get; set; }

		[Exportable]
		[ParameterBind(InputParameterIds.InputFilterI15)]
		public EnabledDisabledEnum InputFilterI15 { get; set; }

		[Exportable]
		[ParameterBind(InputParameterIds.InputFilterI16)]
		public EnabledDisabledEnum InputFilterI16 { get; set; }

		/// <summary>
		/// I17 closes the second group, for sixteen per-input filter properties in total.
		/// </summary>
		[Exportable]
		[ParameterBind(InputParameterIds.InputFilterI17)]
		public EnabledDisabledEnum InputFilterI17 { get; set; }
		#endregion
		#region Public Methods

		/// <summary>
		/// Sets the tagged meta object.
		/// </summary>
		/// <param name="metaObject">The meta object.</param>
		public void SetDeviceBinding(IMetaObject metaObject)
		{
			// Stores the reference as given, with no null check; a later call replaces the earlier
			// meta object.
			MetaObject = metaObject;
		}

		#endregion
	}
}
