// Stand-in for the host platform: the online manager, one online application per application GUID.
using System;
using System.Collections.Generic;
using _3S.ElreVia.Core.Components;

namespace _3S.ElreVia.Core.Online
{
    [TypeGuid("{58994141-ffd6-4752-888a-b256e7c8cf55}")]
    [SystemInterface("_3S.ElreVia.Core.Online.IOnlineManager")]
    public class OnlineManager : IOnlineManager8
    {
        private readonly Dictionary<Guid, OnlineApplication> _applications = new Dictionary<Guid, OnlineApplication>();

        public IOnlineApplication GetApplication(Guid applicationGuid)
        {
            if (!_applications.TryGetValue(applicationGuid, out OnlineApplication application))
            {
                _applications[applicationGuid] = application = new OnlineApplication();
            }
            return application;
        }
    }
}
