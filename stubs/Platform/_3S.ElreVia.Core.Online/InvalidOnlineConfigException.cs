// Stand-in for the host platform: the exception an online operation throws when the online configuration is not valid.
using System;

namespace _3S.ElreVia.Core.Online
{
    public class InvalidOnlineConfigException : Exception
    {
        public InvalidOnlineConfigException(string stMessage)
            : base(stMessage)
        {
        }
    }
}
