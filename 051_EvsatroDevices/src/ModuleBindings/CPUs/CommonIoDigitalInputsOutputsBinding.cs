#region Using Directives

using _3S.ElreVia.Core.Objects;
using DeviceBinding;

using Evsatro.Devices.ModuleBindings.Enums;

#endregion // Using Directives

namespace Evsatro.Devices.ModuleBindings.CPUs
{
	//////////////////////////////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// This class represents the common part of all the integrated I/O digital inputs general configuration related bindings.
	/// </summary>
	public class CommonIoDigitalInputsOutputsBinding : IDeviceBinding
	{
		#region Properties

		/// <summary>
		/// Gets or sets InputFilterTimeConstant.
		/// </summary>
		[ParameterBind(IoConnectorCommon.DigitalInputsFilterTimeConstantParameterId)]
		public int InputFilterTimeConstant { get; set; }


		/// <summary>
		/// Gets or sets InputFilter00.
		/// </summary>
		[ParameterBind(IoConnectorCommon.InputFilterEnableFirstParameterId + IoConnectorCommon.Input00FilterEnableOffset)]
		public EnabledDisabledEnum InputFilter00 { get; set; }

		/// <summary>
		/// Gets or sets InputFilter01.
		/// </summary>
		[ParameterBind(IoConnectorCommon.InputFilterEnableFirstParameterId + IoConnectorCommon.Input01FilterEnableOffset)]
		public EnabledDisabledEnum InputFilter01 { get; set; }

		/// <summary>
		/// Gets or sets InputFilter02.
		/// </summary>
		[ParameterBind(IoConnectorCommon.InputFilterEnableFirstParameterId + IoConnectorCommon.Input02FilterEnableOffset)]
		public EnabledDisabledEnum InputFilter02 { get; set; }

		/// <summary>
		/// Gets or sets InputFilter03.
		/// </summary>
		[ParameterBind(IoConnectorCommon.InputFilterEnableFirstParameterId + IoConnectorCommon.Input03FilterEnableOffset)]
		public EnabledDisabledEnum InputFilter03 { get; set; }

		/// <summary>
		/// Gets or sets InputFilter04.
		/// </summary>
		[ParameterBind(IoConnectorCommon.InputFilterEnableFirstParameterId + IoConnectorCommon.Input04FilterEnableOffset)]
		public EnabledDisabledEnum InputFilter04 { get; set; }

		/// <summary>
		/// Gets or sets InputFilter05.
		/// </summary>
		[ParameterBind(IoConnectorCommon.InputFilterEnableFirstParameterId + IoConnectorCommon.Input05FilterEnableOffset)]
		public EnabledDisabledEnum InputFilter05 { get; set; }

		/// <summary>
		/// Gets or sets InputFilter06.
		/// </summary>
		[ParameterBind(IoConnectorCommon.InputFilterEnableFirstParameterId + IoConnectorCommon.Input06FilterEnableOffset)]
		public EnabledDisabledEnum InputFilter06 { get; set; }

		/// <summary>
		/// Gets or sets InputFilter07.
		/// </summary>
		[ParameterBind(IoConnectorCommon.InputFilterEnableFirstParameterId + IoConnectorCommon.Input07FilterEnableOffset)]
		public EnabledDisabledEnum InputFilter07 { get; set; }

		/// <summary>
		/// Gets or sets InputFilter08.
		/// </summary>
		[ParameterBind(IoConnectorCommon.InputFilterEnableFirstParameterId + IoConnectorCommon.Input08FilterEnableOffset)]
		public EnabledDisabledEnum InputFilter08 { get; set; }

		/// <summary>
		/// Gets or sets InputFilter09.
		/// </summary>
		[ParameterBind(IoConnectorCommon.InputFilterEnableFirstParameterId + IoConnectorCommon.Input09FilterEnableOffset)]
		public EnabledDisabledEnum InputFilter09 { get; set; }

		/// <summary>
		/// Gets or sets InputFilterFI00.
		/// </summary>
		[ParameterBind(IoConnectorCommon.FastInputFilterEnableFirstParameterId + 0)]
		public EnabledDisabledEnum InputFilterFI00 { get; set; }

		/// <summary>
		/// Gets or sets InputFilterFI01.
		/// </summary>
		[ParameterBind(IoConnectorCommon.FastInputFilterEnableFirstParameterId + 1)]
		public EnabledDisabledEnum InputFilterFI01 { get; set; }

		/// <summary>
		/// Gets or sets InputFilterFI02.
		/// </summary>
		[ParameterBind(IoConnectorCommon.FastInputFilterEnableFirstParameterId + 2)]
		public EnabledDisabledEnum InputFilterFI02 { get; set; }

		/// <summary>
		/// Gets or sets InputFilterFI03.
		/// </summary>
		[ParameterBind(IoConnectorCommon.FastInputFilterEnableFirstParameterId + 3)]
		public EnabledDisabledEnum InputFilterFI03 { get; set; }

		#endregion // Properties


		#region IDeviceBinding members

		/// <summary>
		/// Gets or sets the IMetaObject corresponding to the Device binding
		/// </summary>
		public IMetaObject MetaObject { get; private set; }

		#endregion // IDeviceBinding members


		#region Public Methods


		/// <summary>
		/// Sets the meta-object to which the binding is bounded.
		/// </summary>
		/// <param name="metaObject">The given meta-object.</param>
		public void SetDeviceBinding(IMetaObject metaObject)
		{
			// This is the only write to MetaObject, because its setter is private. The value,
			// including null, is stored as given.
			MetaObject = metaObject;
		}

		#endregion // Public Methods
	}
}
