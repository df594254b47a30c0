// Stand-in for the host platform: an error of the online manager.
using System;
using System.Collections.Generic;

namespace _3S.ElreVia.Core.Online
{
    public class OnlineManagerException : Exception
    {
        public OnlineManagerException(string message)
            : base(message)
        {
        }
    }
}
