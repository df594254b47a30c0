/*
 * Declares empty binding classes for the modules of one device. Each class adds no members, so its
 * behaviour comes from its base class and its attributes are the only data that differ per class.
 * Classes that share a DeviceBind pair belong to one module. Modules "29" and "28" each get a
 * DpParameters class and a Mappings class, while "25" and "26" get DpParameters only.
 */
using CodeBase.DeviceBinding;
using ImportExport.Attributes;

namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Ponto.PO5064
{
	/// <summary>
	/// Module "25" has no Mappings class, so only its DpParameters binding is declared.
	/// </summary>
	[DeviceBind("0BAF 5064", "25")]
	[ConnectorBind(36)]
	[DeviceExportable("PO5064_PO9999Dummy_DpParameters")]
	public class PO5064PO9999DummyDpParametersBinding : CommonProfibusModulesDpParametersBinding
	{
	}

	[DeviceBind("0BAF 5064", "29")]
	[ConnectorBind(36)]
	[DeviceExportable("PO5064_PO9999Byte4Input_DpParameters")]
	public class PO5064PO9999Byte4InputDpParametersBinding : CommonProfibusModulesDpParametersBinding
	{
	}

	/// <summary>
	/// The mapping for module "29" repeats its DeviceBind pair exactly and maps the inputs (first
	/// id 0x1, range 0x1).
	/// </summary>
	[DeviceBind("0BAF 5064", "29")]
	[ConnectorBind(36)]
	[IOMappingBind(0x1L, 0x1L)]
	[DeviceExportable("PO5064_PO9999Byte4Input_Mappings")]
	[DontLoadBitSubelementMapping]
	public class PO5064PO9999Byte4InputMappingBinding : IOMappingAbstract
	{
	}

	/// <summary>
	/// Module "28" repeats the attribute set of "29" except for its export names: both
	/// IOMappingBind ids are 0x1 and DontLoadBitSubelementMapping is set.
	/// </summary>
	[DeviceBind("0BAF 5064", "28")]
	[ConnectorBind(36)]
	[DeviceExportable("PO5064_PO9999Byte2Input_DpParameters")]
	public class PO5064PO9999Byte2InputDpParametersBinding : CommonProfibusModulesDpParametersBinding
	{
	}

	[DeviceBind("0BAF 5064", "28")]
	[ConnectorBind(36)]
	[IOMappingBind(0x1L, 0x1L)]
	[DeviceExportable("PO5064_PO9999Byte2Input_Mappings")]
	[DontLoadBitSubelementMapping]
	public class PO5064PO9999Byte2InputMappingBinding : IOMappingAbstract
	{
	}

	/// <summary>
	/// Like "25", module "26" declares only a DpParameters class.
	/// </summary>
	[DeviceBind("0BAF 5064", "26")]
	[ConnectorBind(36)]
	[DeviceExportable("PO5064_PO9999Byte2Output_DpParameters")]
	public class PO5064PO9999Byte2OutputDpParametersBinding : CommonProfibusModulesDpParametersBinding
	{
	}
}
