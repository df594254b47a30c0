using DeviceBinding;

using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.ModuleBindings.AccessProviders;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Devices.ModuleBindings.Objects;

namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Nexto.NX5210
{
    #region NX5210NX1001

    /// <summary>
    /// The grid binding and the mapping binding below share device key and identifier, so both
    /// attach to the same module. Change them together.
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), "NX5210DeviceId", "0")]
    [ConnectorBind(36)]
    public class NX5210NX1001DpParametersGridBinding : CommonNX1001DpParametersGridBinding
    {
    }

    [DeviceBind(typeof(ProfibusHelper), "NX5210DeviceId", "0")]
    [ConnectorBind(36)]
    [IOMappingBind(1u, 1u)]
    public class NX5210NX1001MappingBinding : IOMappingAbstract
    {
    }

    /// <summary>
    /// The HSC variant is told apart only by its own identifier string, so it has its own grid and
    /// mapping pair.
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), "NX5210DeviceId", "0EDE_1")]
    [ConnectorBind(36)]
    public class NX5210NX1001HscDpParametersGridBinding : CommonNX1001HscDpParametersGridBinding
    {
    }

    [DeviceBind(typeof(ProfibusHelper), "NX5210DeviceId", "0EDE_1")]
    [ConnectorBind(36)]
    [IOMappingBind(1u, 65541u)]
    public class NX5210NX1001HscMappingBinding : IOMappingAbstract
    {
    }

    #endregion NX5210NX1001

    #region NX5210NX1005

    [DeviceBind(typeof(ProfibusHelper), "NX5210DeviceId", "0EDE_2")]
    [ConnectorBind(36)]
    public class NX5210NX1005DpParametersGridBinding : CommonNX1005DpParametersGridBinding
    {
    }

    [DeviceBind(typeof(ProfibusHelper), "NX5210DeviceId", "0EDE_2")]
    [ConnectorBind(36)]
    [IOMappingBind(1u, 65537u)]
    public class NX5210NX1005MappingBinding : IOMappingAbstract
    {
    }

    [DeviceBind(typeof(ProfibusHelper), "NX5210DeviceId", "0EDE_3")]
    [ConnectorBind(36)]
    public class NX5210NX1005HscDpParametersGridBinding : CommonNX1005HscDpParametersGridBinding
    {
    }

    [DeviceBind(typeof(ProfibusHelper), "NX5210DeviceId", "0EDE_3")]
    [ConnectorBind(36)]
    [IOMappingBind(1u, 65542u)]
    public class NX5210NX1005HscMappingBinding : IOMappingAbstract
    {
    }

    #endregion NX5210NX1005

    #region NX5210NX2001

    /// <summary>
    /// NX2001 has a mapping binding only. No parameter grid is bound for this identifier.
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), "NX5210DeviceId", "0EDE_4")]
    [ConnectorBind(36)]
    [IOMappingBind(65537u, 1u)]
    public class NX5210NX2001MappingBinding : IOMappingAbstract
    {
    }

    #endregion NX5210NX2001

    #region NX5210NX2020

    [DeviceBind(typeof(ProfibusHelper), "NX5210DeviceId", "0EDE_5")]
    [ConnectorBind(36)]
    [IOMappingBind(65537u, 1u)]
    public class NX5210NX2020MappingBinding : IOMappingAbstract
    {
    }

    #endregion NX5210NX2020

    #region NX5210NX6000

    [DeviceBind(typeof(ProfibusHelper), "NX5210DeviceId", "0EDE_6")]
    [ConnectorBind(36)]
    [DontLoadBitSubelementMapping]
    // The mapping is not available when it is chosed as reference in meta user logic
    // cause it has no mapping bytes -
    // Solution - Don't load the metaRef - it can not be used anyway - nor in application nor in isach
    [IOMappingBind(1u, 1u)]
    public class NX5210NX6000MappingBinding : IOMappingAbstract
    {
    }

    #endregion NX5210NX6000

    #region NX5210NX6010

    [DeviceBind(typeof(ProfibusHelper), "NX5210DeviceId", "0EDE_7")]
    [ConnectorBind(36)]
    [DontLoadBitSubelementMapping]
    // The mapping is not available when it is chosed as reference in meta user logic
    // cause it has no mapping bytes -
    // Solution - Don't load the metaRef - it can not be used anyway - nor in application nor in isach
    [IOMappingBind(1u, 1u)]
    public class NX5210NX6010MappingBinding : IOMappingAbstract
    {
    }

    #endregion NX5210NX6010

    #region NX5210NX6020

    [DeviceBind(typeof(ProfibusHelper), "NX5210DeviceId", "0EDE_8")]
    [ConnectorBind(36)]
    [DontLoadBitSubelementMapping]
    // The mapping is not available when it is chosed as reference in meta user logic
    // cause it has no mapping bytes -
    // Solution - Don't load the metaRef - it can not be used anyway - nor in application nor in isach
    [IOMappingBind(1u, 1u)]
    public class NX5210NX6020MappingBinding : IOMappingAbstract
    {
    }

    #endregion NX5210NX6020

    #region NX5210NX6100

    [DeviceBind(typeof(ProfibusHelper), "NX5210DeviceId", "0EDE_9")]
    [ConnectorBind(36)]
    [DontLoadBitSubelementMapping]
    // The mapping is not available when it is chosed as reference in meta user logic
    // cause it has no mapping bytes -
    // Solution - Don't load the metaRef - it can not be used anyway - nor in application nor in isach
    [IOMappingBind(65537u, 1u)]
    public class NX5210NX6100MappingBinding : IOMappingAbstract
    {
    }

    #endregion NX5210NX6100

    #region NX5210NX9900

    /// <summary>
    /// NX9900 is bound only under NX5210DeviceId here. It uses the plain string 251 rather than the
    /// 0EDE_ form, and the string is matched exactly as written.
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), "NX5210DeviceId", "251")]
    [ConnectorBind(36)]
    [IOMappingBind(1u, 65537u)]
    public class NX5210NX9900MappingBinding : IOMappingAbstract
    {
    }

    #endregion NX5210NX9900

    #region NX5210NX6134

    /// <summary>
    /// The identifiers here match those in the NX5110 file one for one. NX9900 is the exception: it
    /// appears only here, and this file binds no NX6014.
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), "NX5210DeviceId", "0EDE_11")]
    [ConnectorBind(36)]
    [DontLoadBitSubelementMapping]
    // The mapping is not available when it is chosed as reference in meta user logic
    // cause it has no mapping bytes -
    // Solution - Don't load the metaRef - it can not be used anyway - nor in application nor in isach
    [IOMappingBind(65537u, 1u)]
    public class NX5210NX6134MappingBinding : IOMappingAbstract
    {
    }

    #endregion NX5210NX6134
}
