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
	/// This class represents the common part of all the RTD inputs related classes.
	/// </summary>
	public class CommonIoMappingsRtdInputsBinding : IDeviceBinding, IDeviceIndexed, IPropertyReload
	{
		#region Constants

		/// <summary>
		/// The identifier of the Mappings RTD Input parameter list header.
		/// </summary>
		/// <remarks>
		/// Information from parameters.xml: PROF.Device.Parameter.ParameterListHeader
		///    MappingsRTDInputs
		///            2147485952     0x80000900
		/// </remarks>
		public const long ParameterListHeaderId = IoConnectorCommon.MappingsRTDInputsParameterId;


		/// <summary>
		/// The first parameter id specific to the Mappings RTD Input parameter list.
		/// </summary>
		/// <remarks>
		/// It will be Index parameter.
		/// </remarks>
		public const long FirstParameterId = IoConnectorCommon.MappingsRTDInputsParameterId + 2;

		#region Index Element

		/// <summary>
		/// The name of the index subelement.
		/// </summary>
		private const string IndexSubelement = "Index";

		/// <summary>
		/// The offset between this subelement parameter id and the standard RTD input index parameter id.
		/// </summary>
		private const Int16 IndexOffSet = 0;

		#endregion // Index Element

		#region VariableName Element

		/// <summary>
		/// The name of the variable name subelement.
		/// </summary>
		private const string VariableNameSubelement = "VariableName";

		/// <summary>
		/// The offset between this subelement parameter id and the standard RTD input index parameter id.
		/// </summary>
		private const Int16 VariableNameOffSet = 1;

		#endregion // VariableName Element

		#region DataType Element

		/// <summary>
		/// The name of the data type subelement.
		/// </summary>
		private const string DataTypeSubelement = "DataType";

		/// <summary>
		/// The offset between this subelement parameter id and the standard RTD input index parameter id.
		/// </summary>
		private const Int16 DataTypeOffSet = 2;

		#endregion // DataType Element

		#region ChannelName Element

		/// <summary>
		/// The name of the channel name subelements.
		/// </summary>
		private const string ChannelNameSubelement = "ChannelName";

		/// <summary>
		/// The offset between this subelement parameter id and the standard RTD input index parameter id.
		/// </summary>
		private const Int16 ChannelNameOffSet = 3;

		#endregion // ChannelName Element

		#region Description Element

		/// <summary>
		/// The name of the description subelements.
		/// </summary>
		private const string DescriptionSubelement = "Description";

		/// <summary>
		/// The offset between this subelement parameter id and the standard RTD input index parameter id.
		/// </summary>
		private const Int16 DescriptionOffSet = 4;

		#endregion // Description Element
		#endregion // Constants


		#region Fields

		/// <summary>
		/// The data type in string format of the current RTD input.
		/// </summary>
		private string _dataType = "INT";

		#endregion // Fields


		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="CommonIoMappingsRtdInputsBinding"/> class.
		/// </summary>
		public CommonIoMappingsRtdInputsBinding()
		{
		}

		#endregion // Constructors


		#region Properties

		/// <summary>
		/// Gets or sets Index.
		/// </summary>
		[ParameterBind(IndexSubelement)]
		[PositionId(FirstParameterId, IndexOffSet)]
		[PropertyDescription(ParameterSubElementName = IndexSubelement)]
		[ReadOnlyProperty]
		public int Index { get; set; }

		/// <summary>
		/// Gets or sets VariableName.
		/// </summary>
		[ParameterBind(VariableNameSubelement)]
		[PositionId(FirstParameterId, VariableNameOffSet)]
		[PropertyDescription(ParameterSubElementName = VariableNameSubelement)]
		[VisibleInGrid]
		[NextoIoMappingRtdInputConfigurationVerifier(nameof(VariableName))]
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
			// The getter never returns null or empty. The field starts as "INT", and the setter
			// below replaces null or empty input with "INT". This property sits at offset 2 from
			// FirstParameterId (0x80000900 + 2 = 0x80000902), so the subelements run Index,
			// VariableName, DataType, ChannelName, Description at offsets 0 to 4.
			get
			{ 
				return _dataType;
			}
			set
			{
				// Null or empty falls back to "INT", matching the field initializer. An RTD
				// mapping read without a data type still reports INT. The default differs from the
				// digital outputs binding, which uses "BOOL". Keep both defaults in step with
				// their field initializers if either changes.
				_dataType = string.IsNullOrEmpty(value) ? "INT" : value;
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


		#region Public Methods


		/// <summary>
		/// Sets the meta-object to which the binding is bounded.
		/// </summary>
		/// <param name="metaObject">The given meta-object.</param>
		public void SetDeviceBinding(IMetaObject metaObject)
		{
			// This is the only write to MetaObject, whose setter is private. Null is stored as
			// given. Calling it again simply replaces the previous meta-object.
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
