// Stand-in for the host platform: the online manager (applications, devices, watches) and its events.
using System;
using _3S.ElreVia.Core.LanguageModel;

namespace _3S.ElreVia.Core.Online
{
    public interface IOnlineManager
    {
        IOnlineDevice GetOnlineDevice(System.Guid deviceGuid);

        IOnlineApplication GetApplication(Guid applicationGuid);

        IOnlineDevice CreateOnlineDevice(Guid deviceGuid);

        IOnlineVarRef CreateWatch(IVarRef varRef);

        event AfterApplicationLoginEventHandler AfterApplicationLogin;

        event AfterApplicationLogoutEventHandler AfterApplicationLogout;

        event AfterDeviceLoginEventHandler AfterDeviceLogin;

        event AfterDeviceLogoutEventHandler AfterDeviceLogout;

        event ApplicationStateChangedEventHandler ApplicationStateChanged;

        event OperatingStateChangedEventHandler OperatingStateChanged;
    }
}
