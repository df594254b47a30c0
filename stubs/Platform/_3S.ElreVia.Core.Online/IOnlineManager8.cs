// Stand-in for the host platform: the online manager of the applications on devices.
using System;

namespace _3S.ElreVia.Core.Online
{
    public interface IOnlineManager8 : IOnlineManager
    {
        IOnlineApplication GetApplication(Guid applicationGuid);

        event AfterApplicationDownload2EventHandler AfterApplicationDownload2;

        /// <summary>Told before an application is downloaded; a handler may cancel the download.</summary>
        event BeforeApplicationDownloadEventHandler BeforeApplicationDownload;

        event AfterApplicationLoginEventHandler AfterApplicationLogin;

        event AfterApplicationLogoutEventHandler AfterApplicationLogout;

        IGateway[] GetGateways();

        IGatewayDriver[] GetGatewayDrivers();

        IGatewayDriver GetGatewayDriver(Guid driverGuid);

        IGateway AddGateway(string name, Guid driverGuid, IGatewayParams driverParameters);

        void RemoveGateway(Guid gatewayGuid);
    }

    public interface IOnlineApplication
    {
        bool IsLoggedIn { get; }

        IOnlineDevice OnlineDevice { get; }

        ApplicationState ApplicationState { get; }

        void Logout();

        Guid ApplicationGuid { get; }

        /// <summary>The watches of the application with a value prepared for the next write.</summary>
        IOnlineVarRef[] PreparedVarRefs { get; }

        void WriteVariables(IOnlineVarRef[] varRefs);

        /// <summary>Forces each variable to its prepared value.</summary>
        void ForceVariables(IOnlineVarRef[] varRefs);
    }
}
