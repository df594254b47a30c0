using _3S.ElreVia.Core.Objects;
using CodeBase.DeviceBinding;
using ImportExport.Attributes;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Utilities;

namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Nexto.NX5110
{
    #region IOMapping = "1 -> NX1001 MappingBinding"

    /// <summary>
    /// کلاس مپ ورودی و خروجی ماژول جک کارت 24V پشتی
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), nameof(ProfibusHelper.NX5110DeviceId), "1")]
    [ConnectorBind(36)]
    [IOMappingBind(1, 65541)]
    [DeviceExportable(exportImportSchemaId: "NX5110_NX1001Hsc_Mappings")]
    public class NX5110NX1001HscMappingBinding : IOMappingAbstract
    {
    }

    #endregion IOMapping 

    #region UserParameter = "0 -> NX1001 GridConfigurationBinding"

    /// <summary>
    /// نوع بایندینگ کلاس تنظیمات دستیگر برای ماژول جک کارت 24V پشتی
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), nameof(ProfibusHelper.NX5110DeviceId), "0")]
    [ConnectorBind(36)]
    [DeviceExportable(exportImportSchemaId: "NX5110_NX1001_DpParameters")]
    public class NX5110NX1001DpParametersBinding : CommonProfibusModulesDpParametersBinding
    {
    }

    /// <summary>
    /// نوع بایندینگ کلاس تنظیمات گریدی ماژول جک کارت 24V پشتی
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), nameof(ProfibusHelper.NX5110DeviceId), "0")]
    [ConnectorBind(36)]
    [DeviceExportable(exportImportSchemaId: "NX5110_NX1001_DpParametersGrid")]
    public class NX5110NX1001DpParametersGridBinding : CommonNX1001DpParametersGridBinding
    {
    }

    #endregion UserParameter


    #region IOMapping = "0 -> NX1001 MappingBinding"

    /// <summary>
    /// کلاس مپ ورودی و خروجی ماژول جک کارت 24V پشتی
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), nameof(ProfibusHelper.NX5110DeviceId), "0")]
    [ConnectorBind(36)]
    [IOMappingBind(1, 1)]
    [DeviceExportable(exportImportSchemaId: "NX5110_NX1001_Mappings")]
    public class NX5110NX1001MappingBinding : IOMappingAbstract
    {
    }

    #endregion IOMapping 
}
