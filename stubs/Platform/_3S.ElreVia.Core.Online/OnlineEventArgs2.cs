// Stand-in for the host platform: an online event with the cause that raised it.
using System;

namespace _3S.ElreVia.Core.Online
{
    public enum OnlineEventCause
    {
        BeforeApplicationDownload
    }

    public class OnlineEventArgs2 : OnlineEventArgs
    {
        public OnlineEventArgs2(Guid guidObject, OnlineEventCause cause) : base(guidObject)
        {
            Cause = cause;
        }

        public OnlineEventCause Cause { get; }
    }
}
