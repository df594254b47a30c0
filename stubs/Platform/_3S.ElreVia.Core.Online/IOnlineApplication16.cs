// Stand-in for the host platform: the online application as the newer plug-ins ask for it: the
// application the device holds (read without logging in) and the code and data ids of the
// application logged in to.
using System;

namespace _3S.ElreVia.Core.Online
{
    public interface IOnlineApplication16 : IOnlineApplication13
    {
        event AfterApplicationLoginEventHandler AfterApplicationLogin;

        event AfterApplicationLogoutEventHandler AfterApplicationLogout;

        /// <summary>The application the device holds; null if none was downloaded to it.</summary>
        IOnlineApplicationInfo ReadApplicationInfo();

        Guid CodeId { get; }

        Guid DataId { get; }
    }

    /// <summary>What the device tells of the application it holds.</summary>
    public interface IOnlineApplicationInfo
    {
        string ProjectName { get; }
    }
}
