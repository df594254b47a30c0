// Stand-in for the host platform: the online manager's and online application's event handlers.
using System;
using System.Collections.Generic;

namespace _3S.ElreVia.Core.Online
{
    public delegate void AfterApplicationDownload2EventHandler(object sender, OnlineEventArgs e);

    public delegate void AfterApplicationLoginEventHandler(object sender, OnlineEventArgs e);

    public delegate void AfterApplicationLogoutEventHandler(object sender, OnlineEventArgs e);

    public delegate void AfterDeviceLoginEventHandler(object sender, OnlineEventArgs e);

    public delegate void AfterDeviceLogoutEventHandler(object sender, OnlineEventArgs e);

    public delegate void ApplicationStateChangedEventHandler(object sender, OnlineEventArgs e);

    public delegate void OperatingStateChangedEventHandler(object sender, OnlineEventArgs e);

    public delegate void OnlineVarRefEventHandler(IOnlineVarRef varRef);

    public delegate void AfterApplicationResetEventHandler(object sender, OnlineResetEventArgs e);
}
