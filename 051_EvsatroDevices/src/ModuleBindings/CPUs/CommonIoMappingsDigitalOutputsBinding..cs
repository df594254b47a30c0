#region Using Directives

using _3S.ElreVia.Core.Objects;
using CodeBase.Grid;
using DeviceBinding;
using CodeBase.DeviceBinding;
using DeviceBinding.Mappings;
using System;
using System.Diagnostics.CodeAnalysis;

using Evsatro.Devices.ModuleBindings.CPUs.IOsConnector.Verifiers;

#endregion // Using Directives

namespace Evsatro.Devices.ModuleBindings.CPUs
{
	/// <summary>
	/// This class represents the common part of all the digital outputs related classes.
	/// </summary>
	public class CommonIoMappingsDigitalOutputsBinding : IDeviceBinding, IDeviceIndexed, IPropertyReload
	{
		#region Constants

		/// <summary>
		/// The identifier of the Mappings Digital Output parameter list header.
		/// </summary>
        /// <remarks>
        /// Information from parameters.xml: PROF.Device.Parameter.ParameterListHeader
        ///    MappingsDigitalOutputs
        ///        2147485568     0x80000780
        /// </remarks>
		public const long ParameterListHeaderId = IoConnectorCommon.MappingsDigitalOutputsParameterId;


		/// <summary>
		/// The first parameter id specific to the Mappings Digital Output parameter list.
		/// </summary>
		/// <remarks>
		/// It will be Index parameter.
		/// </remarks>
		public const long FirstParameterId = IoConnectorCommon.MappingsDigitalOutputsParameterId + 2;

		#region Index Element

		/// <summary>
		/// The name of the index subelement.
		/// </summary>
		private const string IndexSubelement = "Index";

		/// <summary>
		/// The offset between this subelement parameter id and the standard digital output index parameter id.
		/// </summary>
		private const Int16 IndexOffSet = 0;

		#endregion // Index Element

		#region VariableName Element

		/// <summary>
		/// The name of the variable name subelements.
		/// </summary>
		private const string VariableNameSubelement = "VariableName";

		/// <summary>
		/// The offset between this subelement parameter id and the standard digital output index parameter id.
		/// </summary>
		private const Int16 VariableNameOffSet = 1;

		#endregion // VariableName Element

		#region DataType Element

		/// <summary>
		/// The name of the data type subelements.
		/// </summary>
		private const string DataTypeSubelement = "DataType";

		/// <summary>
		/// The offset between this subelement parameter id and the standard digital output index parameter id.
		/// </summary>
		private const Int16 DataTypeOffSet = 2;

		#endregion // DataType Element

		#region ChannelName Element

		/// <summary>
		/// The name of the channel name subelements.
		/// </summary>
		private const string ChannelNameSubelement = "ChannelName";

		/// <summary>
		/// The offset between this subelement parameter id and the standard digital output index parameter id.
		/// </summary>
		private const Int16 ChannelNameOffSet = 3;

		#endregion // ChannelName Element

		#region Description Element

		/// <summary>
		/// The name of the description subelements.
		/// </summary>
		private const string DescriptionSubelement = "Description";

		/// <summary>
		/// The offset between this subelement parameter id and the standard digital output index parameter id.
		/// </summary>
		private const Int16 DescriptionOffSet = 4;

		#endregion // Description Element
		#endregion // Constants


		#region Fields

		/// <summary>
		/// The data type in string format of the current digital output.
		/// </summary>
		private string _dataType = "BOOL";

		#endregion // Fields


		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="CommonIoMappingsDigitalOutputsBinding"/> class.
		/// </summary>
		public CommonIoMappingsDigitalOutputsBinding()
		{
		}

		#endregion // Constructors


		#region Properties

		/// <summary>
		/// Gets or sets VariableName.
		/// </summary>
		[ParameterBind(VariableNameSubelement)]
		[PositionId(FirstParameterId, VariableNameOffSet)]
		[PropertyDescription(ParameterSubElementName = VariableNameSubelement)]
		[VisibleInGrid]
		[NextoIoMappingDigitalOutputConfigurationVerifier(nameof(VariableName))]
		public string VariableName { get; set; }

		/// <summary>
		/// Gets or sets DataType.
		/// </summary>
		[ParameterBind(DataTypeSubelement)]
		[PositionId(FirstParameterId, DataTypeOffSet)]
		[PropertyDescription(ParameterSubElementName = DataTypeSubelement)]
		[ReadOnlyProperty]
		[VisibleInGrid]
		[SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1101:PrefixLocalCallsWithThis", Justification = "TODO: Fix and remove this when possible.")]
		public string DataType
		{
			// The getter never returns null or empty. The field starts as "BOOL", and the setter
			// below replaces null or empty input with "BOOL" as well. This property sits at offset
			// 2 from FirstParameterId (0x80000780 + 2 = 0x80000782), after Index (0) and
			// VariableName (1).
			get
			{ 
				return _dataType;
			}
			set
			{
				// Null or empty falls back to "BOOL", the same value as the field initializer. A
				// cleared or missing data type therefore still reads as BOOL, and callers can pass
				// an empty string to mean "use the default". The setter stays public because the
				// NX3003 outputs binding constructor assigns through it.
				_dataType = string.IsNullOrEmpty(value) ? "BOOL" : value;
			}
		}


		/// <summary>
		/// Gets or sets ChannelName.
		/// </summary>
		[ParameterBind(ChannelNameSubelement)]
		[PositionId(FirstParameterId, ChannelNameOffSet)]
		[PropertyDescription(ParameterSubElementName = ChannelNameSubelement)]
		[ReadOnlyProperty]
		[VisibleInGrid]
		public string ChannelName { get; set; }


		/// <summary>
		/// Gets or sets Description.
		/// </summary>
		[ParameterBind(DescriptionSubelement)]
		[PositionId(FirstParameterId, DescriptionOffSet)]
		[PropertyDescription(ParameterSubElementName = DescriptionSubelement)]
		[VisibleInGrid]
		public string Description { get; set; }

		#endregion // Properties


		#region IDeviceBinding Members

		/// <summary>
		/// Gets or sets the IMetaObject corresponding to the Device binding
		/// </summary>
		public IMetaObject MetaObject { get; private set; }

		#endregion // IDeviceBinding Members


		#region IDeviceIndexed Members

		/// <summary>
		/// Gets or sets the Index of the Device binding.
		/// </summary>
		[ParameterBind(IndexSubelement)]
		[PositionId(FirstParameterId, IndexOffSet)]
		[PropertyDescription(ParameterSubElementName = IndexSubelement)]
		[ReadOnlyProperty]
		public int Index { get; set; }

		#endregion // IDeviceIndexed Members


		#region Public Methods


		/// <summary>
		/// Sets the meta-object to which the binding is bounded.
		/// </summary>
		/// <param name="metaObject">The given meta-object.</param>
		public void SetDeviceBinding(IMetaObject metaObject)
		{
			// This is the only place MetaObject is written, since its setter is private. The value
			// is stored as given, with no null check. Members that read MetaObject see whatever
			// was passed last.
			MetaObject = metaObject;
		}

		#endregion // Public Methods


		#region IPropertyReload Members

		/// <summary>
		/// Suspends the reload.
		/// </summary>
		public void SuspendReload()
		{
		}


		/// <summary>
		/// Resumes the reload.
		/// </summary>
		public void ResumeReload()
		{
		}

		#endregion // IPropertyReload Members
	}
}
