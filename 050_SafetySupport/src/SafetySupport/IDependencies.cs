/*
 * Groups the object manager, engine, event manager, window wrapper and device helper behind one
 * internal interface with get-only properties.
 */
namespace SafetySupport
{

internal interface IDependencies
{

    #region Properties

    _3S.ElreVia.Core.Objects.IObjectManager8 ObjectMgr
    { get; }

    _3S.ElreVia.Core.IEngine Engine
    { get; }

    CodeBase.CommonInterfaces.IEventManager EventMgr
    { get; }

    _3S.ElreVia.Core.Views.IWinFormWrapper FrameForm
    { get; }

    CdsObjectsHelper.Devices.IDeviceHelper DeviceHelper
    { get; }

    #endregion
}
}
