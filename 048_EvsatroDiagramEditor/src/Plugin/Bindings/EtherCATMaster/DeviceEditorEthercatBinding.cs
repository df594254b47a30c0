/*
 * Registered through DeviceBind for DeviceId and through ConnectorBind for the Common.Ethercat
 * connector, this binding exposes one diagnostic mapping variable. The constructor creates that
 * variable, DiagnosticVariable reads and writes its VariableName, and SetDeviceBinding later hands
 * the meta object to both the binding and the variable.
 */
using _3S.ElreVia.Core.Objects;
using CodeBase.DeviceBinding;
using CodeBase.Mappings;
using CodeBase;

namespace Evsatro.DiagramEditor.Bindings.EtherCATMaster
{
	[DeviceBind(DeviceId, "")]
	[ConnectorBind(DeviceEditorEthercatBinding.ConnectorInterfaceName)]
	public class DeviceEditorEthercatBinding : IDeviceBinding, IDeviceDiagnostic
	{
		public const int DeviceType = 64;
		public const string DeviceId = "0000 0001";
		public const string ConnectorInterfaceName = "Common.Ethercat";

		public DeviceEditorEthercatBinding()
		{
			// Created up front so DiagnosticVariable can be read or set before SetDeviceBinding
			// has run.
			DiagnosticMappingVariable = new MappingVariable(false, false, false, false, false, false, true, false);
		}

		public IMetaObject MetaObject { get; private set; }

		public string DiagnosticVariable
		{
			get { return DiagnosticMappingVariable.VariableName; }
			set { DiagnosticMappingVariable.VariableName = value; }
		}

		/// <summary>
		/// Published with this parameter id through ParameterBind and marked as a mapping-variable
		/// access provider.
		/// </summary>
		[ParameterBind(2147483670L)]
		[MappingVariableAccessProvider]
		public MappingVariable DiagnosticMappingVariable { get; private set; }

		/// <summary>
		/// Passes the metaObject to correctly create <see cref="MappingVariable"/> with valid <see cref="MappingVariable.MetaObject"/> for
		/// validation purpose.
		/// </summary>
		public void SetDeviceBinding(IMetaObject metaObject)
		{
			MetaObject = metaObject;
			DiagnosticMappingVariable.SetMetaObject(metaObject);
		}
	}
}
