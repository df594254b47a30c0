// Stand-in for the host platform: the login found no valid online configuration.
using System;

namespace _3S.ElreVia.Core.Online
{
    public class InvalidOnlineConfigException : Exception
    {
        public InvalidOnlineConfigException(string message)
            : base(message)
        {
        }
    }
}
