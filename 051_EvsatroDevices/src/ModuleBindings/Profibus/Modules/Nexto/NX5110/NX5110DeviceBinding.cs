using DeviceBinding;

using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.ModuleBindings.AccessProviders;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Devices.ModuleBindings.Objects;

namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Nexto.NX5110
{
    #region NX5110NX1001

    /// <summary>
    /// The grid binding and the mapping binding below carry the same device key and module
    /// identifier, so both attach to the same module. Change them together.
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), "NX5110DeviceId", "0")]
    [ConnectorBind(36)]
    public class NX5110NX1001DpParametersGridBinding : CommonNX1001DpParametersGridBinding
    {
    }

    [DeviceBind(typeof(ProfibusHelper), "NX5110DeviceId", "0")]
    [ConnectorBind(36)]
    [IOMappingBind(1u, 1u)]
    public class NX5110NX1001MappingBinding : IOMappingAbstract
    {
    }

    /// <summary>
    /// The HSC variant of this module is told apart only by its own identifier string, so it gets
    /// its own grid and mapping pair.
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), "NX5110DeviceId", "0EDE_1")]
    [ConnectorBind(36)]
    public class NX5110NX1001HscDpParametersGridBinding : CommonNX1001HscDpParametersGridBinding
    {
    }

    [DeviceBind(typeof(ProfibusHelper), "NX5110DeviceId", "0EDE_1")]
    [ConnectorBind(36)]
    [IOMappingBind(1u, 65541u)]
    public class NX5110NX1001HscMappingBinding : IOMappingAbstract
    {
    }

    #endregion NX5110NX1001

    #region NX5110NX1005

    /// <summary>
    /// Each identifier string must stay unique under NX5110DeviceId, except that a grid binding and
    /// its mapping binding share one.
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), "NX5110DeviceId", "0EDE_2")]
    [ConnectorBind(36)]
    public class NX5110NX1005DpParametersGridBinding : CommonNX1005DpParametersGridBinding
    {
    }

    [DeviceBind(typeof(ProfibusHelper), "NX5110DeviceId", "0EDE_2")]
    [ConnectorBind(36)]
    [IOMappingBind(1u, 65537u)]
    public class NX5110NX1005MappingBinding : IOMappingAbstract
    {
    }

    [DeviceBind(typeof(ProfibusHelper), "NX5110DeviceId", "0EDE_3")]
    [ConnectorBind(36)]
    public class NX5110NX1005HscDpParametersGridBinding : CommonNX1005HscDpParametersGridBinding
    {
    }

    [DeviceBind(typeof(ProfibusHelper), "NX5110DeviceId", "0EDE_3")]
    [ConnectorBind(36)]
    [IOMappingBind(1u, 65542u)]
    public class NX5110NX1005HscMappingBinding : IOMappingAbstract
    {
    }

    #endregion NX5110NX1005

    #region NX5110NX2001

    /// <summary>
    /// NX2001 has a mapping binding only. No parameter grid is bound for this identifier.
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), "NX5110DeviceId", "0EDE_4")]
    [ConnectorBind(36)]
    [IOMappingBind(65537u, 1u)]
    public class NX5110NX2001MappingBinding : IOMappingAbstract
    {
    }

    #endregion NX5110NX2001

    #region NX5110NX2020

    /// <summary>
    /// NX2020 uses the same IOMappingBind pair as NX2001, under its own identifier.
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), "NX5110DeviceId", "0EDE_5")]
    [ConnectorBind(36)]
    [IOMappingBind(65537u, 1u)]
    public class NX5110NX2020MappingBinding : IOMappingAbstract
    {
    }

    #endregion NX5110NX2020

    #region NX5110NX6000

    [DeviceBind(typeof(ProfibusHelper), "NX5110DeviceId", "0EDE_6")]
    [ConnectorBind(36)]
    [DontLoadBitSubelementMapping]
    // The mapping is not available when it is chosed as reference in meta user logic
    // cause it has no mapping bytes -
    // Solution - Don't load the metaRef - it can not be used anyway - nor in application nor in isach
    [IOMappingBind(1u, 1u)]
    public class NX5110NX6000MappingBinding : IOMappingAbstract
    {
    }

    #endregion NX5110NX6000

    #region NX5110NX6010

    [DeviceBind(typeof(ProfibusHelper), "NX5110DeviceId", "0EDE_7")]
    [ConnectorBind(36)]
    [DontLoadBitSubelementMapping]
    // The mapping is not available when it is chosed as reference in meta user logic
    // cause it has no mapping bytes -
    // Solution - Don't load the metaRef - it can not be used anyway - nor in application nor in isach
    [IOMappingBind(1u, 1u)]
    public class NX5110NX6010MappingBinding : IOMappingAbstract
    {
    }

    #endregion NX5110NX6010

    #region NX5110NX6020

    [DeviceBind(typeof(ProfibusHelper), "NX5110DeviceId", "0EDE_8")]
    [ConnectorBind(36)]
    [DontLoadBitSubelementMapping]
    // The mapping is not available when it is chosed as reference in meta user logic
    // cause it has no mapping bytes -
    // Solution - Don't load the metaRef - it can not be used anyway - nor in application nor in isach
    [IOMappingBind(1u, 1u)]
    public class NX5110NX6020MappingBinding : IOMappingAbstract
    {
    }

    #endregion NX5110NX6020

    #region NX5110NX6100

    [DeviceBind(typeof(ProfibusHelper), "NX5110DeviceId", "0EDE_9")]
    [ConnectorBind(36)]
    [DontLoadBitSubelementMapping]
    // The mapping is not available when it is chosed as reference in meta user logic
    // cause it has no mapping bytes -
    // Solution - Don't load the metaRef - it can not be used anyway - nor in application nor in isach
    [IOMappingBind(65537u, 1u)]
    public class NX5110NX6100MappingBinding : IOMappingAbstract
    {
    }

    #endregion NX5110NX6100

    #region NX5110NX6134

    /// <summary>
    /// Matching goes by the identifier string, not by region order. NX6134 takes 0EDE_11, and
    /// NX6014 below takes 0EDE_10.
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), "NX5110DeviceId", "0EDE_11")]
    [ConnectorBind(36)]
    [DontLoadBitSubelementMapping]
    // The mapping is not available when it is chosed as reference in meta user logic
    // cause it has no mapping bytes -
    // Solution - Don't load the metaRef - it can not be used anyway - nor in application nor in isach
    [IOMappingBind(65537u, 1u)]
    public class NX5110NX6134MappingBinding : IOMappingAbstract
    {
    }

    #endregion NX5110NX6134

    #region NX5110NX6014

    /// <summary>
    /// 0EDE_10 is out of sequence with the surrounding regions. Renumbering it to follow region
    /// order would bind a different module.
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), "NX5110DeviceId", "0EDE_10")]
    [ConnectorBind(36)]
    [DontLoadBitSubelementMapping]
    // The mapping is not available when it is chosed as reference in meta user logic
    // cause it has no mapping bytes -
    // Solution - Don't load the metaRef - it can not be used anyway - nor in application nor in isach
    [IOMappingBind(1u, 1u)]
    public class NX5110NX6014MappingBinding : IOMappingAbstract
    {
    }

    #endregion NX5110NX6014
}
