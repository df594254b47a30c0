// Stand-in for the host platform: the online manager, as version 5 of its interface.
using System;
using System.Collections.Generic;

namespace _3S.ElreVia.Core.Online
{
    public interface IOnlineManager5
    {
    }
}
