// Stand-in for the host platform: the online manager (applications, devices, watches) and its events.
using System;
using _3S.ElreVia.Core.LanguageModel;

namespace _3S.ElreVia.Core.Online
{
    public interface IOnlineManager
    {
        event BeforeApplicationLoginEventHandler BeforeApplicationLogin;

        event AfterApplicationLoginEventHandler AfterApplicationLogin;

        event BeforeApplicationLogoutEventHandler BeforeApplicationLogout;

        event AfterApplicationLogoutEventHandler AfterApplicationLogout;

        IOnlineApplication GetApplication(Guid applicationGuid);

        IOnlineVarRef CreateWatch(IVarRef varRef);

        IOnlineDevice GetOnlineDevice(System.Guid deviceGuid);

        IOnlineDevice CreateOnlineDevice(Guid deviceGuid);

        /// <summary>Raised before a login; a handler may cancel it with an exception.</summary>
        event BeforeDeviceLoginEventHandler BeforeDeviceLogin;

        event AfterDeviceLoginEventHandler AfterDeviceLogin;

        event AfterDeviceLogoutEventHandler AfterDeviceLogout;

        event ApplicationStateChangedEventHandler ApplicationStateChanged;

        event OperatingStateChangedEventHandler OperatingStateChanged;

        IGateway GetGateway(Guid gatewayGuid);
    }
}
