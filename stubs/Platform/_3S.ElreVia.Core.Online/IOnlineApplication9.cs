// Stand-in for the host platform: an online application that tells of its resets.
using System;
using System.Collections.Generic;

namespace _3S.ElreVia.Core.Online
{
    public interface IOnlineApplication9 : IOnlineApplication
    {
        event AfterApplicationResetEventHandler AfterApplicationReset;
    }
}
