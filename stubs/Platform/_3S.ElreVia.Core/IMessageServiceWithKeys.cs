// Stand-in for the host platform: the message service whose messages carry a key.
using System;
using System.Collections.Generic;

namespace _3S.ElreVia.Core
{
    public interface IMessageServiceWithKeys : IMessageService
    {
    }
}
