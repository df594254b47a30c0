// Stand-in for the host platform: arguments of an online-manager event about one application.
using System;
using System.Collections.Generic;

namespace _3S.ElreVia.Core.Online
{
    public class OnlineEventArgs : EventArgs
    {
        public OnlineEventArgs(Guid guidObject)
        {
            GuidObject = guidObject;
        }

        public Guid GuidObject { get; }

        public Guid ApplicationGuid => GuidObject;

        /// <summary>The object the event is about (the application's guid).</summary>
        public Guid ObjectGuid => GuidObject;
    }
}
