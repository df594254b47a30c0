// Stand-in for the host platform: a reset of an application and its option.
using System;
using System.Collections.Generic;

namespace _3S.ElreVia.Core.Online
{
    public enum ResetOption
    {
        Warm,
        Cold,
        Original
    }

    public class OnlineResetEventArgs : EventArgs
    {
        public OnlineResetEventArgs(Guid objectGuid, ResetOption option)
        {
            ObjectGuid = objectGuid;
            Option = option;
        }

        public Guid ObjectGuid { get; }

        public ResetOption Option { get; }
    }
}
