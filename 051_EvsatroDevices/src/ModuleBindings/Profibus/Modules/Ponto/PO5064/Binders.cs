/*
 * Declares empty binding classes whose behavior comes entirely from their base classes and the
 * attributes stacked on them. Every class carries DeviceBind with the same first argument "0BAF
 * 5064" and ConnectorBind(36), so the classes are told apart by the second DeviceBind argument.
 * Classes sharing that second value form a group, usually three: an IOMappingAbstract mapping
 * class, a CommonProfibusModulesDpParametersBinding class and a grid class built on a
 * module-specific base. DeviceExportable gives each class its own name, built from PO5064_, the
 * module part and the binding kind. No class adds members, so changing a binding means changing
 * its attributes or its base.
 */
using CodeBase.DeviceBinding;
using ImportExport.Attributes;
using System.Runtime.CompilerServices;

namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Ponto.PO5064
{
  /// <summary>
  /// Mapping binding for key "0". IOMappingBind(1, 1) is the pair it shares with keys 2 to 11, 21,
  /// 23 and 30; every other mapping class puts 65537 in one of the two positions. It has no
  /// DontLoadBitSubelementMapping. That attribute appears on every mapping class from key 8 upward
  /// except keys 12, 13, 14 and 20.
  /// </summary>
  [DeviceBind("0BAF 5064", "0")]
  [ConnectorBind(36)]
  [IOMappingBind(1, 1)]
  [DeviceExportable("PO5064_PO1000_Mappings")]
  public class PO5064PO1000MappingBinding : IOMappingAbstract
  {
  }

  /// <summary>
  /// Every DpParameters class in this file derives from CommonProfibusModulesDpParametersBinding
  /// and overrides nothing, so they differ only in their DeviceBind key and export name. The
  /// attribute is written here with its namespace, ImportExport.Attributes. That namespace is also
  /// imported by the using directive, so this is the same attribute the other classes name without
  /// the prefix.
  /// </summary>
  [DeviceBind("0BAF 5064", "0")]
  [ConnectorBind(36)]
  [ImportExport.Attributes.DeviceExportable("PO5064_PO1000_DpParameters")]
  public class PO5064PO1000DpParametersBinding : CommonProfibusModulesDpParametersBinding
  {
  }

  /// <summary>
  /// The grid base CommonPO100xVdcOptoDpParametersGridBinding is shared by keys 0, 3 and 4, while
  /// keys 1 and 2 use the Vac variant. A change to either base therefore reaches every key built on
  /// it. DeviceExportableAttribute is the suffixed spelling, and C# lets the Attribute suffix be
  /// dropped.
  /// </summary>
  [DeviceBind("0BAF 5064", "0")]
  [ConnectorBind(36)]
  [ImportExport.Attributes.DeviceExportableAttribute("PO5064_PO1000_DpParametersGrid")]
  public class PO5064PO1000DpParametersGridBinding : CommonPO100xVdcOptoDpParametersGridBinding
  {
  }

  /// <summary>
  /// Key "2" repeats the key "0" mapping shape. Only the DeviceBind second argument and the export
  /// name differ.
  /// </summary>
  [DeviceBind("0BAF 5064", "2")]
  [ConnectorBind(36)]
  [IOMappingBind(1, 1)]
  [DeviceExportable("PO5064_PO1002_Mappings")]
  public class PO5064PO1002MappingBinding : IOMappingAbstract
  {
  }

  [DeviceBind("0BAF 5064", "2")]
  [ConnectorBind(36)]
  [DeviceExportable("PO5064_PO1002_DpParameters")]
  public class PO5064PO1002DpParametersBinding : CommonProfibusModulesDpParametersBinding
  {
  }

  /// <summary>
  /// Uses the Vac grid base instead of the Vdc one used by keys 0, 3 and 4.
  /// </summary>
  [DeviceBind("0BAF 5064", "2")]
  [ConnectorBind(36)]
  [DeviceExportableAttribute("PO5064_PO1002_DpParametersGrid")]
  public class PO5064PO1002DpParametersGridBinding : CommonPO100xVacOptoDpParametersGridBinding
  {
  }

  /// <summary>
  /// Key "1" is the only key from 0 to 6 whose group here consists of just a DP-parameter binding
  /// and a grid binding.
  /// </summary>
  [DeviceBind("0BAF 5064", "1")]
  [ConnectorBind(36)]
  [DeviceExportable("PO5064_PO1001_DpParameters")]
  public class PO5064PO1001DpParametersBinding : CommonProfibusModulesDpParametersBinding
  {
  }

  /// <summary>
  /// Shares the Vac grid base with key 2.
  /// </summary>
  [DeviceBind("0BAF 5064", "1")]
  [ConnectorBind(36)]
  [DeviceExportable("PO5064_PO1001_DpParametersGrid")]
  public class PO5064PO1001DpParametersGridBinding : CommonPO100xVacOptoDpParametersGridBinding
  {
  }

  /// <summary>
  /// Key "3" follows the same three-class pattern as key 0, including IOMappingBind(1, 1).
  /// </summary>
  [DeviceBind("0BAF 5064", "3")]
  [ConnectorBind(36)]
  [IOMappingBind(1, 1)]
  [DeviceExportable("PO5064_PO1003_Mappings")]
  public class PO5064PO1003MappingBinding : IOMappingAbstract
  {
  }

  [DeviceBind("0BAF 5064", "3")]
  [ConnectorBind(36)]
  [DeviceExportable("PO5064_PO1003_DpParameters")]
  public class PO5064PO1003DpParametersBinding : CommonProfibusModulesDpParametersBinding
  {
  }

  /// <summary>
  /// Vdc grid base, the same one used by keys 0 and 4.
  /// </summary>
  [DeviceBind("0BAF 5064", "3")]
  [ConnectorBind(36)]
  [DeviceExportableAttribute("PO5064_PO1003_DpParametersGrid")]
  public class PO5064PO1003DpParametersGridBinding : CommonPO100xVdcOptoDpParametersGridBinding
  {
  }

  /// <summary>
  /// Key "4" follows the key 0 pattern.
  /// </summary>
  [DeviceBind("0BAF 5064", "4")]
  [ConnectorBind(36)]
  [IOMappingBind(1, 1)]
  [DeviceExportable("PO5064_PO1004_Mappings")]
  public class PO5064PO1004MappingBinding : IOMappingAbstract
  {
  }

  [DeviceBind("0BAF 5064", "4")]
  [ConnectorBind(36)]
  [DeviceExportable("PO5064_PO1004_DpParameters")]
  public class PO5064PO1004DpParametersBinding : CommonProfibusModulesDpParametersBinding
  {
  }

  [DeviceBind("0BAF 5064", "4")]
  [ConnectorBind(36)]
  [DeviceExportable("PO5064_PO1004_DpParametersGrid")]
  public class PO5064PO1004DpParametersGridBinding : CommonPO100xVdcOptoDpParametersGridBinding
  {
  }

  /// <summary>
  /// Export names follow the module number, not the key, so key 5 pairs with PO1006 and key 6 with
  /// PO1010. No class here uses key 7.
  /// </summary>
  [DeviceBind("0BAF 5064", "5")]
  [ConnectorBind(36)]
  [IOMappingBind(1, 1)]
  [DeviceExportable("PO5064_PO1006_Mappings")]
  public class PO5064PO1006MappingBinding : IOMappingAbstract
  {
  }

  [DeviceBind("0BAF 5064", "5")]
  [ConnectorBind(36)]
  [DeviceExportable("PO5064_PO1006_DpParameters")]
  public class PO5064PO1006DpParametersBinding : CommonProfibusModulesDpParametersBinding
  {
  }

  /// <summary>
  /// From this key on, each grid binding has its own module-named base rather than a shared Vdc or
  /// Vac one.
  /// </summary>
  [DeviceBind("0BAF 5064", "5")]
  [ConnectorBind(36)]
  [DeviceExportableAttribute("PO5064_PO1006_DpParametersGrid")]
  public class PO5064PO1006DpParametersGridBinding : CommonPO1006DpParametersGridBinding
  {
  }

  [DeviceBind("0BAF 5064", "6")]
  [ConnectorBind(36)]
  [IOMappingBind(1, 1)]
  [DeviceExportable("PO5064_PO1010_Mappings")]
  public class PO5064PO1010MappingBinding : IOMappingAbstract
  {
  }

  [DeviceBind("0BAF 5064", "6")]
  [ConnectorBind(36)]
  [DeviceExportable("PO5064_PO1010_DpParameters")]
  public class PO5064PO1010DpParametersBinding : CommonProfibusModulesDpParametersBinding
  {
  }

  /// <summary>
  /// Module-specific grid base CommonPO1010DpParametersGridBinding.
  /// </summary>
  [DeviceBind("0BAF 5064", "6")]
  [ConnectorBind(36)]
  [DeviceExportableAttribute("PO5064_PO1010_DpParametersGrid")]
  public class PO5064PO1010DpParametersGridBinding : CommonPO1010DpParametersGridBinding
  {
  }

  /// <summary>
  /// Key "8" is the first group here whose mapping class carries DontLoadBitSubelementMapping. It
  /// keeps IOMappingBind(1, 1).
  /// </summary>
  [DeviceBind("0BAF 5064", "8")]
  [ConnectorBind(36)]
  [IOMappingBind(1, 1)]
  [DeviceExportable("PO5064_PO1113_Mappings")]
  [DontLoadBitSubelementMapping]
  public class PO5064PO1113MappingBinding : IOMappingAbstract
  {
  }

  [DeviceBind("0BAF 5064", "8")]
  [ConnectorBind(36)]
  [DeviceExportable("PO5064_PO1113_DpParameters")]
  public class PO5064PO1113DpParametersBinding : CommonProfibusModulesDpParametersBinding
  {
  }

  [DeviceBind("0BAF 5064", "8")]
  [ConnectorBind(36)]
  [DeviceExportableAttribute("PO5064_PO1113_DpParametersGrid")]
  public class PO5064PO1113DpParametersGridBinding : CommonPO1113DpParametersGridBinding
  {
  }

  /// <summary>
  /// Key "9" repeats the key 8 shape: IOMappingBind(1, 1) plus DontLoadBitSubelementMapping.
  /// </summary>
  [DeviceBind("0BAF 5064", "9")]
  [ConnectorBind(36)]
  [IOMappingBind(1, 1)]
  [DeviceExportable("PO5064_PO1114_Mappings")]
  [DontLoadBitSubelementMapping]
  public class PO5064PO1114MappingBinding : IOMappingAbstract
  {
  }

  [DeviceBind("0BAF 5064", "9")]
  [ConnectorBind(36)]
  [DeviceExportable("PO5064_PO1114_DpParameters")]
  public class PO5064PO1114DpParametersBinding : CommonProfibusModulesDpParametersBinding
  {
  }

  [DeviceBind("0BAF 5064", "9")]
  [ConnectorBind(36)]
  [DeviceExportableAttribute("PO5064_PO1114_DpParametersGrid")]
  public class PO5064PO1114DpParametersGridBinding : CommonPO1114DpParametersGridBinding
  {
  }

  /// <summary>
  /// Key "10" follows the key 8 and 9 shape.
  /// </summary>
  [DeviceBind("0BAF 5064", "10")]
  [ConnectorBind(36)]
  [IOMappingBind(1, 1)]
  [DeviceExportable("PO5064_PO1212_Mappings")]
  [DontLoadBitSubelementMapping]
  public class PO5064PO1212MappingBinding : IOMappingAbstract
  {
  }

  [DeviceBind("0BAF 5064", "10")]
  [ConnectorBind(36)]
  [DeviceExportable("PO5064_PO1212_DpParameters")]
  public class PO5064PO1212DpParametersBinding : CommonProfibusModulesDpParametersBinding
  {
  }

  [DeviceBind("0BAF 5064", "10")]
  [ConnectorBind(36)]
  [DeviceExportableAttribute("PO5064_PO1212_DpParametersGrid")]
  public class PO5064PO1212DpParametersGridBinding : CommonPO1212DpParametersGridBinding
  {
  }

  /// <summary>
  /// Key "11" follows the key 8 to 10 shape.
  /// </summary>
  [DeviceBind("0BAF 5064", "11")]
  [ConnectorBind(36)]
  [IOMappingBind(1, 1)]
  [DeviceExportable("PO5064_PO1213_Mappings")]
  [DontLoadBitSubelementMapping]
  public class PO5064PO1213MappingBinding : IOMappingAbstract
  {
  }

  [DeviceBind("0BAF 5064", "11")]
  [ConnectorBind(36)]
  [DeviceExportable("PO5064_PO1213_DpParameters")]
  public class PO5064PO1213DpParametersBinding : CommonProfibusModulesDpParametersBinding
  {
  }

  [DeviceBind("0BAF 5064", "11")]
  [ConnectorBind(36)]
  [DeviceExportableAttribute("PO5064_PO1213_DpParametersGrid")]
  public class PO5064PO1213DpParametersGridBinding : CommonPO1213DpParametersGridBinding
  {
  }

  /// <summary>
  /// Key "12" is the first group here with IOMappingBind(65537, 1): the first argument changes and
  /// the second stays 1. Keys 13 to 16, 22, 24, 26 and 27 use the same pair. This mapping class has
  /// no DontLoadBitSubelementMapping.
  /// </summary>
  [DeviceBind("0BAF 5064", "12")]
  [ConnectorBind(36)]
  [IOMappingBind(65537, 1)]
  [DeviceExportable("PO5064_PO2020_Mappings")]
  public class PO5064PO2020MappingBinding : IOMappingAbstract
  {
  }

  [DeviceBind("0BAF 5064", "12")]
  [ConnectorBind(36)]
  [DeviceExportable("PO5064_PO2020_DpParameters")]
  public class PO5064PO2020DpParametersBinding : CommonProfibusModulesDpParametersBinding
  {
  }

  [DeviceBind("0BAF 5064", "12")]
  [ConnectorBind(36)]
  [DeviceExportableAttribute("PO5064_PO2020_DpParametersGrid")]
  public class PO5064PO2020DpParametersGridBinding : CommonPO2020DpParametersGridBinding
  {
  }

  /// <summary>
  /// Key "13" declares a mapping binding and a DP-parameter binding here, with no grid class.
  /// </summary>
  [DeviceBind("0BAF 5064", "13")]
  [ConnectorBind(36)]
  [IOMappingBind(65537, 1)]
  [DeviceExportable("PO5064_PO2022_Mappings")]
  public class PO5064PO2022MappingBinding : IOMappingAbstract
  {
  }

  [DeviceBind("0BAF 5064", "13")]
  [ConnectorBind(36)]
  [DeviceExportable("PO5064_PO2022_DpParameters")]
  public class PO5064PO2022DpParametersBinding : CommonProfibusModulesDpParametersBinding
  {
  }

  /// <summary>
  /// Key "14" uses IOMappingBind(65537, 1) without DontLoadBitSubelementMapping, like keys 12 and
  /// 13.
  /// </summary>
  [DeviceBind("0BAF 5064", "14")]
  [ConnectorBind(36)]
  [IOMappingBind(65537, 1)]
  [DeviceExportable("PO5064_PO2025_Mappings")]
  public class PO5064PO2025MappingBinding : IOMappingAbstract
  {
  }

  [DeviceBind("0BAF 5064", "14")]
  [ConnectorBind(36)]
  [DeviceExportable("PO5064_PO2025_DpParameters")]
  public class PO5064PO2025DpParametersBinding : CommonProfibusModulesDpParametersBinding
  {
  }

  [DeviceBind("0BAF 5064", "14")]
  [ConnectorBind(36)]
  [DeviceExportableAttribute("PO5064_PO2025_DpParametersGrid")]
  public class PO5064PO2025DpParametersGridBinding : CommonPO2025DpParametersGridBinding
  {
  }

  /// <summary>
  /// Key "15" combines IOMappingBind(65537, 1) with DontLoadBitSubelementMapping, as key 16 also
  /// does.
  /// </summary>
  [DeviceBind("0BAF 5064", "15")]
  [ConnectorBind(36)]
  [IOMappingBind(65537, 1)]
  [DeviceExportable("PO5064_PO2132_Mappings")]
  [DontLoadBitSubelementMapping]
  public class PO5064PO2132MappingBinding : IOMappingAbstract
  {
  }

  [DeviceBind("0BAF 5064", "15")]
  [ConnectorBind(36)]
  [DeviceExportable("PO5064_PO2132_DpParameters")]
  public class PO5064PO2132DpParametersBinding : CommonProfibusModulesDpParametersBinding
  {
  }

  [DeviceBind("0BAF 5064", "15")]
  [ConnectorBind(36)]
  [DeviceExportableAttribute("PO5064_PO2132_DpParametersGrid")]
  public class PO5064PO2132DpParametersGridBinding : CommonPO2132DpParametersGridBinding
  {
  }

  /// <summary>
  /// Key "16" has the same mapping attributes as key 15.
  /// </summary>
  [DeviceBind("0BAF 5064", "16")]
  [ConnectorBind(36)]
  [IOMappingBind(65537, 1)]
  [DeviceExportable("PO5064_PO2134_Mappings")]
  [DontLoadBitSubelementMapping]
  public class PO5064PO2134MappingBinding : IOMappingAbstract
  {
  }

  [DeviceBind("0BAF 5064", "16")]
  [ConnectorBind(36)]
  [DeviceExportable("PO5064_PO2134_DpParameters")]
  public class PO5064PO2134DpParametersBinding : CommonProfibusModulesDpParametersBinding
  {
  }

  [DeviceBind("0BAF 5064", "16")]
  [ConnectorBind(36)]
  [DeviceExportableAttribute("PO5064_PO2134_DpParametersGrid")]
  public class PO5064PO2134DpParametersGridBinding : CommonPO2134DpParametersGridBinding
  {
  }

  /// <summary>
  /// Key "19" puts 65537 in the second IOMappingBind position, a pair shared only with key 20. No
  /// class here uses keys 17 or 18.
  /// </summary>
  [DeviceBind("0BAF 5064", "19")]
  [ConnectorBind(36)]
  [IOMappingBind(1, 65537)]
  [DeviceExportable("PO5064_PO7080_Mappings")]
  [DontLoadBitSubelementMapping]
  public class PO5064PO7080MappingBinding : IOMappingAbstract
  {
  }

  [DeviceBind("0BAF 5064", "19")]
  [ConnectorBind(36)]
  [DeviceExportable("PO5064_PO7080_DpParameters")]
  public class PO5064PO7080DpParametersBinding : CommonProfibusModulesDpParametersBinding
  {
  }

  /// <summary>
  /// The one grid base in this file that is not named after a module number.
  /// </summary>
  [DeviceBind("0BAF 5064", "19")]
  [ConnectorBind(36)]
  [DeviceExportable("PO5064_PO7080_DpParametersGrid")]
  public class PO5064PO7080DpParametersGridBinding : CommonHighSpeedCounterDpParametersGridBinding
  {
  }

  /// <summary>
  /// Key "20" shares IOMappingBind(1, 65537) with key 19 but has no DontLoadBitSubelementMapping.
  /// </summary>
  [DeviceBind("0BAF 5064", "20")]
  [ConnectorBind(36)]
  [IOMappingBind(1, 65537)]
  [DeviceExportable("PO5064_PO7081_Mappings")]
  public class PO5064PO7081MappingBinding : IOMappingAbstract
  {
  }

  [DeviceBind("0BAF 5064", "20")]
  [ConnectorBind(36)]
  [DeviceExportable("PO5064_PO7081_DpParameters")]
  public class PO5064PO7081DpParametersBinding : CommonProfibusModulesDpParametersBinding
  {
  }

  /// <summary>
  /// Module-specific grid base CommonPO7081DpParametersGridBinding.
  /// </summary>
  [DeviceBind("0BAF 5064", "20")]
  [ConnectorBind(36)]
  [DeviceExportable("PO5064_PO7081_DpParametersGrid")]
  public class PO5064PO7081DpParametersGridBinding : CommonPO7081DpParametersGridBinding
  {
  }

  /// <summary>
  /// Keys 21 to 24 are PO9098 groups, each with one mapping and one DP-parameter binding and no
  /// grid class. Every mapping class here whose export name ends in Input uses IOMappingBind(1, 1),
  /// and every one ending in Output uses (65537, 1). All of them carry
  /// DontLoadBitSubelementMapping.
  /// </summary>
  [DeviceBind("0BAF 5064", "21")]
  [ConnectorBind(36)]
  [IOMappingBind(1, 1)]
  [DeviceExportable("PO5064_PO9098ByteInput_Mappings")]
  [DontLoadBitSubelementMapping]
  public class PO5064PO9098ByteInputMappingBinding : IOMappingAbstract
  {
  }

  [DeviceBind("0BAF 5064", "21")]
  [ConnectorBind(36)]
  [DeviceExportable("PO5064_PO9098ByteInput_DpParameters")]
  public class PO5064PO9098ByteInputDpParametersBinding : CommonProfibusModulesDpParametersBinding
  {
  }

  /// <summary>
  /// Output-named group, so the pair is (65537, 1).
  /// </summary>
  [DeviceBind("0BAF 5064", "22")]
  [ConnectorBind(36)]
  [IOMappingBind(65537, 1)]
  [DeviceExportable("PO5064_PO9098ByteOutput_Mappings")]
  [DontLoadBitSubelementMapping]
  public class PO5064PO9098ByteOutputMappingBinding : IOMappingAbstract
  {
  }

  [DeviceBind("0BAF 5064", "22")]
  [ConnectorBind(36)]
  [DeviceExportable("PO5064_PO9098ByteOutput_DpParameters")]
  public class PO5064PO9098ByteOutputDpParametersBinding : CommonProfibusModulesDpParametersBinding
  {
  }

  /// <summary>
  /// Key "24" is declared ahead of key 23, so searching by key must not assume the file is in
  /// order.
  /// </summary>
  [DeviceBind("0BAF 5064", "24")]
  [ConnectorBind(36)]
  [IOMappingBind(65537, 1)]
  [DeviceExportable("PO5064_PO9098WordOutput_Mappings")]
  [DontLoadBitSubelementMapping]
  public class PO5064PO9098WordOutputMappingBinding : IOMappingAbstract
  {
  }

  [DeviceBind("0BAF 5064", "24")]
  [ConnectorBind(36)]
  [DeviceExportable("PO5064_PO9098WordOutput_DpParameters")]
  public class PO5064PO9098WordOutputDpParametersBinding : CommonProfibusModulesDpParametersBinding
  {
  }

  /// <summary>
  /// Input-named group with IOMappingBind(1, 1).
  /// </summary>
  [DeviceBind("0BAF 5064", "23")]
  [ConnectorBind(36)]
  [IOMappingBind(1, 1)]
  [DeviceExportable("PO5064_PO9098WordInput_Mappings")]
  [DontLoadBitSubelementMapping]
  public class PO5064PO9098WordInputMappingBinding : IOMappingAbstract
  {
  }

  [DeviceBind("0BAF 5064", "23")]
  [ConnectorBind(36)]
  [DeviceExportable("PO5064_PO9098WordInput_DpParameters")]
  public class PO5064PO9098WordInputDpParametersBinding : CommonProfibusModulesDpParametersBinding
  {
  }

  /// <summary>
  /// The PO9999 groups use keys 27, 30 and 26, in that order; no class here uses keys 25, 28 or 29.
  /// They follow the same Input and Output rule as the PO9098 groups.
  /// </summary>
  [DeviceBind("0BAF 5064", "27")]
  [ConnectorBind(36)]
  [IOMappingBind(65537, 1)]
  [DeviceExportable("PO5064_PO9999Word4Output_Mappings")]
  [DontLoadBitSubelementMapping]
  public class PO5064PO9999Word4OutputMappingBinding : IOMappingAbstract
  {
  }

  [DeviceBind("0BAF 5064", "27")]
  [ConnectorBind(36)]
  [DeviceExportable("PO5064_PO9999Word4Output_DpParameters")]
  public class PO5064PO9999Word4OutputDpParametersBinding : CommonProfibusModulesDpParametersBinding
  {
  }

  /// <summary>
  /// Input-named group with IOMappingBind(1, 1).
  /// </summary>
  [DeviceBind("0BAF 5064", "30")]
  [ConnectorBind(36)]
  [IOMappingBind(1, 1)]
  [DeviceExportable("PO5064_PO9999Word8Input_Mappings")]
  [DontLoadBitSubelementMapping]
  public class PO5064PO9999Word8InputMappingBinding : IOMappingAbstract
  {
  }

  [DeviceBind("0BAF 5064", "30")]
  [ConnectorBind(36)]
  [DeviceExportable("PO5064_PO9999Word8Input_DpParameters")]
  public class PO5064PO9999Word8InputDpParametersBinding : CommonProfibusModulesDpParametersBinding
  {
  }

  /// <summary>
  /// Key "26" is the only key in this file with a single class, a mapping binding. Because its
  /// export name ends in Output, it uses (65537, 1).
  /// </summary>
  [DeviceBind("0BAF 5064", "26")]
  [ConnectorBind(36)]
  [IOMappingBind(65537, 1)]
  [DeviceExportable("PO5064_PO9999Byte2Output_Mappings")]
  [DontLoadBitSubelementMapping]
  public class PO5064PO9999Byte2OutputMappingBinding : IOMappingAbstract
  {
  }
}
