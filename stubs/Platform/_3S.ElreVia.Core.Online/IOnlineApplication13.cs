// Stand-in for the host platform: the online application's login, run state, device and variable writes.
using System;

namespace _3S.ElreVia.Core.Online
{
    public interface IOnlineApplication11 : IOnlineApplication
    {
        Guid ApplicationGuid { get; }

        ApplicationState ApplicationState { get; }

        IOnlineDevice OnlineDevice { get; }

        event ApplicationStateChangedEventHandler ApplicationStateChanged;

        bool Login(bool bDownload);

        void Logout();

        void WriteVariables(IOnlineVarRef[] varRefs);
    }

    public interface IOnlineApplication13 : IOnlineApplication11
    {
    }
}
