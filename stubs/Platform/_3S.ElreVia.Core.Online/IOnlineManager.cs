// Stand-in for the host platform: the online manager: logins to applications on devices and watches of their variables.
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
    }
}
