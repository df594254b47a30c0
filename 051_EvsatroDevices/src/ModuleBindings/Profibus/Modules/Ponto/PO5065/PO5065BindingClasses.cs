/*
 * Declares empty binding classes for the modules "0" to "20" of a second device, one DeviceBind
 * pair per module. Each class adds no members, so its behaviour comes from its base class and its
 * attributes are the only data that differ per class. Most modules get three classes: a
 * DpParameters class on the common base, a DpParametersGrid class on a base tied to the part, and
 * a Mappings class on IOMappingAbstract. Modules "20", "17" and "13" each lack some of these.
 * Every class uses connector 36, and no two classes share a DeviceExportable name.
 */
using CodeBase.DeviceBinding;
using ImportExport.Attributes;

namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Ponto.PO5065
{
	/// <summary>
	/// Module "20" has no DpParameters class, only this grid on its own PO7081 base and the mapping
	/// below.
	/// </summary>
	[DeviceBind("0BB0 5065", "20")]
	[ConnectorBind(36)]
	[DeviceExportable("PO5065_PO7081_DpParametersGrid")]
	public class PO5065PO7081DpParametersGridBinding : CommonPO7081DpParametersGridBinding
	{
	}

	/// <summary>
	/// The IOMappingBind ids are 0x1 then 0x10001 (inputs and outputs) for this module and for
	/// "19" and "18". The digital and analog output modules use 0x10001 then 0x1, and the digital
	/// inputs use 0x1 twice. Keep the order when copying a block to a new module.
	/// </summary>
	[DeviceBind("0BB0 5065", "20")]
	[ConnectorBind(36)]
	[IOMappingBind(0x1L, 0x10001L)]
	[DeviceExportable("PO5065_PO7081_Mappings")]
	public class PO5065PO7081MappingBinding : IOMappingAbstract
	{
	}

	/// <summary>
	/// Module "19" has the full three-class set: DpParameters here, then a grid and a mapping.
	/// </summary>
	[DeviceBind("0BB0 5065", "19")]
	[ConnectorBind(36)]
	[DeviceExportable("PO5065_PO7080_DpParameters")]
	public class PO5065PO7080DpParametersBinding : CommonProfibusModulesDpParametersBinding
	{
	}

	/// <summary>
	/// Modules "19" and "18" both build their grids on
	/// CommonHighSpeedCounterDpParametersGridBinding, so a change to that base affects both.
	/// </summary>
	[DeviceBind("0BB0 5065", "19")]
	[ConnectorBind(36)]
	[DeviceExportable("PO5065_PO7080_DpParametersGrid")]
	public class PO5065PO7080DpParametersGridBinding : CommonHighSpeedCounterDpParametersGridBinding
	{
	}

	/// <summary>
	/// Unlike the "20" mapping, this one also sets DontLoadBitSubelementMapping, and the "18"
	/// mapping does the same.
	/// </summary>
	[DeviceBind("0BB0 5065", "19")]
	[ConnectorBind(36)]
	[IOMappingBind(0x1L, 0x10001L)]
	[DeviceExportable("PO5065_PO7080_Mappings")]
	[DontLoadBitSubelementMapping]
	public class PO5065PO7080MappingBinding : IOMappingAbstract
	{
	}

	/// <summary>
	/// Module "17" has a single class, built on a Parameters base rather than the DpParameters one,
	/// and it has no grid or mapping.
	/// </summary>
	[DeviceBind("0BB0 5065", "17")]
	[ConnectorBind(36)]
	[DeviceExportable("PO5065_PO7078_Parameters")]
	public class PO5065PO7078ParametersBinding : CommonPO7078ParametersBinding
	{
	}

	/// <summary>
	/// Module "16" opens the run "16" to "12", whose mappings put 0x10001 first.
	/// </summary>
	[DeviceBind("0BB0 5065", "16")]
	[ConnectorBind(36)]
	[DeviceExportable("PO5065_PO2134_DpParameters")]
	public class PO5065PO2134DpParametersBinding : CommonProfibusModulesDpParametersBinding
	{
	}

	/// <summary>
	/// Each module in the "16" to "12" run that has a grid uses a different base tied to its part.
	/// </summary>
	[DeviceBind("0BB0 5065", "16")]
	[ConnectorBind(36)]
	[DeviceExportable("PO5065_PO2134_DpParametersGrid")]
	public class PO5065PO2134DpParametersGridBinding : CommonPO2134DpParametersGridBinding
	{
	}

	/// <summary>
	/// The ids are 0x10001 then 0x1 here, the reverse of the counter modules above. Modules "16"
	/// to "12" all use this order.
	/// </summary>
	[DeviceBind("0BB0 5065", "16")]
	[ConnectorBind(36)]
	[IOMappingBind(0x10001L, 0x1L)]
	[DeviceExportable("PO5065_PO2134_Mappings")]
	[DontLoadBitSubelementMapping]
	public class PO5065PO2134MappingBinding : IOMappingAbstract
	{
	}

	/// <summary>
	/// Module "15" has the same three-class layout as "16".
	/// </summary>
	[DeviceBind("0BB0 5065", "15")]
	[ConnectorBind(36)]
	[DeviceExportable("PO5065_PO2132_DpParameters")]
	public class PO5065PO2132DpParametersBinding : CommonProfibusModulesDpParametersBinding
	{
	}

	/// <summary>
	/// The grid base here is specific to this part and is not shared with any other module in this
	/// file.
	/// </summary>
	[DeviceBind("0BB0 5065", "15")]
	[ConnectorBind(36)]
	[DeviceExportable("PO5065_PO2132_DpParametersGrid")]
	public class PO5065PO2132DpParametersGridBinding : CommonPO2132DpParametersGridBinding
	{
	}

	/// <summary>
	/// Same ids and flags as the "16" mapping, including DontLoadBitSubelementMapping.
	/// </summary>
	[DeviceBind("0BB0 5065", "15")]
	[ConnectorBind(36)]
	[IOMappingBind(0x10001L, 0x1L)]
	[DeviceExportable("PO5065_PO2132_Mappings")]
	[DontLoadBitSubelementMapping]
	public class PO5065PO2132MappingBinding : IOMappingAbstract
	{
	}

	/// <summary>
	/// Module "14" has the same three-class layout as "15".
	/// </summary>
	[DeviceBind("0BB0 5065", "14")]
	[ConnectorBind(36)]
	[DeviceExportable("PO5065_PO2025_DpParameters")]
	public class PO5065PO2025DpParametersBinding : CommonProfibusModulesDpParametersBinding
	{
	}

	/// <summary>
	/// This grid base is used only here.
	/// </summary>
	[DeviceBind("0BB0 5065", "14")]
	[ConnectorBind(36)]
	[DeviceExportable("PO5065_PO2025_DpParametersGrid")]
	public class PO5065PO2025DpParametersGridBinding : CommonPO2025DpParametersGridBinding
	{
	}

	/// <summary>
	/// From this mapping down to "12", DontLoadBitSubelementMapping is absent. Within the
	/// 0x10001-first run, only "16" and "15" carry it.
	/// </summary>
	[DeviceBind("0BB0 5065", "14")]
	[ConnectorBind(36)]
	[IOMappingBind(0x10001L, 0x1L)]
	[DeviceExportable("PO5065_PO2025_Mappings")]
	public class PO5065PO2025MappingBinding : IOMappingAbstract
	{
	}

	/// <summary>
	/// Module "13" has no DpParametersGrid class, only DpParameters and Mappings.
	/// </summary>
	[DeviceBind("0BB0 5065", "13")]
	[ConnectorBind(36)]
	[DeviceExportable("PO5065_PO2022_DpParameters")]
	public class PO5065PO2022DpParametersBinding : CommonProfibusModulesDpParametersBinding
	{
	}

	/// <summary>
	/// This mapping has the same ids as its neighbours "14" and "12", with no bit subelement flag.
	/// </summary>
	[DeviceBind("0BB0 5065", "13")]
	[ConnectorBind(36)]
	[IOMappingBind(0x10001L, 0x1L)]
	[DeviceExportable("PO5065_PO2022_Mappings")]
	public class PO5065PO2022MappingBinding : IOMappingAbstract
	{
	}

	/// <summary>
	/// Module "12" returns to the three-class layout.
	/// </summary>
	[DeviceBind("0BB0 5065", "12")]
	[ConnectorBind(36)]
	[DeviceExportable("PO5065_PO2020_DpParameters")]
	public class PO5065PO2020DpParametersBinding : CommonProfibusModulesDpParametersBinding
	{
	}

	/// <summary>
	/// The grid base here is used only by "12".
	/// </summary>
	[DeviceBind("0BB0 5065", "12")]
	[ConnectorBind(36)]
	[DeviceExportable("PO5065_PO2020_DpParametersGrid")]
	public class PO5065PO2020DpParametersGridBinding : CommonPO2020DpParametersGridBinding
	{
	}

	/// <summary>
	/// This is the last mapping that puts 0x10001 first.
	/// </summary>
	[DeviceBind("0BB0 5065", "12")]
	[ConnectorBind(36)]
	[IOMappingBind(0x10001L, 0x1L)]
	[DeviceExportable("PO5065_PO2020_Mappings")]
	public class PO5065PO2020MappingBinding : IOMappingAbstract
	{
	}

	/// <summary>
	/// Module "11" opens the modules whose mappings give 0x1 for both ids.
	/// </summary>
	[DeviceBind("0BB0 5065", "11")]
	[ConnectorBind(36)]
	[DeviceExportable("PO5065_PO1213_DpParameters")]
	public class PO5065PO1213DpParametersBinding : CommonProfibusModulesDpParametersBinding
	{
	}

	/// <summary>
	/// Each of "11" to "8" has its own grid base named after its part.
	/// </summary>
	[DeviceBind("0BB0 5065", "11")]
	[ConnectorBind(36)]
	[DeviceExportable("PO5065_PO1213_DpParametersGrid")]
	public class PO5065PO1213DpParametersGridBinding : CommonPO1213DpParametersGridBinding
	{
	}

	/// <summary>
	/// 0x1 is given for both ids on modules "11" down to "0" and on "7".
	/// </summary>
	[DeviceBind("0BB0 5065", "11")]
	[ConnectorBind(36)]
	[IOMappingBind(0x1L, 0x1L)]
	[DeviceExportable("PO5065_PO1213_Mappings")]
	[DontLoadBitSubelementMapping]
	public class PO5065PO1213MappingBinding : IOMappingAbstract
	{
	}

	/// <summary>
	/// Module "10" has the same layout as "11".
	/// </summary>
	[DeviceBind("0BB0 5065", "10")]
	[ConnectorBind(36)]
	[DeviceExportable("PO5065_PO1212_DpParameters")]
	public class PO5065PO1212DpParametersBinding : CommonProfibusModulesDpParametersBinding
	{
	}

	[DeviceBind("0BB0 5065", "10")]
	[ConnectorBind(36)]
	[DeviceExportable("PO5065_PO1212_DpParametersGrid")]
	public class PO5065PO1212DpParametersGridBinding : CommonPO1212DpParametersGridBinding
	{
	}

	/// <summary>
	/// Modules "11" to "8" all set DontLoadBitSubelementMapping on their mappings.
	/// </summary>
	[DeviceBind("0BB0 5065", "10")]
	[ConnectorBind(36)]
	[IOMappingBind(0x1L, 0x1L)]
	[DeviceExportable("PO5065_PO1212_Mappings")]
	[DontLoadBitSubelementMapping]
	public class PO5065PO1212MappingBinding : IOMappingAbstract
	{
	}

	/// <summary>
	/// Module "9" has the same layout as "10".
	/// </summary>
	[DeviceBind("0BB0 5065", "9")]
	[ConnectorBind(36)]
	[DeviceExportable("PO5065_PO1114_DpParameters")]
	public class PO5065PO1114DpParametersBinding : CommonProfibusModulesDpParametersBinding
	{
	}

	[DeviceBind("0BB0 5065", "9")]
	[ConnectorBind(36)]
	[DeviceExportable("PO5065_PO1114_DpParametersGrid")]
	public class PO5065PO1114DpParametersGridBinding : CommonPO1114DpParametersGridBinding
	{
	}

	/// <summary>
	/// This mapping has the same attributes as the "10" mapping apart from its export name.
	/// </summary>
	[DeviceBind("0BB0 5065", "9")]
	[ConnectorBind(36)]
	[IOMappingBind(0x1L, 0x1L)]
	[DeviceExportable("PO5065_PO1114_Mappings")]
	[DontLoadBitSubelementMapping]
	public class PO5065PO1114MappingBinding : IOMappingAbstract
	{
	}

	/// <summary>
	/// Module "8" has the same layout as "9".
	/// </summary>
	[DeviceBind("0BB0 5065", "8")]
	[ConnectorBind(36)]
	[DeviceExportable("PO5065_PO1113_DpParameters")]
	public class PO5065PO1113DpParametersBinding : CommonProfibusModulesDpParametersBinding
	{
	}

	[DeviceBind("0BB0 5065", "8")]
	[ConnectorBind(36)]
	[DeviceExportable("PO5065_PO1113_DpParametersGrid")]
	public class PO5065PO1113DpParametersGridBinding : CommonPO1113DpParametersGridBinding
	{
	}

	/// <summary>
	/// This is the last mapping in the "11" to "8" run that carries DontLoadBitSubelementMapping.
	/// </summary>
	[DeviceBind("0BB0 5065", "8")]
	[ConnectorBind(36)]
	[IOMappingBind(0x1L, 0x1L)]
	[DeviceExportable("PO5065_PO1113_Mappings")]
	[DontLoadBitSubelementMapping]
	public class PO5065PO1113MappingBinding : IOMappingAbstract
	{
	}

	/// <summary>
	/// Module "0" is declared after "8", out of numeric order, and before "6".
	/// </summary>
	[DeviceBind("0BB0 5065", "0")]
	[ConnectorBind(36)]
	[DeviceExportable("PO5065_PO1000_DpParameters")]
	public class PO5065PO1000DpParametersBinding : CommonProfibusModulesDpParametersBinding
	{
	}

	/// <summary>
	/// Modules "0", "4" and "3" all use CommonPO100xVdcOptoDpParametersGridBinding, so a change to
	/// that base affects all three grids.
	/// </summary>
	[DeviceBind("0BB0 5065", "0")]
	[ConnectorBind(36)]
	[DeviceExportable("PO5065_PO1000_DpParametersGrid")]
	public class PO5065PO1000DpParametersGridBinding : CommonPO100xVdcOptoDpParametersGridBinding
	{
	}

	/// <summary>
	/// This mapping has no DontLoadBitSubelementMapping, and neither do the mappings for "6"
	/// through "1".
	/// </summary>
	[DeviceBind("0BB0 5065", "0")]
	[ConnectorBind(36)]
	[IOMappingBind(0x1L, 0x1L)]
	[DeviceExportable("PO5065_PO1000_Mappings")]
	public class PO5065PO1000MappingBinding : IOMappingAbstract
	{
	}

	/// <summary>
	/// Module "6" has the same three-class layout as "0".
	/// </summary>
	[DeviceBind("0BB0 5065", "6")]
	[ConnectorBind(36)]
	[DeviceExportable("PO5065_PO1010_DpParameters")]
	public class PO5065PO1010DpParametersBinding : CommonProfibusModulesDpParametersBinding
	{
	}

	/// <summary>
	/// Module "6" is the only one that uses this grid base.
	/// </summary>
	[DeviceBind("0BB0 5065", "6")]
	[ConnectorBind(36)]
	[DeviceExportable("PO5065_PO1010_DpParametersGrid")]
	public class PO5065PO1010DpParametersGridBinding : CommonPO1010DpParametersGridBinding
	{
	}

	/// <summary>
	/// Both ids are 0x1, with no bit subelement flag.
	/// </summary>
	[DeviceBind("0BB0 5065", "6")]
	[ConnectorBind(36)]
	[IOMappingBind(0x1L, 0x1L)]
	[DeviceExportable("PO5065_PO1010_Mappings")]
	public class PO5065PO1010MappingBinding : IOMappingAbstract
	{
	}

	/// <summary>
	/// Module "5" has the same layout as "6".
	/// </summary>
	[DeviceBind("0BB0 5065", "5")]
	[ConnectorBind(36)]
	[DeviceExportable("PO5065_PO1006_DpParameters")]
	public class PO5065PO1006DpParametersBinding : CommonProfibusModulesDpParametersBinding
	{
	}

	/// <summary>
	/// This grid base is specific to "5".
	/// </summary>
	[DeviceBind("0BB0 5065", "5")]
	[ConnectorBind(36)]
	[DeviceExportable("PO5065_PO1006_DpParametersGrid")]
	public class PO5065PO1006DpParametersGridBinding : CommonPO1006DpParametersGridBinding
	{
	}

	/// <summary>
	/// The attributes match the "6" mapping apart from the export name.
	/// </summary>
	[DeviceBind("0BB0 5065", "5")]
	[ConnectorBind(36)]
	[IOMappingBind(0x1L, 0x1L)]
	[DeviceExportable("PO5065_PO1006_Mappings")]
	public class PO5065PO1006MappingBinding : IOMappingAbstract
	{
	}

	/// <summary>
	/// Module "4" has the same layout as "5".
	/// </summary>
	[DeviceBind("0BB0 5065", "4")]
	[ConnectorBind(36)]
	[DeviceExportable("PO5065_PO1004_DpParameters")]
	public class PO5065PO1004DpParametersBinding : CommonProfibusModulesDpParametersBinding
	{
	}

	/// <summary>
	/// This grid shares its Vdc base with "0" and "3".
	/// </summary>
	[DeviceBind("0BB0 5065", "4")]
	[ConnectorBind(36)]
	[DeviceExportable("PO5065_PO1004_DpParametersGrid")]
	public class PO5065PO1004DpParametersGridBinding : CommonPO100xVdcOptoDpParametersGridBinding
	{
	}

	/// <summary>
	/// Both ids are 0x1, with no bit subelement flag.
	/// </summary>
	[DeviceBind("0BB0 5065", "4")]
	[ConnectorBind(36)]
	[IOMappingBind(0x1L, 0x1L)]
	[DeviceExportable("PO5065_PO1004_Mappings")]
	public class PO5065PO1004MappingBinding : IOMappingAbstract
	{
	}

	/// <summary>
	/// Module "3" has the same layout as "4".
	/// </summary>
	[DeviceBind("0BB0 5065", "3")]
	[ConnectorBind(36)]
	[DeviceExportable("PO5065_PO1003_DpParameters")]
	public class PO5065PO1003DpParametersBinding : CommonProfibusModulesDpParametersBinding
	{
	}

	/// <summary>
	/// This is the third and last grid on the shared Vdc base.
	/// </summary>
	[DeviceBind("0BB0 5065", "3")]
	[ConnectorBind(36)]
	[DeviceExportable("PO5065_PO1003_DpParametersGrid")]
	public class PO5065PO1003DpParametersGridBinding : CommonPO100xVdcOptoDpParametersGridBinding
	{
	}

	/// <summary>
	/// The attributes match the "4" mapping apart from the export name.
	/// </summary>
	[DeviceBind("0BB0 5065", "3")]
	[ConnectorBind(36)]
	[IOMappingBind(0x1L, 0x1L)]
	[DeviceExportable("PO5065_PO1003_Mappings")]
	public class PO5065PO1003MappingBinding : IOMappingAbstract
	{
	}

	/// <summary>
	/// Module "2" has the same layout as "3".
	/// </summary>
	[DeviceBind("0BB0 5065", "2")]
	[ConnectorBind(36)]
	[DeviceExportable("PO5065_PO1002_DpParameters")]
	public class PO5065PO1002DpParametersBinding : CommonProfibusModulesDpParametersBinding
	{
	}

	/// <summary>
	/// Modules "2" and "1" use CommonPO100xVacOptoDpParametersGridBinding in place of the Vdc grid
	/// base.
	/// </summary>
	[DeviceBind("0BB0 5065", "2")]
	[ConnectorBind(36)]
	[DeviceExportable("PO5065_PO1002_DpParametersGrid")]
	public class PO5065PO1002DpParametersGridBinding : CommonPO100xVacOptoDpParametersGridBinding
	{
	}

	/// <summary>
	/// Both ids are 0x1, with no bit subelement flag.
	/// </summary>
	[DeviceBind("0BB0 5065", "2")]
	[ConnectorBind(36)]
	[IOMappingBind(0x1L, 0x1L)]
	[DeviceExportable("PO5065_PO1002_Mappings")]
	public class PO5065PO1002MappingBinding : IOMappingAbstract
	{
	}

	/// <summary>
	/// Module "1" has the same layout as "2".
	/// </summary>
	[DeviceBind("0BB0 5065", "1")]
	[ConnectorBind(36)]
	[DeviceExportable("PO5065_PO1001_DpParameters")]
	public class PO5065PO1001DpParametersBinding : CommonProfibusModulesDpParametersBinding
	{
	}

	/// <summary>
	/// This grid shares its Vac base with "2".
	/// </summary>
	[DeviceBind("0BB0 5065", "1")]
	[ConnectorBind(36)]
	[DeviceExportable("PO5065_PO1001_DpParametersGrid")]
	public class PO5065PO1001DpParametersGridBinding : CommonPO100xVacOptoDpParametersGridBinding
	{
	}

	/// <summary>
	/// This is the last mapping without DontLoadBitSubelementMapping.
	/// </summary>
	[DeviceBind("0BB0 5065", "1")]
	[ConnectorBind(36)]
	[IOMappingBind(0x1L, 0x1L)]
	[DeviceExportable("PO5065_PO1001_Mappings")]
	public class PO5065PO1001MappingBinding : IOMappingAbstract
	{
	}

	/// <summary>
	/// Module "7" is declared after "1", out of numeric order.
	/// </summary>
	[DeviceBind("0BB0 5065", "7")]
	[ConnectorBind(36)]
	[DeviceExportable("PO5065_PO1112_DpParameters")]
	public class PO5065PO1112DpParametersBinding : CommonProfibusModulesDpParametersBinding
	{
	}

	/// <summary>
	/// This grid base is used only by "7".
	/// </summary>
	[DeviceBind("0BB0 5065", "7")]
	[ConnectorBind(36)]
	[DeviceExportable("PO5065_PO1112_DpParametersGrid")]
	public class PO5065PO1112DpParametersGridBinding : CommonPO1112DpParametersGridBinding
	{
	}

	/// <summary>
	/// Like "11" to "8", and unlike "0" to "6", this mapping sets DontLoadBitSubelementMapping.
	/// </summary>
	[DeviceBind("0BB0 5065", "7")]
	[ConnectorBind(36)]
	[IOMappingBind(0x1L, 0x1L)]
	[DeviceExportable("PO5065_PO1112_Mappings")]
	[DontLoadBitSubelementMapping]
	public class PO5065PO1112MappingBinding : IOMappingAbstract
	{
	}

	/// <summary>
	/// Module "18" declares its mapping before its DpParameters and grid classes. Its attributes
	/// match those of "19" except for the export names.
	/// </summary>
	[DeviceBind("0BB0 5065", "18")]
	[ConnectorBind(36)]
	[IOMappingBind(0x1L, 0x10001L)]
	[DeviceExportable("PO5065_PO7079_Mappings")]
	[DontLoadBitSubelementMapping]
	public class PO5065PO7079MappingBinding : IOMappingAbstract
	{
	}

	/// <summary>
	/// This is the DpParameters class for "18", built on the same common base as the other modules.
	/// </summary>
	[DeviceBind("0BB0 5065", "18")]
	[ConnectorBind(36)]
	[DeviceExportable("PO5065_PO7079_DpParameters")]
	public class PO5065PO7079DpParametersBinding : CommonProfibusModulesDpParametersBinding
	{
	}

	/// <summary>
	/// This grid shares the high-speed counter base with "19".
	/// </summary>
	[DeviceBind("0BB0 5065", "18")]
	[ConnectorBind(36)]
	[DeviceExportable("PO5065_PO7079_DpParametersGrid")]
	public class PO5065PO7079DpParametersGridBinding : CommonHighSpeedCounterDpParametersGridBinding
	{
	}
}
