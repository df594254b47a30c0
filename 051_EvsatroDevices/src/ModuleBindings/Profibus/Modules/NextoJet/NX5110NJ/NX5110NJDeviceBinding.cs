using DeviceBinding;

using Evsatro.Devices.ModuleBindings.Objects;

namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.NextoJet.NX5110NJ
{
    #region NX5110NJNJ1001

    /// <summary>
    /// The grid and mapping bindings share identifier 101, so both attach to the same NJ1001
    /// module.
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), "NX5110NJDeviceId", "101")]
    [ConnectorBind(36)]
    public class NX5110NJNJ1001DpParametersGridBinding : CommonNJ1001DpParametersGridBinding
    {
    }

    [DeviceBind(typeof(ProfibusHelper), "NX5110NJDeviceId", "101")]
    [ConnectorBind(36)]
    [IOMappingBind(1u, 1u)]
    public class NX5110NJNJ1001MappingBinding : IOMappingAbstract
    {
    }

    #endregion NX5110NJNJ1001

    #region NX5110NJNJ2001

    /// <summary>
    /// NJ2001 has a mapping binding only. No parameter grid is bound for it.
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), "NX5110NJDeviceId", "102")]
    [ConnectorBind(36)]
    [IOMappingBind(65537u, 1u)]
    public class NX5110NJNJ2001MappingBinding : IOMappingAbstract
    {
    }

    #endregion NX5110NJNJ2001

    #region NX5110NJNJ6000

    [DeviceBind(typeof(ProfibusHelper), "NX5110NJDeviceId", "103")]
    [ConnectorBind(36)]
    [DontLoadBitSubelementMapping]
    // The mapping is not available when it is chosed as reference in meta user logic
    // cause it has no mapping bytes -
    // Solution - Don't load the metaRef - it can not be used anyway - nor in application nor in isach
    [IOMappingBind(1u, 1u)]
    public class NX5110NJNJ6000MappingBinding : IOMappingAbstract
    {
    }

    #endregion NX5110NJNJ6000

    #region NX5110NJNJ6010

    /// <summary>
    /// The identifiers do not follow region order: NJ6010 takes 106 and NJ6020 takes 104. Matching
    /// goes by the string, so they must not be renumbered to follow the regions.
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), "NX5110NJDeviceId", "106")]
    [ConnectorBind(36)]
    [DontLoadBitSubelementMapping]
    // The mapping is not available when it is chosed as reference in meta user logic
    // cause it has no mapping bytes -
    // Solution - Don't load the metaRef - it can not be used anyway - nor in application nor in isach
    [IOMappingBind(1u, 1u)]
    public class NX5110NJNJ6010MappingBinding : IOMappingAbstract
    {
    }

    #endregion NX5110NJNJ6010

    #region NX5110NJNJ6020

    [DeviceBind(typeof(ProfibusHelper), "NX5110NJDeviceId", "104")]
    [ConnectorBind(36)]
    [DontLoadBitSubelementMapping]
    // The mapping is not available when it is chosed as reference in meta user logic
    // cause it has no mapping bytes -
    // Solution - Don't load the metaRef - it can not be used anyway - nor in application nor in isach
    [IOMappingBind(1u, 1u)]
    public class NX5110NJNJ6020MappingBinding : IOMappingAbstract
    {
    }

    #endregion NX5110NJNJ6020

    #region NX5110NJNJ6100

    [DeviceBind(typeof(ProfibusHelper), "NX5110NJDeviceId", "105")]
    [ConnectorBind(36)]
    [DontLoadBitSubelementMapping]
    // The mapping is not available when it is chosed as reference in meta user logic
    // cause it has no mapping bytes -
    // Solution - Don't load the metaRef - it can not be used anyway - nor in application nor in isach
    [IOMappingBind(65537u, 1u)]
    public class NX5110NJNJ6100MappingBinding : IOMappingAbstract
    {
    }

    #endregion NX5110NJNJ6100
}
