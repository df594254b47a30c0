// Stand-in for the host platform: the arguments of the login service's events.
using System;

namespace PELTELOR.ElreVia.OnlineCommands
{
    public class LoginServiceEventArgs : EventArgs
    {
    }
}
