using CodeBase.DeviceBinding;
using ImportExport.Attributes;
using Evsatro.Devices.ModuleBindings.Profibus.Modules;

namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Ponto.PO5063
{
    #region PO1004
    /// <summary>
    /// Binding class for PO5063 PO1004 DpParameters
    /// </summary>
    [DeviceBind("059A 5063", "4")]
    [DeviceExportable("PO5063_PO1004_DpParameters")]
    [ConnectorBind(36)]
    public class PO5063PO1004DpParametersBinding : CommonProfibusModulesDpParametersBinding, IDeviceBinding
    {
    }

    /// <summary>
    /// Binding class for PO5063 PO1004 DpParametersGrid
    /// </summary>
    [DeviceBind("059A 5063", "4")]
    [DeviceExportable("PO5063_PO1004_DpParametersGrid")]
    [ConnectorBind(36)]
    public class PO5063PO1004DpParametersGridBinding : CommonPO100xVdcOptoDpParametersGridBinding, IDeviceBinding
    {
    }

    /// <summary>
    /// Binding class for PO5063 PO1004 IOMapping
    /// </summary>
    [DeviceBind("059A 5063", "4")]
    [DeviceExportable("PO5063_PO1004_Mappings")]
    [ConnectorBind(36)]
    [IOMappingBind(1, 1)]
    public class PO5063PO1004MappingBinding : IOMappingAbstract, IDeviceBinding
    {

    }
    #endregion

    #region PO1006
    /// <summary>
    /// Binding class for PO5063 PO1006 IOMapping
    /// </summary>
    [DeviceBind("059A 5063", "5")]
    [DeviceExportable("PO5063_PO1006_Mappings")]
    [ConnectorBind(36)]
    [IOMappingBind(1, 1)]
    public class PO5063PO1006MappingBinding : IOMappingAbstract, IDeviceBinding
    {

    }
    #endregion

    #region PO1003
    /// <summary>
    /// Binding class for PO5063 PO1003 DpParameters
    /// </summary>
    [DeviceBind("059A 5063", "3")]
    [DeviceExportable("PO5063_PO1003_DpParameters")]
    [ConnectorBind(36)]
    public class PO5063PO1003DpParametersBinding : CommonProfibusModulesDpParametersBinding, IDeviceBinding
    {
    }

    /// <summary>
    /// Binding class for PO5063 PO1003 DpParametersGrid
    /// </summary>
    [DeviceBind("059A 5063", "3")]
    [DeviceExportable("PO5063_PO1003_DpParametersGrid")]
    [ConnectorBind(36)]
    public class PO5063PO1003DpParametersGridBinding : CommonPO100xVdcOptoDpParametersGridBinding, IDeviceBinding
    {
    }

    /// <summary>
    /// Binding class for PO5063 PO1003 IOMapping
    /// </summary>
    [DeviceBind("059A 5063", "3")]
    [DeviceExportable("PO5063_PO1003_Mappings")]
    [ConnectorBind(36)]
    [IOMappingBind(1, 1)]
    public class PO5063PO1003MappingBinding : IOMappingAbstract, IDeviceBinding
    {

    }
    #endregion

    #region PO1002
    /// <summary>
    /// Binding class for PO5063 PO1002 DpParameters
    /// </summary>
    [DeviceBind("059A 5063", "2")]
    [DeviceExportable("PO5063_PO1002_DpParameters")]
    [ConnectorBind(36)]
    public class PO5063PO1002DpParametersBinding : CommonProfibusModulesDpParametersBinding, IDeviceBinding
    {
    }

    /// <summary>
    /// Binding class for PO5063 PO1002 DpParametersGrid
    /// </summary>
    [DeviceBind("059A 5063", "2")]
    [DeviceExportable("PO5063_PO1002_DpParametersGrid")]
    [ConnectorBind(36)]
    public class PO5063PO1002DpParametersGridBinding : CommonPO100xVacOptoDpParametersGridBinding, IDeviceBinding
    {
    }

    /// <summary>
    /// Binding class for PO5063 PO1002 IOMapping
    /// </summary>
    [DeviceBind("059A 5063", "2")]
    [DeviceExportable("PO5063_PO1002_Mappings")]
    [ConnectorBind(36)]
    [IOMappingBind(1, 1)]
    public class PO5063PO1002MappingBinding : IOMappingAbstract, IDeviceBinding
    {

    }
    #endregion

    #region PO1001
    /// <summary>
    /// Binding class for PO5063 PO1001 DpParameters
    /// </summary>
    [DeviceBind("059A 5063", "1")]
    [DeviceExportable("PO5063_PO1001_DpParameters")]
    [ConnectorBind(36)]
    public class PO5063PO1001DpParametersBinding : CommonProfibusModulesDpParametersBinding, IDeviceBinding
    {
    }

    /// <summary>
    /// Binding class for PO5063 PO1001 DpParametersGrid
    /// </summary>
    [DeviceBind("059A 5063", "1")]
    [DeviceExportable("PO5063_PO1001_DpParametersGrid")]
    [ConnectorBind(36)]
    public class PO5063PO1001DpParametersGridBinding : CommonPO100xVacOptoDpParametersGridBinding, IDeviceBinding
    {
    }

    /// <summary>
    /// Binding class for PO5063 PO1001 IOMapping
    /// </summary>
    [DeviceBind("059A 5063", "1")]
    [DeviceExportable("PO5063_PO1001_Mappings")]
    [ConnectorBind(36)]
    [IOMappingBind(1, 1)]
    public class PO5063PO1001MappingBinding : IOMappingAbstract, IDeviceBinding
    {

    }
    #endregion

    #region PO1112
    /// <summary>
    /// Binding class for PO5063 PO1112 DpParameters
    /// </summary>
    [DeviceBind("059A 5063", "7")]
    [DeviceExportable("PO5063_PO1112_DpParameters")]
    [ConnectorBind(36)]
    public class PO5063PO1112DpParametersBinding : CommonProfibusModulesDpParametersBinding, IDeviceBinding
    {
    }

    /// <summary>
    /// Binding class for PO5063 PO1112 DpParametersGrid
    /// </summary>
    [DeviceBind("059A 5063", "7")]
    [DeviceExportable("PO5063_PO1112_DpParametersGrid")]
    [ConnectorBind(36)]
    public class PO5063PO1112DpParametersGridBinding : CommonPO1112DpParametersGridBinding, IDeviceBinding
    {
       
    }

    /// <summary>
    /// Binding class for PO5063 PO1112 IOMapping
    /// </summary>
    [DeviceBind("059A 5063", "7")]
    [DeviceExportable("PO5063_PO1112_Mappings")]
    [ConnectorBind(36)]
    [IOMappingBind(1, 1)]
    [DontLoadBitSubelementMapping]
    public class PO5063PO1112MappingBinding : IOMappingAbstract, IDeviceBinding
    {

    }
    #endregion PO1112

    #region PO7078
    /// <summary>
    /// Binding class for PO5063 PO7078 Parameters
    /// </summary>
    [DeviceBind("059A 5063", "15")]
    [DeviceExportable("PO5063_PO7078_Parameters")]
    [ConnectorBind(36)]
    public class PO5063PO7078ParametersBinding : CommonPO7078ParametersBinding, IDeviceBinding
    {
    }
    #endregion

    #region PO7079
    /// <summary>
    /// Binding class for PO5063 PO7079 DpParameters
    /// </summary>
    [DeviceBind("059A 5063", "16")]
    [DeviceExportable("PO5063_PO7079_DpParameters")]
    [ConnectorBind(36)]
    public class PO5063PO7079DpParametersBinding :
        CommonProfibusModulesDpParametersBinding, IDeviceBinding
    {

    }

    /// <summary>
    /// Binding class for PO5063 PO7079 DpParametersGrid
    /// </summary>
    [DeviceBind("059A 5063", "16")]
    [DeviceExportable("PO5063_PO7079_DpParametersGrid")]
    [ConnectorBind(36)]
    public class PO5063PO7079DpParametersGridBinding :
        CommonHighSpeedCounterDpParametersGridBinding, IDeviceBinding
    {
    }

    /// <summary>
    /// Binding class for PO5063 PO7079 IOMapping
    /// </summary>
    [DeviceBind("059A 5063", "16")]
    [DeviceExportable("PO5063_PO7079_Mappings")]
    [ConnectorBind(36)]
    [IOMappingBind(1, 65537)]
    [DontLoadBitSubelementMapping]
    public class PO5063PO7079MappingBinding : IOMappingAbstract, IDeviceBinding
    {
    }
    #endregion
}
